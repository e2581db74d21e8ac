namespace MisaRia.Games.Library
{
    /// <summary>
    /// This class is base for most screen component collections, which are
    /// collections of <b>T</b>s.
    ///
    /// Implements <see cref="IScreenComponentCollection" />
    /// See also <see cref="DrawableGameComponentCollection2" />
    /// </summary>
    /// <typeparam name="T">The type of IScreenComponent contained in the collection</typeparam>
    public abstract class ScreenComponentCollectionBase<T> : DrawableGameComponentCollection2, IScreenComponentCollection where T : IScreenComponent
    {
        private IScreen _screen;

        /// <summary>
        /// C'tor which initializes the collection with default capacity (64 items).
        /// </summary>
        protected ScreenComponentCollectionBase(IScreen screen)
            : this(screen, DefaultCapacity)
        {
        }

        /// <summary>
        /// C'tor which initializes the collection with <b>capacity</b> initial capacity.
        /// </summary>
        protected ScreenComponentCollectionBase(IScreen screen, int capacity)
            : base(screen.Game, capacity)
        {
            // Held for subclasses, which reach the manager, device and content through it.
            _screen = screen;
        }

        #region Properties
        /// <summary>
        /// Gets the IScreen passed to the C'tor.
        /// </summary>
        public IScreen Screen
        {
            get
            {
                return _screen;
            }
        }
        #endregion
    }
}
