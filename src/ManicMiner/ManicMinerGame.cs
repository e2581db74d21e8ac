/*
 * Entry class of the game, with a 640 by 480 back buffer. Initialize creates the shared managers,
 * registers every texture, font, music and sound asset in a content repository, and adds the game
 * screen before base.Initialize. The order matters: the audio manager must exist before any Music
 * item is built, and the screen manager before the game screen. LoadContent creates the sprite
 * batch and then loads the repository, and UnloadContent unloads it.
 */
using MisaRia.Games.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MisaRia.Games.ManicMiner
{
    internal class ManicMinerGame : Game
    {
        public const int ScreenWidth = 640;
        public const int ScreenHeight = 480;
        /// <summary>
        /// 32 columns of 16-pixel blocks span 512 pixels, and 24 rows span 384, within the 640 by
        /// 480 screen.
        /// </summary>
        private const int Cols = 32;
        private const int Rows = 24;
        private const int BlockSize = 16;
        public const int TargetFramesPerSecond = 30;

        private IContentRepository _contentRepository;
        private GraphicsDeviceManager _graphicsDeviceManager;
        private IFrameManager _frameManager;
        private ISpriteBatchManager _spriteBatchManager;
        private IAudioManager _audioManager;
        private IScreenManager _screenManager;

        private IScreen _gameScreen;

        public ManicMinerGame()
        {
            _graphicsDeviceManager = new GraphicsDeviceManager(this);
            // Registered under its own type so other parts can find it in the game's services.
            Services.AddService(typeof(GraphicsDeviceManager), _graphicsDeviceManager);
            _graphicsDeviceManager.PreferredBackBufferWidth = ScreenWidth;
            _graphicsDeviceManager.PreferredBackBufferHeight = ScreenHeight;
        }

        protected override void Initialize()
        {
            InitializeMembers();
            // Content is built after the managers. Music constructors register with the audio
            // manager and load their song right away.
            InitializeContentRepository();
            // Added before base.Initialize, so it is initialized along with the game's other
            // components.
            Components.Add(_gameScreen = new GameScreen(this));
            base.Initialize();
        }

        private void InitializeContentRepository()
        {
            _contentRepository = new ContentRepository(this, "Content");

            _contentRepository.Add(new SpriteSheet(this, "Textures/CavernBlockBlack", BlockSize, 20));
            _contentRepository.Add(new SpriteSheet(this, "Textures/Exit", 20, 2));
            _contentRepository.Add(new SpriteSheet(this, "Textures/GameOver", 3));
            _contentRepository.Add(new SpriteSheet(this, "Textures/Guardian", 20, 21));
            _contentRepository.Add(new SpriteSheet(this, "Textures/SolarRay"));
            _contentRepository.Add(new SpriteSheet(this, "Textures/Switch", 2));
            _contentRepository.Add(new SpriteSheet(this, "Textures/Willy", BlockSize));

            // The characters handed to the fixed font, in the order it receives them; the quote
            // and backslash are escaped.
            string characters =
                " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_£abcdefghijklmnopqrstuvwxyz{|}\"~";
            // SetAsDefault makes this font the IDefaultFontManager service as it is constructed.
            _contentRepository.Add(new Font(this, "SpriteFonts/DefaultFont", FontOptions.SetAsDefault));
            _contentRepository.Add(new FixedFont(this, "FixedFonts/SpectrumFont", characters));

            _contentRepository.Add(new SpriteSheet(this, "Textures/AirBar"));
            _contentRepository.Add(new SpriteSheet(this, "Textures/AirBackground"));
            _contentRepository.Add(new SpriteSheet(this, "Textures/AttractBackground"));
            _contentRepository.Add(new SpriteSheet(this, "Textures/CaptionBackground"));
            _contentRepository.Add(new SpriteSheet(this, "Textures/CavernOverlay"));
            _contentRepository.Add(new SpriteSheet(this, "Textures/LoadBackground", 1, 2));
            _contentRepository.Add(new SpriteSheet(this, "Textures/TheFinalBarrierBackground"));

            // These songs load during Initialize, from their constructors, not in LoadContent.
            _contentRepository.Add(new Music(this, "Music/TheBlueDanube"));
            _contentRepository.Add(new Music(this, "Music/InTheHallOfTheMountainKing"));

            _contentRepository.Add(new AudioEffect(this, "AudioEffects/Bell"));
            _contentRepository.Add(new AudioEffect(this, "AudioEffects/Buzz"));
            _contentRepository.Add(new AudioEffect(this, "AudioEffects/CollectKey"));
            _contentRepository.Add(new AudioEffect(this, "AudioEffects/Jump"));
            _contentRepository.Add(new AudioEffect(this, "AudioEffects/LifeOver"));
            _contentRepository.Add(new AudioEffect(this, "AudioEffects/MoveBrickBlock"));
            _contentRepository.Add(new AudioEffect(this, "AudioEffects/Splat"));
            _contentRepository.Add(new AudioEffect(this, "AudioEffects/Tone"));
            _contentRepository.Add(new AudioEffect(this, "AudioEffects/Whistle"));
        }

        private void InitializeMembers()
        {
            // The frame manager targets 30 frames per second.
            _frameManager = new FrameManager(this, TargetFramesPerSecond);
            _screenManager = new ScreenManager(this, ScreenWidth, ScreenHeight,
                                               Cols, Rows, BlockSize);
            _spriteBatchManager = new SpriteBatchManager(this);
            // The audio manager registers itself as a service and a game component, ready for the
            // content built next.
            _audioManager = new AudioManager(this);
        }

        protected override void LoadContent()
        {
            // The sprite batch is created before content loads. Screens fetch it lazily on their
            // first draw, which comes after LoadContent.
            _spriteBatchManager.CreateSpriteBatch();
            _contentRepository.LoadContent();
        }

        protected override void UnloadContent()
        {
            // Unloading goes through the repository, which holds every asset registered above.
            _contentRepository.UnloadContent();
        }
    }
}
