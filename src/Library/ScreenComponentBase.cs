using Microsoft.Xna.Framework;

namespace MisaRia.Games.Library
{
    /// <summary>
    /// This class is the base for most screen components.
    ///
    /// Provides an IScreen typed reference to a screen which contains the screen component.
    /// </summary>
    public abstract class ScreenComponentBase : DrawableGameComponent2, IScreenComponent
    {
        private IScreen _screen;

        /// <summary>
        /// C'tor which initializes the base ScreenComponentBase and holds the screen for descendant classes.
        /// </summary>
        protected ScreenComponentBase(IScreen screen) :
            base(screen.Game)
        {
            _screen = screen;
        }

        #region Properties
        /// <summary>
        /// The screen passed to the constructor; it never changes afterwards.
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
