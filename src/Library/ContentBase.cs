/*
 * Each piece of content gets its own ContentManager, rooted at the game's content directory.
 * Assets loaded through it therefore belong to that item rather than to the game's shared manager.
 * LoadContent and UnloadContent are empty hooks for subclasses to override.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace MisaRia.Games.Library
{
    /// <summary>
    /// Base for loadable content; holds the game, the asset name and a content manager of its own.
    /// </summary>
    public abstract class ContentBase : IContent
    {
        private string _assetName;
        private Microsoft.Xna.Framework.Game _game;
        private readonly ContentManager _contentManager;

        protected ContentBase(Microsoft.Xna.Framework.Game game, string assetName)
        {
            _game = game;
            _assetName = assetName;

            // The root directory is copied at construction, so it must be set on game.Content
            // before any content is created; a later change is not picked up.
            _contentManager = new ContentManager( game.Services, game.Content.RootDirectory );
        }

        public string AssetName
        {
            get { return _assetName; }
        }

        public ContentManager ContentManager
        {
            get { return _contentManager; }
        }

        public Microsoft.Xna.Framework.Game Game
        {
            get { return _game; }
        }

        public virtual void LoadContent() {}

        public virtual void UnloadContent() {}
    }
}
