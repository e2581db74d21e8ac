using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
	/// <summary>
	/// A sprite that lives in a cavern.
	/// </summary>
	interface ICavernSprite : ISprite
	{
		/// <summary>
		/// The <see cref="ICavern"/>.
		/// </summary>
		ICavern Cavern { get; }
	}
}
