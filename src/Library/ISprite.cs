using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace MisaRia.Games.Library
{
    /// <summary>
    /// A sprite.
    /// </summary>
    public interface ISprite : IScreenComponent
    {
        /// <summary>
        /// The origin.
        /// </summary>
        Vector2 Origin { get; set; }
        /// <summary>
        /// The scale.
        /// </summary>
        Vector2 Scale { get; set; }
        /// <summary>
        /// The hit box.
        /// </summary>
        Rectangle HitBox { get; }
        /// <summary>
        /// The screen <see cref="Rectangle"/>.
        /// </summary>
        Rectangle ScreenRectangle { get; }
        /// <summary>
        /// The position.
        /// </summary>
        Vector2 Position { get; set; }
        /// <summary>
        /// The block position.
        /// </summary>
        BlockVector2 BlockPosition { get; set; }
        /// <summary>
        /// Gets the current frame <see cref="Rectangle"/>.
        /// </summary>
        Rectangle GetFrameRectangle();
        /// <summary>
        /// Gets the frame <see cref="Rectangle"/> by index.
        /// </summary>
        /// <param name="frameIndex">The frame index.</param>
        /// <returns></returns>
        Rectangle GetFrameRectangle(int frameIndex);
        /// <summary>
        /// Gets the frame <see cref="Rectangle"/> for the current frame for the current hit box.
        /// </summary>
        /// <param name="hitBoxIntersect">The frame rectangle that is the hit box intersect.</param>
        /// <returns></returns>
        Rectangle GetFrameRectangle(Rectangle hitBoxIntersect);
        /// <summary>
        /// Indicates whether it collides with another sprite.
        /// </summary>
        /// <param name="otherSprite">The other sprite.</param>
        /// <returns></returns>
        bool CollidesWith(ISprite otherSprite);
        /// <summary>
        /// Indicates whether it has been hit.
        /// </summary>
        /// <param name="otherSprite">The other sprite.</param>
        void Hit(ISprite otherSprite);
        /// <summary>
        /// The frame index.
        /// </summary>
        int FrameIndex { get; set; }
        /// <summary>
        /// The <see cref="ISpriteSheet"/> that the frames are loaded from.
        /// </summary>
        ISpriteSheet Sheet { get; }
        /// <summary>
        /// The horizontal position.
        /// </summary>
        float X { get; set; }
        /// <summary>
        /// The vertical position.
        /// </summary>
        float Y { get; set; }
    }
}
