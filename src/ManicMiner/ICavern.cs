using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
	/// <summary>
	/// A cavern.
	/// </summary>
	interface ICavern : IScreenComponent
	{
		/// <summary>
		/// The <see cref="ISpriteSheet"/> of the blocks.
		/// </summary>
		ISpriteSheet SpriteSheet { get; }
		/// <summary>
		/// The sprites.
		/// </summary>
		ISpriteCollection Sprites { get; }
		/// <summary>
		/// The index of the cavern.
		/// </summary>
		int Index { get; }
		/// <summary>
		/// The frame set.
		/// </summary>
		int FrameSet { get; }
		/// <summary>
		/// The caption.
		/// </summary>
		string Caption { get; }
		/// <summary>
		/// The border <see cref="Color"/>.
		/// </summary>
		Color BorderColor { get; }
		/// <summary>
		/// Clears the background.
		/// </summary>
		void ClearBackground();
		/// <summary>
		/// Gets the block at a col and row.
		/// </summary>
		/// <param name="col">The col.</param>
		/// <param name="row">The row.</param>
		ICavernBlock this[int col, int row] { get; }
		/// <summary>
		/// Gets the block at a position.
		/// </summary>
		/// <param name="position">The position.</param>
		ICavernBlock this[Vector2 position] { get; }
		/// <summary>
		/// The number of keys remaining.
		/// </summary>
		int KeysRemaining { get; set; }
		/// <summary>
		/// Called when the exit is enabled.
		/// </summary>
		void OnExitEnabled();
		/// <summary>
		/// Called when a key is collected.
		/// </summary>
		void OnKeyCollected();
		/// <summary>
		/// Called when a switch is tripped.
		/// </summary>
		/// <param name="switchIndex">The switch index.</param>
		void OnSwitchTripped(int switchIndex);
		/// <summary>
		/// Called when a block is moved.
		/// </summary>
		/// <param name="block">The block.</param>
		void OnBlockMoved(ICavernBlock block);
		/// <summary>
		/// Willy.
		/// </summary>
		IWilly Willy { get; }
		/// <summary>
		/// The exit.
		/// </summary>
		IExit Exit { get; }
	}
}
