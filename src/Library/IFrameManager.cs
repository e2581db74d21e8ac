using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace MisaRia.Games.Library
{
	/// <summary>
	/// Manages frames, timing and input.
	/// </summary>
	public interface IFrameManager
	{
		/// <summary> The <see cref="Game"/>. </summary>
		Game Game { get; }
		/// <summary> The current <see cref="GamePadState"/>. </summary>
		GamePadState GamePadState { get; }
		/// <summary> The previous <see cref="GamePadState"/>. </summary>
		GamePadState LastGamePadState { get; }
		/// <summary> The current <see cref="KeyboardState"/>. </summary>
		KeyboardState KeyboardState { get; }
		/// <summary> The previous <see cref="KeyboardState"/>. </summary>
		KeyboardState LastKeyboardState { get; }
		/// <summary> The frame number. </summary>
		byte Number { get; }
		/// <summary> Pauses. </summary>
		void Pause();
		/// <summary> Resumes. </summary>
		void Resume();
		/// <summary> Indicates whether it is paused. </summary>
		bool IsPaused { get; }
		/// <summary> Indicates whether it is running. </summary>
		bool IsRunning { get; }
		/// <summary> Indicates whether it is slowed down. </summary>
		bool IsSlowDown { get; }
		/// <summary> The run frame number. </summary>
		int RunFrameNumber { get; }
		/// <summary> The pause frame number. </summary>
		int PauseFrameNumber { get; }
		/// <summary> The run time. </summary>
		double RunTime { get; }
		/// <summary> Gets the run time elapsed since a frame time. </summary>
		/// <param name="lastFrameTime"> The last frame time. </param>
		/// <returns></returns>
		double GetElapsedRunTime(double lastFrameTime);
		/// <summary> Indicates whether a run time has elapsed since a frame time. </summary>
		/// <param name="lastFrameTime"> The last frame time. </param>
		/// <param name="elapsedTime"> The elapsed time. </param>
		/// <returns></returns>
		bool HasRunTimeElapsed(double lastFrameTime, double elapsedTime);
		/// <summary> Indicates whether this is the first run time frame. </summary>
		/// <param name="lastFrameTime"> The last frame time. </param>
		/// <returns></returns>
		bool IsFirstRunTimeFrame(double lastFrameTime);
		/// <summary> The pause time. </summary>
		double PauseTime { get; }
		/// <summary> Gets the pause time elapsed since a frame time. </summary>
		/// <param name="lastFrameTime"> The last frame time. </param>
		/// <returns></returns>
		double GetElapsedPauseTime(double lastFrameTime);
		/// <summary> Indicates whether a pause time has elapsed since a frame time. </summary>
		/// <param name="lastFrameTime"> The last frame time. </param>
		/// <param name="elapsedTime"> The elapsed time. </param>
		/// <returns></returns>
		bool HasPauseTimeElapsed(double lastFrameTime, double elapsedTime);
		/// <summary> Indicates whether this is the first pause time frame. </summary>
		/// <param name="lastFrameTime"> The last frame time. </param>
		/// <returns></returns>
		bool IsFirstPauseTimeFrame(double lastFrameTime);
		/// <summary> Indicates whether left is pressed. </summary>
		bool IsLeftPressed();
		/// <summary> Indicates whether left is pressed. </summary>
		/// <param name="honorRotation"> Whether to honor the screen rotation. </param>
		bool IsLeftPressed(HonorRotation honorRotation);
		/// <summary> Indicates whether right is pressed. </summary>
		bool IsRightPressed();
		/// <summary> Indicates whether right is pressed. </summary>
		/// <param name="honorRotation"> Whether to honor the screen rotation. </param>
		bool IsRightPressed(HonorRotation honorRotation);
		/// <summary> Indicates whether down is pressed. </summary>
		bool IsDownPressed();
		/// <summary> Indicates whether down is pressed. </summary>
		/// <param name="honorRotation"> Whether to honor the screen rotation. </param>
		bool IsDownPressed(HonorRotation honorRotation);
		/// <summary> Indicates whether up is pressed. </summary>
		bool IsUpPressed();
		/// <summary> Indicates whether up is pressed. </summary>
		/// <param name="honorRotation"> Whether to honor the screen rotation. </param>
		bool IsUpPressed(HonorRotation honorRotation);
		/// <summary> Indicates whether action is pressed. </summary>
		bool IsActionPressed();
		/// <summary> Indicates whether start is pressed. </summary>
		bool IsStartPressed();
		/// <summary> Indicates whether resume is pressed. </summary>
		bool IsResumePressed();
		/// <summary> Indicates whether pause is pressed. </summary>
		bool IsPausePressed();
		/// <summary> Indicates whether back is pressed. </summary>
		bool IsBackPressed();
		/// <summary> Indicates whether a button is up. </summary>
		/// <param name="button"> The <see cref="Buttons"/>. </param>
		bool IsButtonUp(Buttons button);
		/// <summary> Indicates whether a button is down. </summary>
		/// <param name="button"> The <see cref="Buttons"/>. </param>
		bool IsButtonDown(Buttons button);
		/// <summary> Indicates whether a key is down. </summary>
		/// <param name="key"> The <see cref="Keys"/>. </param>
		bool IsKeyDown(Keys key);
		/// <summary> Indicates whether a key is up. </summary>
		/// <param name="key"> The <see cref="Keys"/>. </param>
		bool IsKeyUp(Keys key);
		/// <summary> Indicates whether a button was pressed. </summary>
		/// <param name="button"> The <see cref="Buttons"/>. </param>
		bool WasButtonPressed(Buttons button);
		/// <summary> Indicates whether a key was pressed. </summary>
		/// <param name="key"> The <see cref="Keys"/>. </param>
		bool WasKeyPressed(Keys key);
		/// <summary> Indicates whether start was pressed. </summary>
		bool WasStartPressed();
		/// <summary> Indicates whether resume was pressed. </summary>
		bool WasResumePressed();
		/// <summary> Indicates whether pause was pressed. </summary>
		bool WasPausePressed();
		/// <summary> Indicates whether back was pressed. </summary>
		bool WasBackPressed();
	}
}
