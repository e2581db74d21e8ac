using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
	/// <summary>
	/// A single block of a cavern, placed by Col and Row. Attributes decide how the block treats
	/// Willy. FrameIndex picks the block's image on the sprite sheet.
	/// </summary>
	interface ICavernBlock : IScreenComponent
	{
		/// <summary>
		/// The ICavern.
		/// </summary>
		ICavern Cavern { get; }

		/// <summary>
		/// The attributes that determine how a cavern block behaves.
		/// </summary>
		CavernBlockAttributes Attributes { get; }
		/// <summary>
		/// The frame index of the block on the sprite sheet.
		/// </summary>
		CavernBlockFrameIndex FrameIndex { get; }
		/// <summary>
		/// The frame index of the block on the sprite sheet.
		/// </summary>
		int FrameIndexOffset { get; }
		/// <summary>
		/// The col that this object resides in.
		/// </summary>
		int Col { get; }
		/// <summary>
		/// The row that this object resides in.
		/// </summary>
		int Row { get; }
		/// <summary>
		/// The position.
		/// </summary>
		Vector2 Position { get; }
		/// <summary>
		/// The left extent.
		/// </summary>
		int Left { get; }
		/// <summary>
		/// The top extent.
		/// </summary>
		int Top { get; }
		/// <summary>
		/// The bottom extent.
		/// </summary>
		int Bottom { get; }
		/// <summary>
		/// The right extent.
		/// </summary>
		int Right { get; }
		/// <summary>
		/// Allows something to stand, may have attributes that affect the stander.
		/// </summary>
		/// <returns>Indicates whether it can host the stander.</returns>
		bool StandOn();
	}
}
