using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
	/// <summary>
	/// A cavern sprite that moves along an IGuardianPath in a Direction.
	/// </summary>
	interface IGuardian : ICavernSprite
	{
		/// <summary>
		/// The direction that the sprite is currently moving in.
		/// </summary>
		Direction Direction { get; set; }
		/// <summary>
		/// The path that the sprite moves along.
		/// </summary>
		IGuardianPath Path { get; }
	}
}
