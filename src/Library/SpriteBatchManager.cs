/*
 * Owns one SpriteBatch for the game and registers itself as the ISpriteBatchManager service when
 * constructed, so other code reaches the batch through Game.Services. The batch is null until
 * CreateSpriteBatch runs, which needs the game's GraphicsDevice to exist; each later call disposes
 * the old batch before making a new one.
 */
namespace MisaRia.Games.Library
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Makes swapping out a sprite bat for something faster easier.
    /// </summary>
    public class SpriteBatchManager : ISpriteBatchManager
    {
        private Game _game;
        private SpriteBatch _spriteBatch;

        public SpriteBatchManager(Game game)
        {
            _game = game;
            // A second manager for the same game fails here, because the service container rejects
            // a duplicate service type.
            game.Services.AddService(typeof(ISpriteBatchManager), this);
        }
        public Game Game
        {
            get { return _game; }
        }

        #region CreateSpriteBatch

        public void CreateSpriteBatch()
        {
            if (_spriteBatch != null)
            {
                // Garbage produced from multi-step programs 
                _spriteBatch.Dispose();
            }
            _spriteBatch = new SpriteBatch(_game.GraphicsDevice);
        }

        public SpriteBatch SpriteBatch
        {
            // Null until CreateSpriteBatch has been called.
            get { return _spriteBatch; }
        }
        #endregion
    }
}
