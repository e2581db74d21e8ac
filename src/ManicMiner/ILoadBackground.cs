using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
	/// <summary>
	/// A loading background that reports through Completed when its lifetime is over.
	/// </summary>
	interface ILoadBackground : IScreenComponent
	{
		/// <summary>
		/// At the end of its lifetime?
		/// </summary>
		bool Completed { get; }
	}
}
