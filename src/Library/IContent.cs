using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MisaRia.Games.Library
{
	/// <summary>
	/// Basic content.
	/// </summary>
	public interface IContent
	{
		/// <summary>
		/// The <see cref="Game"/>.
		/// </summary>
		Game Game { get; }
		/// <summary>
		/// The <see cref="ContentManager"/>.
		/// </summary>
		ContentManager ContentManager { get; }
		/// <summary>
		/// The asset name to be loaded by the <see cref="ContentManager"/>.
		/// </summary>
		string AssetName { get; }
		/// <summary>
		/// Loads.
		/// </summary>
		void LoadContent();
		/// <summary>
		/// Unloads.
		/// </summary>
		void UnloadContent();
	}
}
