using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
	/// <summary>
	/// An overlay drawn over a cavern.
	/// </summary>
	interface ICavernOverlay : IScreenComponent
	{
		/// <summary>
		/// The <see cref="Microsoft.Xna.Framework.Graphics.Color"/> of the overlay.
		/// </summary>
		Color Color { set; }
	}
}
