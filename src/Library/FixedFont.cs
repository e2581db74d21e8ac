using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MisaRia.Games.Library
{
    /// <summary>
    /// A representation of a bitmap font or a spritesheet containing characters used for display and
    /// where each character is drawn in the same width and height.
    /// </summary>
    public class FixedFont : FontBase, IFixedFont
    {
        Texture2D _texture2D;
        string _alphabet;
        int _charSpacingX;
        int _charSpacingY;
        int _rows;
        int _cols;
        int _charWidth;
        int _charHeight;

        /// <summary>
        /// Constructs a font.
        /// </summary>
        /// <param name="game">The hosting game.</param>
        /// <param name="assetName">The name of the asset</param>
        /// <param name="alphabet">A string containing the alphabet to be loaded.</param>
        public FixedFont(Game game, string assetName, string alphabet)
            : this(game, assetName, alphabet, FontOptions.None, 1)
        { }

        /// <summary>
        /// Constructs a font.
        /// </summary>
        /// <param name="game">The hosting game.</param>
        /// <param name="assetName">The name of the asset</param>
        /// <param name="alphabet">A string containing the alphabet to be loaded.</param>
        /// <param name="options">Font options.</param>
        public FixedFont(Game game, string assetName, string alphabet, FontOptions options)
            : this(game, assetName, alphabet, options, 1)
        { }

        /// <summary>
        /// Constructs a font.
        /// </summary>
        /// <param name="game">The hosting game.</param>
        /// <param name="assetName">The name of the asset</param>
        /// <param name="alphabet">A string containing the alphabet to be loaded.</param>
        /// <param name="options">Font options.</param>
        /// <param name="rows">The number of rows of characters in the asset.</param>
        public FixedFont(Game game, string assetName, string alphabet, FontOptions options, int rows)
            : this(game, assetName, alphabet, options, rows, 0, 0)
        { }

        /// <summary>
        /// Constructs a font.
        /// </summary>
        /// <param name="game">The hosting game.</param>
        /// <param name="assetName">The name of the asset</param>
        /// <param name="alphabet">A string containing the alphabet to be loaded.</param>
        /// <param name="options">Font options.</param>
        /// <param name="rows">The number of rows of characters in the asset.</param>
        /// <param name="charSpacingX">Horizontal character spacing.</param>
        /// <param name="charSpacingY">Vertical character spacing.</param>
        public FixedFont(Game game, string assetName, string alphabet, FontOptions options, int rows, int charSpacingX, int charSpacingY)
            : base(game, assetName, options)
        {
            _alphabet = alphabet;
            // Characters are laid out in a grid with alphabet.Length / rows columns. A
            // 96-character alphabet over 2 rows gives 48 columns; a remainder is dropped.
            _cols = alphabet.Length / rows;
            _rows = rows;
            _charSpacingX= charSpacingX;
            _charSpacingY= charSpacingY;

            _texture2D = ContentManager.Load<Texture2D>(AssetName);
            // The spacing is counted after every column, including the last. A 400-pixel-wide
            // texture with 48 columns and 1 pixel spacing gives (400 - 48) / 48 = 7 pixels per
            // character.
            _charWidth = (_texture2D.Width - (_cols * _charSpacingX)) / _cols;
            _charHeight = (_texture2D.Height - (_rows * _charSpacingY)) / _rows;
        }

        /// <summary>
        /// Gets the height in pixels of a character drawn using this instance. 
        /// It has the same value for every character.
        /// </summary>
        /// <value>The character height in pixels.</value>
        public int CharHeight
        {
            get { return _charHeight; }
        }


        /// <summary>
        /// Gets the width in pixels of a character drawn using this instance.
        /// It has the same value for every character. 
        /// </summary>
        /// <value>The character width in pixels.</value>
        public int CharWidth
        {
            get { return _charWidth; }
        }

        /// <summary>
        /// Draws a string using this instance.
        /// </summary>
        /// <param name="spriteBatch">A <see cref="SpriteBatch"/> to perform draw operations.</param>
        /// <param name="s">The text to be displayed.</param>
        /// <param name="x">The x-coordinate in pixels of the destination for drawing.</param>
        /// <param name="y">The y-coordinate in pixels of the destination for drawing.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, string s, int x, int y)
        {
            return Draw(spriteBatch, s, new Vector2(x, y));
        }

        /// <summary>
        /// Draws a string using this instance.
        /// </summary>
        /// <param name="spriteBatch">A <see cref="SpriteBatch"/> to perform draw operations.</param>
        /// <param name="s">The text to be displayed.</param>
        /// <param name="position">The coordinates of the destination for drawing.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, string s, Vector2 position)
        {
            return Draw(spriteBatch, s, position, Color.White);
        }

        /// <summary>
        /// Draws an integer using this instance.
        /// </summary>
        /// <param name="spriteBatch">A <see cref="SpriteBatch"/> to perform draw operations.</param>
        /// <param name="n">The integer to be displayed.</param>
        /// <param name="x">The x-coordinate in pixels of the destination for drawing.</param>
        /// <param name="y">The y-coordinate in pixels of the destination for drawing.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, int n, int x, int y)
        {
            return Draw(spriteBatch, n.ToString(), new Vector2(x, y), Color.White);
        }

        /// <summary>
        /// Draws an integer using this instance.
        /// </summary>
        /// <param name="spriteBatch">A <see cref="SpriteBatch"/> to perform draw operations.</param>
        /// <param name="n">The integer to be displayed.</param>
        /// <param name="position">The coordinates of the destination for drawing.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, int n, Vector2 position)
        {
            return Draw(spriteBatch, n.ToString(), position, Color.White);
        }

        /// <summary>
        /// Draws an integer using this instance.
        /// </summary>
        /// <param name="spriteBatch">A <see cref="SpriteBatch"/> to perform draw operations.</param>
        /// <param name="n">The integer to be displayed.</param>
        /// <param name="x">The x-coordinate in pixels of the destination for drawing.</param>
        /// <param name="y">The y-coordinate in pixels of the destination for drawing.</param>
        /// <param name="tintColor">A <see cref="Color"/> to tint the text.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, int n, int x, int y, Color tintColor)
        {
            return Draw(spriteBatch, n.ToString(), new Vector2(x, y), tintColor);
        }

        /// <summary>
        /// Draws an integer using this instance.
        /// </summary>
        /// <param name="spriteBatch">A <see cref="SpriteBatch"/> to perform draw operations.</param>
        /// <param name="n">The integer to be displayed.</param>
        /// <param name="position">The coordinates of the destination for drawing.</param>
        /// <param name="tintColor">A <see cref="Color"/> to tint the text.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, int n, Vector2 position, Color tintColor)
        {
            return Draw(spriteBatch, n.ToString(), position, tintColor);
        }

        /// <summary>
        /// Draws a string using this instance.
        /// </summary>
        /// <param name="spriteBatch">A <see cref="SpriteBatch"/> to perform draw operations.</param>
        /// <param name="s">The string to be displayed.</param>
        /// <param name="x">The x-coordinate in pixels of the destination for drawing.</param>
        /// <param name="y">The y-coordinate in pixels of the destination for drawing.</param>
        /// <param name="tintColor">A <see cref="Color"/> to tint the text.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, string s, int x, int y, Color tintColor)
        {
            return Draw(spriteBatch, s, new Vector2(x, y), tintColor);
        }

        /// <summary>
        /// Draws a string using this instance.
        /// </summary>
        /// <param name="spriteBatch">A <see cref="SpriteBatch"/> to perform draw operations.</param>
        /// <param name="s">The string to be displayed.</param>
        /// <param name="position">The coordinates of the destination for drawing.</param>
        /// <param name="tintColor">A <see cref="Color"/> to tint the text.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, string s, Vector2 position, Color tintColor)
        {
            int length = s.Length;

            int x = (int)position.X;

            for (int n=0; n < length; n++)
            {
                // A character missing from the alphabet gives index -1 and is left blank.
                int charIndex = _alphabet.IndexOf(s[n]);

                if (charIndex >= 0)
                    spriteBatch.Draw(_texture2D, position, MakeSourceRectangle(charIndex), tintColor);

                // Every character advances by the same fixed width, which is what makes the font
                // monospaced.
                position.X += CharWidth;
            }

            // Returns the drawn width and one line height, so callers can chain draws by adding X.
            return new Vector2(
                (position.X - x),
                CharHeight);
        }

        Rectangle MakeSourceRectangle(int charIndex)
        {
            int charRow = charIndex / _cols;
            // This is the remainder of charIndex / _cols. For example, index 50 with 48 columns
            // gives row 1, column 2.
            int charCol = charIndex - (_cols * charRow);

            int sourceX = charCol * (CharWidth + _charSpacingX);
            int sourceY = charRow * (CharHeight + _charSpacingY);

            return new Rectangle(sourceX, sourceY, CharWidth, CharHeight);
        }

        /// <summary>
        /// Measures the value of an int.
        /// </summary>
        /// <param name="n">An int.</param>
        /// <returns>A ref that contains width and height.</returns>
        public Vector2 MeasureString(int n)
        {
            return MeasureString(n.ToString());
        }

        /// <summary>
        /// Measures the value of a string
        /// </summary>
        /// <param name="s">A string.</param>
        /// <returns>A ref that contains width and height.</returns>
        public Vector2 MeasureString(string s)
        {
            // This gives the same width Draw advances by, without drawing anything.
            return new Vector2(s.Length * CharWidth, CharHeight);
        }

        /// <summary>
        /// Gets the characters that build up the font.
        /// </summary>
        public Texture2D Texture2D
        {
            get { return _texture2D; }
        }
    }
}
