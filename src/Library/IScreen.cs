using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace MisaRia.Games.Library
{
    /// <summary>
    /// A screen on which <see cref="IDrawableGameComponent2">s </see> display.
    /// </summary>
    public interface IScreen : IDrawableGameComponentCollection2
    {
        /// <summary>
        /// The <see cref="IGameManager"/>.
        /// </summary>
        IGameManager GameManager { get; }
        /// <summary> The <see cref="IScreenManager"/>. </summary>
        IScreenManager Manager { get; }
        /// <summary>
        /// The <see cref="SpriteBatch"/>.
        /// </summary>
        SpriteBatch SpriteBatch { get; }
        /// <summary>
        /// The <see cref="GraphicsDevice"/>.
        /// </summary>
        GraphicsDevice GraphicsDevice { get; }
        /// <summary>
        /// The background <see cref="Color"/>
        /// </summary>
        Color BackgroundColor { get; set; }
        /// <summary>
        /// The border <see cref="Color"/>
        /// </summary>
        Color BorderColor { get; set; }
        /// <summary>
        /// Clears the background.
        /// </summary>
        void ClearBackground();
        /// <summary>
        /// Clears the regions of the render target to the color.
        /// </summary>
        void Clear(Color color, Rectangle[] regions);
        /// <summary>
        /// Clears the border.
        /// </summary>
        void ClearBorder();
    }
}
