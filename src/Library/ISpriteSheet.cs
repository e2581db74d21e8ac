using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace MisaRia.Games.Library
{
    /// <summary>
    /// A sprite sheet.
    /// </summary>
    public interface ISpriteSheet : IContent
    {
        /// <summary>
        /// The width of the spritesheet.
        /// </summary>
        int Width { get; }
        /// <summary>
        /// The height of the spritesheet.
        /// </summary>
        int Height { get; }
        /// <summary>
        /// The number of frames on the spritesheet.
        /// </summary>
        int FrameCount { get; }
        /// <summary>
        /// The number of frames on the spritesheet over two.
        /// </summary>
        int FrameCountOverTwo { get; }
        /// <summary>
        /// The width of a frame.
        /// </summary>
        int FrameWidth { get; }
        /// <summary>
        /// The width of a frame over two.
        /// </summary>
        int FrameWidthOverTwo { get; }
        /// <summary>
        /// The height of a frame.
        /// </summary>
        int FrameHeight { get; }
        /// <summary>
        /// The height of a frame over two
        /// </summary>
        int FrameHeightOverTwo { get; }
        /// <summary>
        /// The number of columns of frames in the spritesheet.
        /// </summary>
        int FrameCols { get; }
        /// <summary>
        /// The number of rows of frames in the spritesheet.
        /// </summary>
        int FrameRows { get; }

        /// <summary>
        /// Gets the frame <see cref="Rectangle"/> of the frame index.
        /// </summary>
        /// <param name="frameIndex">The frame index.</param>
        /// <returns></returns>
        Rectangle GetFrameRectangle(int frameIndex);
        /// <summary>
        /// Indicates whether the local <see cref="Rectangle"/> collides with another <see cref="Rectangle"/>.
        /// </summary>
        /// <param name="localRect">The local <see cref="Rectangle"/>.</param>
        /// <param name="otherSpriteSheet">The other <see cref="ISpriteSheet"/></param>
        /// <param name="otherRect">The other <see cref="Rectangle"/>.</param>
        /// <returns></returns>
        bool CollidesWith(Rectangle localRect, ISpriteSheet otherSpriteSheet, Rectangle otherRect);
        /// <summary>
        /// Draws the first frame of the <see cref="ISpriteSheet"/>.
        /// </summary>
        /// <param name="spriteBatch">The <see cref="SpriteBatch"/>.</param>
        void Draw(SpriteBatch spriteBatch);
        /// <summary>
        /// Draws the first frame of the <see cref="ISpriteSheet"/> at a position.
        /// </summary>
        /// <param name="spriteBatch">The <see cref="SpriteBatch"/>.</param>
        /// <param name="position">The position.</param>
        void Draw(SpriteBatch spriteBatch, Vector2 position);
        /// <summary>
        /// Draws the first frame of the <see cref="ISpriteSheet"/> at a position and clips it to a <see cref="Rectangle"/>.
        /// </summary>
        /// <param name="spriteBatch">The <see cref="SpriteBatch"/>.</param>
        /// <param name="position">The position.</param>
        /// <param name="clipRectangle">The <see cref="Rectangle"/> to clip to.</param>
        void Draw(SpriteBatch spriteBatch, Vector2 position, Rectangle clipRectangle);
        /// <summary>
        /// Draws the first frame of the <see cref="ISpriteSheet"/> at a position and tints it with a <see cref="Color"/>.
        /// </summary>
        /// <param name="spriteBatch">The <see cref="SpriteBatch"/>.</param>
        /// <param name="position">The position.</param>
        /// <param name="tintColor">The tint <see cref="Color"/>.</param>
        void Draw(SpriteBatch spriteBatch, Vector2 position, Color tintColor);
        /// <summary>
        /// Draws a frame of the <see cref="ISpriteSheet"/>.
        /// </summary>
        /// <param name="spriteBatch">The <see cref="SpriteBatch"/>.</param>
        /// <param name="frameIndex">The frame index.</param>

        void Draw(SpriteBatch spriteBatch, int frameIndex);
        /// <summary>
        /// Draws a frame of the <see cref="ISpriteSheet"/> at a position.
        /// </summary>
        /// <param name="spriteBatch">The <see cref="SpriteBatch"/>.</param>
        /// <param name="frameIndex">The frame index.</param>
        /// <param name="position">The position.</param>
        void Draw(SpriteBatch spriteBatch, int frameIndex, Vector2 position);
        /// <summary>
        /// Draws a tinted frame of the <see cref="ISpriteSheet"/> at a position.
        /// </summary>
        /// <param name="spriteBatch">The <see cref="SpriteBatch"/>.</param>
        /// <param name="frameIndex">The frame index.</param>
        /// <param name="position">The position.</param>
        /// <param name="tintColor">The tint <see cref="Color"/>.</param>
        void Draw(SpriteBatch spriteBatch, int frameIndex, Vector2 position, Color tintColor);
        /// <summary>
        /// Draws a frame of the <see cref="ISpriteSheet"/> at a position.
        /// </summary>
        /// <param name="spriteBatch">The <see cref="SpriteBatch"/>.</param>
        /// <param name="frameIndex">The frame index.</param>
        /// <param name="position">The position.</param>
        /// <param name="tintColor">The tint <see cref="Color"/>.</param>
        /// <param name="rotation">Radial rotation.</param>
        /// <param name="origin">The origin to rotate around.</param>
        /// <param name="scale">The scale factor of the offset.</param>
        /// <param name="spriteEffects">The <see cref="SpriteEffects"/>.</param>
        /// <param name="layerDepth">The layer depth.</param>
        void Draw(SpriteBatch spriteBatch, int frameIndex, Vector2 position, Color tintColor, float rotation, Vector2 origin, Vector2 scale, SpriteEffects spriteEffects, float layerDepth);
        /// <summary>
        /// Draws the <see cref="ISpriteSheet"/> at a position and clips it to a <see cref="Rectangle"/>.
        /// </summary>
        /// <param name="spriteBatch">The <see cref="SpriteBatch"/>.</param>
        /// <param name="position">The position.</param>
        /// <param name="clipRectangle">The <see cref="Rectangle"/> to clip to.</param>
        /// <param name="tintColor">The tint <see cref="Color"/>.</param>
        /// <param name="rotation">Radial rotation.</param>
        /// <param name="origin">The origin to rotate around.</param>
        /// <param name="scale">The scale factor of the offset.</param>
        /// <param name="spriteEffects">The <see cref="SpriteEffects"/>.</param>
        /// <param name="layerDepth">The layerDepth.</param>
        void Draw(SpriteBatch spriteBatch, Vector2 position, Rectangle clipRectangle, Color tintColor, float rotation, Vector2 origin, Vector2 scale, SpriteEffects spriteEffects, float layerDepth);
    }
}
