using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace MisaRia.Games.Library
{
	/// <summary>
	/// A component associated with a <see cref="IScreen"/>.
	/// </summary>
	public interface IScreenComponent : IDrawableGameComponent2
	{
		/// <summary>
		/// The <see cref="IScreen"/>.
		/// </summary>
		IScreen Screen { get; }
	}
}
