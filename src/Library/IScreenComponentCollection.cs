using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;



namespace MisaRia.Games.Library
{
	/// <summary>
	/// A collection of <see cref="IScreenComponent"/>.
	/// </summary>
	public interface IScreenComponentCollection : System.Collections.Generic.IList<IDrawableGameComponent2 >,IDrawableGameComponent2
	{
		/// <summary>
		/// The <see cref="IScreen"/>.
		/// </summary>
		IScreen Screen { get; }
	}
}
