using Microsoft.Xna.Framework;

namespace MisaRia.Games.Library
{
	/// <summary>
	/// Manages the game state.
	/// </summary>
	public interface IGameManager
	{
		/// <summary> The <see cref="Game"/>. </summary>
		Game Game { get; }
		/// <summary> The <see cref="GameMode"/>. </summary>
		GameMode Mode { get; }
		/// <summary> Awards an extra life. </summary>
		void ExtraLife();
		/// <summary> Completes the level. </summary>
		void LevelComplete();
		/// <summary> Ends a life. </summary>
		void LifeOver();
		/// <summary> Ends the game. </summary>
		void GameOver();
		/// <summary> Increments the score. </summary>
		/// <param name="value"> The value to increment by. </param>
		void IncrementScore(int value);
		/// <summary> The level. </summary>
		int Level { get; set; }
	}
}
