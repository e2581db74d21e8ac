using Microsoft.Xna.Framework.Content;

namespace MisaRia.Games.Library
{
    /// <summary>
    /// Base for loadable content; holds the game and asset name, and reaches the content manager
    /// through the game each time.
    /// </summary>
    public abstract class ContentBase : IContent
    {
        private string _assetName;
        private Microsoft.Xna.Framework.Game _game;

        protected ContentBase(Microsoft.Xna.Framework.Game game, string assetName)
        {
            _game = game;
            _assetName = assetName;
        }

        public string AssetName
        {
            get { return _assetName; }
        }

        public ContentManager ContentManager
        {
            get { return _game.Content; }
        }

        public Microsoft.Xna.Framework.Game Game
        {
            get { return _game; }
        }

        /// <summary>
        /// Both hooks do nothing here; subclasses that load in the constructor need not override
        /// them.
        /// </summary>
        public virtual void LoadContent() {}

        public virtual void UnloadContent() {}
    }
}
