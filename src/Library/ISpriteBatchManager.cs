using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace MisaRia.Games.Library
{
	/// <summary>
	/// Manages a shared <see cref="SpriteBatch"/>.
	/// </summary>
	public interface ISpriteBatchManager
	{
		/// <summary> The <see cref="Game"/>. </summary>
		Game Game { get; }
		/// <summary> The <see cref="SpriteBatch"/>. </summary>
		SpriteBatch SpriteBatch { get; }
		/// <summary> Creates a new <see cref="SpriteBatch"/>. </summary>
		void CreateSpriteBatch();
	}
}
