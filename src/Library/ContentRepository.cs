namespace MisaRia.Games.Library {
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;

    /// <summary>
    /// Holds content objects keyed by asset name and registers itself as the IContentRepository
    /// service on construction.
    /// </summary>
    public class ContentRepository : IContentRepository {
        /// <summary>
        /// A reference to the game.
        /// </summary>
        private Game _game;

        /// <summary>
        /// The content hash.
        /// </summary>
        private Dictionary<string, IContent> _contents;

        /// <summary>
        /// Initializes a new instance of the ContentRepository class.
        /// </summary>
        /// <param name="game">The Game reference.</param>
        public ContentRepository(Game game)
            : this(game, game.Content.RootDirectory) {}

        /// <summary>
        /// Initializes a new instance of the ContentRepository class.
        /// </summary>
        /// <param name="game">The Game reference.</param>
        /// <param name="rootDirectory">The root directory.</param>
        public ContentRepository(Game game, string rootDirectory) {
            _game = game;

            // This sets the root directory on the game's shared content manager, so it affects
            // every load through game.Content, not just this repository.
            ContentManager.RootDirectory = rootDirectory;

            _contents = new Dictionary<string, IContent>();

            game.Services.AddService(typeof (IContentRepository), this);
        }

        /// <summary>
        /// Returns the content object of the specified key string.
        /// </summary>
        /// <param name="assetName">Key of the content.</param>
        /// <returns></returns>
        public IContent this[string assetName] {
            // Throws KeyNotFoundException for an asset name that was never added.
            get { return _contents[assetName]; }
        }

        /// <summary>
        /// Gets the content manager.
        /// </summary>
        /// <value>The content manager.</value>
        private ContentManager ContentManager {
            get { return _game.Content; }
        }

        /// <summary>
        /// Gets the Game property.
        /// </summary>
        public Game Game {
            get { return _game; }
        }

        /// <summary>
        /// Adds the specified content item to the repository.
        /// </summary>
        /// <param name="content">The content.</param>
        public void Add(IContent content) {
            // Keys are unique: adding a second item with the same asset name throws
            // ArgumentException.
            _contents.Add(content.AssetName, content);
        }

        /// <summary>
        /// Gets the specified content object.
        /// </summary>
        /// <param name="assetName">The key of the content.</param>
        /// <returns></returns>
        public IContent GetContent(string assetName) {
            return _contents[assetName];
        }

        /// <summary>
        /// Gets the specified content object.
        /// </summary>
        /// <param name="assetName">The key of the content.</param>
        /// <returns></returns>
        public T GetContent<T>(string assetName) where T: IContent {
            // The cast throws InvalidCastException if the stored item is not of type T, and a
            // missing key throws KeyNotFoundException.
            return (T) _contents[assetName];
        }

        /// <summary>
        /// Loads all the required content.
        /// </summary>
        public void LoadContent() {
            // Calls each item in dictionary order; no load order between items is guaranteed.
            foreach (IContent content in _contents.Values) {
                content.LoadContent();
            }
        }

        /// <summary>
        /// Removes the content of the specified key.
        /// </summary>
        /// <param name="assetName">Key of the content.</param>
        /// <returns></returns>
        public void Remove(string assetName) {
            // Removing an unknown asset name is a no-op.
            _contents.Remove(assetName);
        }

        /// <summary>
        /// Unloads all the content.
        /// </summary>
        public void UnloadContent() {
            // The items stay registered after unloading, so LoadContent can be called again.
            foreach (IContent content in _contents.Values) {
                content.UnloadContent();
            }
        }
    }
}
