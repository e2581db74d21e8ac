/*
 * Extends the XNA drawable component with game services that are fetched on first use, plus frame
 * counting from a baseline. The content repository, default font and frame manager are each looked
 * up in Game.Services on first access, checked by an assertion and cached. Reset records the frame
 * manager's current run and pause frame numbers, and Initialize calls it. The IsFirst and IsKey
 * checks therefore count frames from initialization or from the latest Reset. Because Reset reads
 * FrameManager, the IFrameManager service must be registered before Initialize runs.
 */
namespace MisaRia.Games.Library
{
    using Microsoft.Xna.Framework;

    public class DrawableGameComponent2 : DrawableGameComponent, IDrawableGameComponent2
    {
        /// <summary>
        /// Stays null until FrameManager is first read.
        /// </summary>
        private IFrameManager _frameManager;
        /// <summary>
        /// Run frame number captured by the last Reset; the first run frame after it is this value
        /// plus one.
        /// </summary>
        private int _firstRunFrameNumber;
        private int _firstPauseFrameNumber;
        private IContentRepository _contentRepository;
        private IDefaultFontManager _defaultFont;

        public DrawableGameComponent2(Game game)
            : base(game)
        {
            // empty
        }
        public virtual void BeginDraw(GameTime gameTime)
        {
            // empty
        }

        public IContentRepository ContentRepository
        {
            get
            {
                // If the service is missing the field stays null, so the lookup repeats on every
                // access.
                if (_contentRepository == null)
                {
                    _contentRepository = (IContentRepository)this.Game.Services.GetService(typeof(IContentRepository));
                    AssertHelper.Assert(_contentRepository != null);
                }

                return _contentRepository;
            }
        }

        public IFont DefaultFont
        {
            get 
            {
                if (_defaultFont == null)
                {
                    // The service is fetched as IDefaultFontManager but returned as IFont, so the
                    // registered object must implement both, or the cast on return throws
                    // InvalidCastException.
                    _defaultFont = (IDefaultFontManager)this.Game.Services.GetService(typeof(IDefaultFontManager));
                    AssertHelper.Assert(_defaultFont != null);
                }

                return (IFont)_defaultFont;
            }
        }

        /// <summary>
        /// Only forwards to the base property; it is declared virtual so subclasses can intercept
        /// enable changes.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        public virtual void EndDraw(GameTime gameTime)
        {
            // empty
        }

        public int FirstPauseFrameNumber
        {
            get { return _firstPauseFrameNumber; }
        }

        public int FirstRunFrameNumber
        {
            get { return _firstRunFrameNumber; }
        }

        public IFrameManager FrameManager
        {
            get
            {
                if (_frameManager == null)
                {
                    _frameManager = (IFrameManager)this.Game.Services.GetService(typeof(IFrameManager));
                    AssertHelper.Assert(_frameManager != null);
                }

                return _frameManager;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // Without this Reset both baselines stay 0, and frame checks would count from the
            // frame manager's origin rather than from this component's start.
            this.Reset();
        }

        public bool IsFirstPauseFrame
        {
            get
            {
                // True on exactly one pause frame after the baseline; with a baseline of 40 it is
                // true only when PauseFrameNumber is 41.
                return this.FrameManager.PauseFrameNumber == _firstPauseFrameNumber + 1;
            }
        }

        public bool IsFirstRunFrame
        {
            get
            {
                return this.FrameManager.RunFrameNumber == _firstRunFrameNumber + 1;
            }
        }

        public bool IsKeyPauseFrame(int keyFrameNumber)
        {
            // keyFrameNumber must be non-zero, because the modulo throws DivideByZeroException on
            // 0. With baseline 10 and keyFrameNumber 4 this is true at pause frames 11, 15, 19 and
            // so on.
            return this.FrameManager.IsPaused &&
                (this.FrameManager.PauseFrameNumber - _firstPauseFrameNumber - 1) % keyFrameNumber == 0;
        }

        public bool IsKeyRunFrame(int keyFrameNumber)
        {
            // Same counting as IsKeyPauseFrame, but against the run baseline and only while
            // running.
            return this.FrameManager.IsRunning &&
                (this.FrameManager.RunFrameNumber - _firstRunFrameNumber - 1) % keyFrameNumber == 0;
        }

        public virtual void Reset()
        {
            _firstRunFrameNumber = this.FrameManager.RunFrameNumber;
            _firstPauseFrameNumber = this.FrameManager.PauseFrameNumber;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// Explicit interface member that returns the base component's Game.
        /// </summary>
        Microsoft.Xna.Framework.Game IDrawableGameComponent2.Game
        {
            get { return this.Game; }
        }
    }
}
