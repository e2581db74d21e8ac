using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using MisaRia.Games.Library;

namespace MisaRia.Games.Library
{
    /// <summary>
    /// A collection of <see cref="ISprite"/> screen components.
    /// </summary>
    public class SpriteCollection : ScreenComponentCollectionBase<ISprite>, ISpriteCollection
    {
        /// <summary>
        /// Constructs a sprite collection with a default capacity for a given screen.
        /// </summary>
        /// <param name="screen">An <see cref="IScreen"/> that will own the object.</param>
        public SpriteCollection(IScreen screen)
            : this(screen, DefaultCapacity)
        { }

        /// <summary>
        /// Constructs a sprite collection with <paramref name="capacity"/> for a given screen.
        /// </summary>
        /// <param name="screen">An <see cref="IScreen"/> that will own the object.</param>
        /// <param name="capacity">The initial capacity of the collection.</param>
        public SpriteCollection(IScreen screen, int capacity)
            : base(screen, capacity)
        { }

        /// <summary>
        /// Handle collisions for the sprites in the collection.
        /// </summary>
        protected virtual void HandleHits(GameTime gameTime)
        {
            // The count is read once, so sprites added during hit handling are not checked this
            // frame.
            int count = Count;

            for (int i = 0; i < count; i++)
            {
                ISprite sprite1 = (ISprite)this[i];
                if (!sprite1.Enabled) continue;

                // Starting at i + 1 tests each unordered pair once. Both sprites then get Hit,
                // first sprite1 and then sprite2.
                for (int j = i + 1; j < count; j++)
                {
                    ISprite sprite2 = (ISprite)this[j];
                    if (!sprite2.Enabled) continue;

                    if (sprite1.CollidesWith(sprite2))
                    {
                        sprite1.Hit(sprite2);
                        sprite2.Hit(sprite1);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the sprites in the collection.
        /// </summary>
        /// <param name="gameTime">Time passed since the last call to Update.</param>
        public override void Update(GameTime gameTime)
        {
            // Sprites move first and collisions are then tested on their new positions.
            base.Update(gameTime);

            HandleHits(gameTime);
        }
    }
}
