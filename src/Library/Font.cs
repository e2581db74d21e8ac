namespace MisaRia.Games.Library {
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Represents a sprite font.
    /// </summary>
    public class Font : FontBase, IFont {
        /// <summary>
        /// The sprite font.
        /// </summary>
        private SpriteFont _spriteFont;

        /// <summary>
        /// Initializes a new instance of the Font class.
        /// </summary>
        /// <param name="game">The containing game.</param>
        /// <param name="assetName">Name of the asset.</param>
        public Font(Game game, string assetName)
            : this(game, assetName, FontOptions.None) {}

        /// <summary>
        /// Initializes a new instance of the Font class.
        /// </summary>
        /// <param name="game">The containing game.</param>
        /// <param name="assetName">Name of the asset.</param>
        /// <param name="options">The font options.</param>
        public Font(Game game, string assetName, FontOptions options)
            : base(game, assetName, options) {
            // Load the required XNA content.
            _spriteFont = ContentManager.Load<SpriteFont>(AssetName);
        }

        /// <summary>
        /// Gets the SpriteFont property.
        /// </summary>
        public SpriteFont SpriteFont {
            get { return _spriteFont; }
        }

        /// <summary>
        /// Measures the string.
        /// </summary>
        /// <param name="s">The string.</param>
        public Vector2 MeasureString(string s) {
            // The result is the unscaled size of the string in this sprite font.
            return _spriteFont.MeasureString(s);
        }

        /// <summary>
        /// Measures the string.
        /// </summary>
        /// <param name="n">The number.</param>
        public Vector2 MeasureString(int n) {
            // Formats the number with the current culture before measuring, the same way the
            // integer Draw overloads format it.
            return _spriteFont.MeasureString(n.ToString());
        }

        /// <summary>
        /// Draws the specified sprite batch.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="s">The string to draw.</param>
        /// <param name="x">The x screen coordinate.</param>
        /// <param name="y">The y screen coordinate.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, string s, int x, int y) {
            // All overloads funnel into the string and Vector2 overload, using white as the
            // default tint.
            return Draw(spriteBatch, s, x, y, Color.White);
        }

        /// <summary>
        /// Draws the specified sprite batch.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="s">The string to draw.</param>
        /// <param name="position">The position.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, string s, Vector2 position) {
            return Draw(spriteBatch, s, position, Color.White);
        }

        /// <summary>
        /// Draws the specified sprite batch.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="n">The number to draw.</param>
        /// <param name="x">The x screen coordinate.</param>
        /// <param name="y">The y screen coordinate.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, int n, int x, int y) {
            return Draw(spriteBatch, n, x, y, Color.White);
        }

        /// <summary>
        /// Draws the specified sprite batch.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="n">The number to draw.</param>
        /// <param name="position">The position.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, int n, Vector2 position) {
            return Draw(spriteBatch, n, position, Color.White);
        }

        /// <summary>
        /// Draws the specified sprite batch.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="n">The string to draw.</param>
        /// <param name="x">The x screen coordinate.</param>
        /// <param name="y">The y screen coordinate.</param>
        /// <param name="tintColor">The tint.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, int n, int x, int y, Color tintColor) {
            // The number is converted to text here, so digits are drawn exactly as its ToString
            // produces them.
            return Draw(spriteBatch, n.ToString(), x, y, tintColor);
        }

        /// <summary>
        /// Draws the specified sprite batch.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="n">The number to draw.</param>
        /// <param name="position">The position.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, int n, Vector2 position, Color tintColor) {
            return Draw(spriteBatch, n.ToString(), position, tintColor);
        }

        /// <summary>
        /// Draws the specified sprite batch.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="s">The string to draw.</param>
        /// <param name="x">The x screen coordinate.</param>
        /// <param name="y">The y screen coordinate.</param>
        /// <param name="tintColor">The tint.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, string s, int x, int y, Color tintColor) {
            // Integer coordinates become a Vector2, so text is always drawn on whole pixels.
            return Draw(spriteBatch, s, new Vector2(x, y), tintColor);
        }

        /// <summary>
        /// Draws the specified sprite batch.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="s">The string to draw.</param>
        /// <param name="position">The position.</param>
        /// <param name="tintColor">The tint color.</param>
        public Vector2 Draw(SpriteBatch spriteBatch, string s, Vector2 position, Color tintColor) {
            // Draw the string to the sprite batch.
            spriteBatch.DrawString(_spriteFont, s, position, tintColor);

            // Returns the measured size so callers can lay out the next item right after this one.
            return MeasureString(s);
        }
    }
}
