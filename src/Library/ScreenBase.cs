/*
 * Screen that draws its children into an off-screen render target the size of the block area. It
 * then draws that target to the back buffer, centred, rotated and zoomed as the screen manager
 * sets. BeginDraw binds the target, begins the shared sprite batch and paints the background, and
 * children draw into that open batch. EndDraw ends the batch, unbinds the target, clears the
 * device to the border colour and draws the target in a second batch. The screen manager and
 * sprite batch come from the game's services.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MisaRia.Games.Library
{
    public abstract class ScreenBase : DrawableGameComponentCollection2, IScreen
    {
        private const int SamplerStateIndex = 0;
        private const float LayerDepth = 0.0f;

        private IGameManager _gameManager;
        private IScreenManager _manager;
        private RenderTarget2D _renderTarget;
        private Texture2D _backBuffer;
        private Texture2D _pixel;
        private SpriteBatch _spriteBatch;
        private Rectangle[] _backgroundRegions;
        private Color _backgroundColor;
        private Color _borderColor;

        /// <summary>
        /// Only this constructor sets both colours to black. The capacity constructor leaves them
        /// at default(Color) until they are assigned.
        /// </summary>
        protected ScreenBase(Game game)
            : this(game, DefaultCapacity)
        {
            _backgroundColor = _borderColor = Color.Black;
        }

        protected ScreenBase(Game game, int capacity)
            : base(game, capacity)
        {
            // The screen manager must be registered before any screen is built, since the render
            // target's size comes from it. The graphics device must also exist by then.
            _manager = (IScreenManager)game.Services.GetService(typeof(IScreenManager));
            AssertHelper.AssertNotNull(_manager, "_manager");

            // DiscardContents means the target's contents are not kept between binds, which is why
            // BeginDraw repaints the background each frame.
            _renderTarget = new RenderTarget2D(
                GraphicsDevice,
                _manager.BlocksWidth,
                _manager.BlockMaxY - _manager.BlockMinY,
                false,
                SurfaceFormat.Color,
                DepthFormat.None,
                0,
                RenderTargetUsage.DiscardContents
                );
            AssertHelper.AssertNotNull(_renderTarget, "_renderTarget");

            // A white pixel, stretched and tinted over each region that Clear(color, regions) clears.
            _pixel = new Texture2D(GraphicsDevice, 1, 1);
            _pixel.SetData(new[] { Color.White });

            // By default the background covers only the manager's block rectangle.
            _backgroundRegions = new[] { _manager.BlocksRectangle };
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        public Color BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; }
        }

        public override void BeginDraw(GameTime gameTime)
        {
            // The target is bound before the batch begins, so everything the children draw lands
            // in it.
            GraphicsDevice.SetRenderTarget(_renderTarget);
            BeginSpriteBatch();
            ClearBackground();
        }

        private void BeginSpriteBatch()
        {
            // Deferred sorting sends draws at End in call order, so the background quads go down
            // before the children. NonPremultiplied treats texture colours as straight alpha.
            SpriteBatch.Begin(
                SpriteSortMode.Deferred,
                BlendState.NonPremultiplied);
            SetGraphicsDeviceStates();
        }

        public override void EndDraw(GameTime gameTime)
        {
            EndSpriteBatch();
            GraphicsDevice.SetRenderTarget(null);
            // The target is read as a texture once it is detached, since it cannot be read while
            // bound.
            _backBuffer = _renderTarget;
            BeginSpriteBatch();
            // This fills the whole back buffer with the border colour, so any area the scaled
            // target leaves uncovered shows as border. It takes effect before the batched draw
            // that follows, which is sent at End.
            ClearBorder();
            // The target's Focus point is placed at DeviceCenter. CurrentRotation is converted
            // from degrees to radians, and CurrentZoom scales both axes equally.
            SpriteBatch.Draw(
                _backBuffer,
                _manager.DeviceCenter,
                null,
                Color.White,
                MathHelper.ToRadians(_manager.CurrentRotation),
                _manager.Focus,
                new Vector2(_manager.CurrentZoom),
                SpriteEffects.None,
                LayerDepth
                );
            EndSpriteBatch();
        }

        private void EndSpriteBatch()
        {
            SpriteBatch.End();
        }

        public IGameManager GameManager
        {
            get
            {
                if (_gameManager == null)
                {
                    _gameManager =
                        (IGameManager)Game.Services.GetService(typeof(IGameManager));
                    AssertHelper.Assert(_gameManager != null);
                }
                return _gameManager;
            }
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return Game.GraphicsDevice; }
        }

        public IScreenManager Manager
        {
            get { return _manager; }
        }

        protected virtual void SetGraphicsDeviceStates()
        {
        }

        /// <summary>
        /// Looked up once and cached. The manager must already have created its batch when a screen
        /// first draws, and a batch replaced later is not seen.
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get
            {
                if (_spriteBatch == null)
                {
                    ISpriteBatchManager manager =
                        (ISpriteBatchManager)Game.Services
                        .GetService(typeof(ISpriteBatchManager));
                    _spriteBatch = manager.SpriteBatch;
                    AssertHelper.Assert(_spriteBatch != null);
                }
                return _spriteBatch;
            }
        }

        /// <summary>
        /// Virtual, so a screen can paint its background differently; the default paints
        /// BackgroundColor over the background regions.
        /// </summary>
        public virtual void ClearBackground()
        {
            Clear(_backgroundColor, _backgroundRegions);
        }

        public void Clear(Color color, Rectangle[] regions)
        {
            // Only the regions are cleared: the batch, already begun, paints each one over.
            foreach (Rectangle region in regions)
            {
                SpriteBatch.Draw(_pixel, region, color);
            }
        }

        public virtual void ClearBorder()
        {
            GraphicsDevice.Clear(_borderColor);
        }
    }
}
