using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MisaRia.Games.Library
{
	/// <summary>
	/// A font.
	/// </summary>
	public interface IFont : IContent
	{
		/// <summary>
		/// Draws a string.
		/// </summary>
		/// <param name="spriteBatch"> The <see cref="SpriteBatch"/>. </param>
		/// <param name="s"> The string. </param>
		/// <param name="x"> The X position. </param>
		/// <param name="y"> The y position. </param>
		/// <returns> The width and height of the string. </returns>
		Vector2 Draw(SpriteBatch spriteBatch, string s, int x, int y);
		/// <summary>
		/// Draws a string.
		/// </summary>
		/// <param name="spriteBatch"> The <see cref="SpriteBatch"/>. </param>
		/// <param name="s"> The string. </param>
		/// <param name="position"> The position. </param>
		/// <returns> The width and height of the string. </returns>
		Vector2 Draw(SpriteBatch spriteBatch, string s, Vector2 position);
		/// <summary>
		/// Draws a string.
		/// </summary>
		/// <param name="spriteBatch"> The <see cref="SpriteBatch"/>. </param>
		/// <param name="n"> The integer. </param>
		/// <param name="x"> The X position. </param>
		/// <param name="y"> The y position. </param>
		/// <returns> The width and height of the string. </returns>
		Vector2 Draw(SpriteBatch spriteBatch, int n, int x, int y);
		/// <summary>
		/// Draws a string.
		/// </summary>
		/// <param name="spriteBatch"> The <see cref="SpriteBatch"/>. </param>
		/// <param name="n"> The integer. </param>
		/// <param name="position"> The position. </param>
		/// <returns> The width and height of the string. </returns>
		Vector2 Draw(SpriteBatch spriteBatch, int n, Vector2 position);
		/// <summary>
		/// Draws a tinted string.
		/// </summary>
		/// <param name="spriteBatch"> The <see cref="SpriteBatch"/>. </param>
		/// <param name="n"> The integer. </param>
		/// <param name="x"> The X position. </param>
		/// <param name="y"> The y position. </param>
		/// <param name="tintColor"> The tint <see cref="Color"/>. </param>
		/// <returns> The width and height of the string. </returns>
		Vector2 Draw(SpriteBatch spriteBatch, int n, int x, int y, Color tintColor);
		/// <summary>
		/// Draws a tinted string.
		/// </summary>
		/// <param name="spriteBatch"> The <see cref="SpriteBatch"/>. </param>
		/// <param name="n"> The integer. </param>
		/// <param name="position"> The position. </param>
		/// <param name="tintColor"> The tint <see cref="Color"/>. </param>
		/// <returns> The width and height of the string. </returns>
		Vector2 Draw(SpriteBatch spriteBatch, int n, Vector2 position, Color tintColor);
		/// <summary>
		/// Draws a tinted string.
		/// </summary>
		/// <param name="spriteBatch"> The <see cref="SpriteBatch"/>. </param>
		/// <param name="s"> The string. </param>
		/// <param name="x"> The X position. </param>
		/// <param name="y"> The y position. </param>
		/// <param name="tintColor"> The tint <see cref="Color"/>. </param>
		/// <returns> The width and height of the string. </returns>
		Vector2 Draw(SpriteBatch spriteBatch, string s, int x, int y, Color tintColor);
		/// <summary>
		/// Draws a tinted string.
		/// </summary>
		/// <param name="spriteBatch"> The <see cref="SpriteBatch"/>. </param>
		/// <param name="s"> The string. </param>
		/// <param name="position"> The position. </param>
		/// <param name="tintColor"> The tint <see cref="Color"/>. </param>
		/// <returns> The width and height of the string. </returns>
		Vector2 Draw(SpriteBatch spriteBatch, string s, Vector2 position, Color tintColor);
		/// <summary>
		/// Measures a string.
		/// </summary>
		/// <param name="s"> The string. </param>
		/// <returns> The width and height of the string. </returns>
		Vector2 MeasureString(string s);
		/// <summary>
		/// Measures an integer when converted to string.
		/// </summary>
		/// <param name="n"> The integer. </param>
		/// <returns> The width and height of the integer. </returns>
		Vector2 MeasureString(int n);
	}

	/// <summary>
	/// A fixed font.
	/// </summary>
	public interface IFixedFont : IFont
	{
		/// <summary>
		/// The height of the character.
		/// </summary>
		int CharHeight { get; }
		/// <summary>
		/// The width of the character.
		/// </summary>
		int CharWidth { get; }
		/// <summary>
		/// The <see cref="Texture2D"/>.
		/// </summary>
		Texture2D Texture2D { get; }
	}
}
