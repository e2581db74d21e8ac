using System;

using Microsoft.Xna.Framework;

namespace MisaRia.Games.Library
{
	/// <summary>
	/// A drawable game component.
	/// </summary>
	public interface IDrawableGameComponent2 : IDrawable, IGameComponent, IResettable, IUpdateable, IDisposable
	{
		/// <summary>
		/// The <see cref="Game"/>.
		/// </summary>
		Game Game { get; }
		/// <summary>
		/// Called before drawing.
		/// </summary>
		/// <param name="gameTime"> The <see cref="GameTime"/>. </param>
		void BeginDraw(GameTime gameTime);
		/// <summary>
		/// Called after drawing.
		/// </summary>
		/// <param name="gameTime"> The <see cref="GameTime"/>. </param>
		void EndDraw(GameTime gameTime);
		/// <summary>
		/// Indicates whether it is updated.
		/// </summary>
		new bool Enabled { get; set; }
		/// <summary>
		/// Indicates whether it is drawn.
		/// </summary>
		new bool Visible { get; set; }
		/// <summary>
		/// The <see cref="IContentRepository"/>.
		/// </summary>
		IContentRepository ContentRepository { get; }
		/// <summary>
		/// The <see cref="IFrameManager"/>.
		/// </summary>
		IFrameManager FrameManager { get; }
		/// <summary>
		/// The default <see cref="IFont"/>.
		/// </summary>
		IFont DefaultFont { get; }
		/// <summary>
		/// The first pause frame number.
		/// </summary>
		int FirstPauseFrameNumber { get; }
		/// <summary>
		/// The first run frame number.
		/// </summary>
		int FirstRunFrameNumber { get; }
		/// <summary>
		/// Indicates whether this is the first run frame.
		/// </summary>
		bool IsFirstRunFrame { get; }
		/// <summary>
		/// Indicates whether this is a key run frame.
		/// </summary>
		/// <param name="keyFrameNumber"> The key frame number. </param>
		/// <returns></returns>
		bool IsKeyRunFrame(int keyFrameNumber);
		/// <summary>
		/// Indicates whether this is the first pause frame.
		/// </summary>
		bool IsFirstPauseFrame { get; }
		/// <summary>
		/// Indicates whether this is a key pause frame.
		/// </summary>
		/// <param name="keyFrameNumber"> The key frame number. </param>
		/// <returns></returns>
		bool IsKeyPauseFrame(int keyFrameNumber);
	}
}
