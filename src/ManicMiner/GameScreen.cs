/*
 * Drives the game screen as a state machine over modes, deciding which child components are shown
 * and updated. The constructor registers the screen as the IGameManager service, adds the fixed
 * components, loads the caverns and fetches audio; Initialize then enters Splash. Each Update
 * passes control to one handler per mode, which may change Mode, and then applies camera focus and
 * rotate or zoom input. Every mode change goes through SetMode. SetMode handles pausing and music,
 * resets level or cavern state, stores the mode, recomputes component visibility and restarts the
 * timer that timed modes measure from. Whenever Level changes, the current cavern component is
 * swapped into a fixed slot just below the overlay.
 */
namespace MisaRia.Games.ManicMiner
{
    using MisaRia.Games.Library;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    class GameScreen : ScreenBase, IManicMinerGameManager
    {
        /// <summary>
        /// Used as a set of flags: IsGameMode tests it with bitwise AND against groups such as
        /// CavernLoop or PlayScreen.
        /// </summary>
        private GameMode _mode;
        /// <summary>
        /// Position in the caverns' current order, kept within 0 to Count-1 by the Level setter.
        /// </summary>
        private int _level;
        private Difficulty _difficulty;

        private ICaverns _caverns;
        private IScreenManager _screenManager;
        /// <summary>
        /// Null until the Level setter first runs; after that, its place in the component list
        /// marks where the current cavern sits, one slot below it.
        /// </summary>
        private ICavernOverlay _cavernOverlay;
        private ILoadBackground _loadBackground;
        private IAttractBackground _attractBackground;
        private IAir _air;
        private ICaption _caption;
        private IGameOverAnimation _gameOverAnimation;
        private ILives _lives;
        private IScore _highScore;
        private IScore _score;
        private ISplashAnimation _splashAnimation;
        /// <summary>
        /// Replaced from the current cavern on each level change.
        /// </summary>
        private IWilly _willy;

        private IMusic _attractMusic;
        private IMusic _gameMusic;
        private IAudioEffect _casualModeEffect;

        private const string AttractCaption = "Code ~ J.Doe  GFX ~ R.Roe";
        private const string PauseCaption = "--  Paused  --";
        /// <summary>
        /// Run time of the last mode change or preview level step; Attract, Preview and LifeOver
        /// measure their intervals from it.
        /// </summary>
        private double _lastUpdateTime;
        /// <summary>
        /// Intervals are in the same run-time units that the frame manager's HasRunTimeElapsed
        /// uses.
        /// </summary>
        private const int AttractInterval = 3000;
        private const int PreviewInterval = 3000;
        private const int LifeOverInterval = 250;
        /// <summary>
        /// 0 means Start is not being held in Attract; otherwise it holds the run time at which the
        /// hold began.
        /// </summary>
        private double _startPressedTime;
        private const int CasualModeStartPressedInterval = 1000;

        #region Construction

        public GameScreen(Game game)
            : base(game)
        {
            // Registered under IGameManager, not under the IManicMinerGameManager interface the
            // class implements.
            AddAsService();
            AddComponents();
            // Must come after AddComponents: loading sets Level, whose setter resets _air and
            // calls UpdateComponentStates, which touches every component field. The first cavern
            // and the overlay are also added here, after the components above, so they draw above
            // them.
            ConstructCaverns(@"Content/Caverns/ClassicCaverns.xml");
            GetAudioContent();

            // Kept for the camera focus and the rotate and zoom handling in UpdateAnyMode.
            _screenManager = this.Manager;
        }

        private void AddAsService()
        {
            Game.Services.AddService(typeof(IGameManager), this);
        }

        private void AddComponents()
        {
            // NOTE: Components render bottom to top
            
            _splashAnimation = new SplashAnimation(this);
            Add(_splashAnimation);

            _loadBackground = new LoadBackground(this);
            Add(_loadBackground);

            _attractBackground = new AttractBackground(this);
            Add(_attractBackground);

            _caption = new Caption(this);
            Add(_caption);

            _air = new Air(this);
            Add(_air);

            _highScore = new HighScore(this);
            Add(_highScore);

            // Score is given the concrete high-score object, so _highScore must really be a
            // HighScore for this cast to succeed.
            _score = new Score(this, (HighScore)_highScore);
            Add(_score);

            _lives = new Lives(this);
            Add(_lives);

            _gameOverAnimation = new GameOverAnimation(this);
            Add(_gameOverAnimation);
        }

        #endregion

        #region Clearing

        public override void ClearBorder()
        {
            if (IsGameMode(GameMode.Splash | GameMode.Load | GameMode.Attract))
            {
                // Want (only) suiting screens to be black
                this.BorderColor = Color.Black;
            }
            else
            {
                // Special debug visualisation
                this.BorderColor = this.FrameManager.IsSlowDown ?
                    Color.HotPink : _caverns[_level].BorderColor;
            }
            // The colour is chosen first so the base clear paints with it; outside the splash,
            // load and attract screens it tracks the current cavern.
            base.ClearBorder();
        }

        public override void ClearBackground()
        {
            // The cavern clears to its own background colour wherever it is shown.
            if (IsGameMode(GameMode.CavernLoop))
            {
                _caverns[_level].ClearBackground();
            }
            else
            {
                base.ClearBackground();
            }
        }

        #endregion

        #region Caverns

        private void ConstructCaverns(string filename)
        {
            _caverns = new Caverns(this, filename);
            // Going through the setter rather than _level attaches the first cavern and creates
            // the overlay.
            Level = 0;
        }

        #endregion

        #region IManicMinerGameManager

        public void DepleteAir(int units)
        {
            // When the depletion leaves no air, the life ends through the same path as any other
            // death.
            if (_air.Deplete(units) == 0)
            {
                LifeOver();
            }
        }

        public Difficulty Difficulty
        {
            get
            {
                return _difficulty;
            }
            set
            {
                _difficulty = value;
            }
        }

        public void ExtraLife()
        {
            _lives.Extra();
        }

        public void GameOver()
        {
            this.Mode = GameMode.GameOver;
        }

        string GetCaption()
        {
            // Splash, Load and any mode not listed keep this empty caption.
            string caption = string.Empty;

            switch (_mode)
            {
                case GameMode.Attract:
                    // Always raw
                    caption = AttractCaption;
                    break;
                case GameMode.Preview:
                case GameMode.Play:
                case GameMode.LifeOver:
                case GameMode.LevelComplete:
                case GameMode.GameOver:
                    caption = _caverns[_level].Caption;
                    break;
                case GameMode.Pause:
                    caption = PauseCaption;
                    break;
            }

            AssertHelper.AssertNotNull(_caption, "_caption");
            return caption;
        }

        private void GetAudioContent()
        {
            _attractMusic = ContentRepository.GetContent<IMusic>(@"Music/TheBlueDanube");
            _gameMusic = ContentRepository.GetContent<IMusic>(@"Music/InTheHallOfTheMountainKing");
            _casualModeEffect = ContentRepository.GetContent<IAudioEffect>(@"AudioEffects/Bell");
        }

        public void IncrementScore(int value)
        {
            _score.Increment(value);
        }

        public override void Initialize()
        {
            base.Initialize();
            this.Mode = GameMode.Splash;
        }

        private bool IsGameMode(GameMode modes)
        {
            // Any shared bit counts, so a combined argument asks whether the mode is in any of the
            // listed groups.
            return ((_mode & modes) != 0);
        }

        public int Level
        {
            get
            {
                return _level;
            }
            set
            {
                IFrameManager frameManager = this.FrameManager;

                // Set the new level
                _level = value;
                // Wraps at both ends: with 20 caverns, setting -1 gives 19 and setting 20 gives 0,
                // so level stepping cycles.
                if (_level < 0)
                {
                    _level = _caverns.Count - 1;
                }
                else if (_level >= _caverns.Count)
                {
                    _level = 0;
                }

                if (_cavernOverlay == null)
                {
                    // First time
                    Add(_caverns[_level]);
                    _cavernOverlay = new CavernOverlay(this);
                    Add(_cavernOverlay);
                }
                else
                {
                    // With current design - cavern bellow cavern overlay
                    int index = IndexOf(_cavernOverlay) - 1;
                    // Overwriting the slot keeps draw order, with the cavern beneath the overlay,
                    // and takes the previous cavern out of the list.
                    this[index] = _caverns[_level];
                }

                // Willy comes from the cavern now in place, so later visibility changes and camera
                // focus follow the new level.
                _willy = _caverns[_level].Willy;
                
                // Reset the new cavern and air
                _caverns[_level].Reset();
                _air.Reset();

                // Recomputed so the cavern and Willy just attached get the current mode's
                // visibility; the replaced ones are no longer children.
                UpdateComponentStates(frameManager);
            }
        }

        public void LevelComplete()
        {
            this.Mode = GameMode.LevelComplete;
        }

        public void LifeOver()
        {
            // A life ends once: further hits in the same frame find play already over.
            if (_mode != GameMode.Play)
            {
                return;
            }
            // Lose evidently returns the lives left, so reaching 0 ends the game instead of
            // restarting the cavern.
            if (_lives.Lose() == 0)
            {
                GameOver();
            }
            else
            {
                this.Mode = GameMode.LifeOver;
            }
        }

        public GameMode Mode
        {
            get
            {
                return _mode;
            }
            protected set
            {
                // The previous mode is passed in before SetMode overwrites _mode at its end, so
                // each branch can compare old and new.
                SetMode(this._mode, value);
            }
        }

        private void NextLevel()
        {
            Level++;
            Mode = GameMode.Play;
        }

        private void SetMode(GameMode oldMode, GameMode newMode)
        {
            IFrameManager frameManager = this.FrameManager;
            
            if (newMode == GameMode.Pause)
            {
                // Mute nicely even hen game is already paused
                frameManager.Pause();
                // The frame manager and game music are paused together and resumed together below;
                // leaving Pause for any mode resumes both.
                _gameMusic.Pause();
            }
            else if (oldMode == GameMode.Pause)
            {
                frameManager.Resume();
                _gameMusic.Resume();
            }

            switch (newMode)
            {
                case GameMode.Attract:
                    _attractMusic.Play();
                    // Clearing the hold timer stops a Start press held earlier from counting
                    // toward casual mode.
                    _startPressedTime = 0;
                    break;
                case GameMode.GameOver:
                    _gameMusic.Stop();
                    _gameOverAnimation.Reset();
                    break;
                case GameMode.Load:
                    break;
                case GameMode.LifeOver:
                    break;
                case GameMode.LevelComplete:
                    break;
                case GameMode.Pause:
                    break;
                case GameMode.Preview:
                case GameMode.Play:
                    switch (oldMode)
                    {
                        case GameMode.Attract:
                            // Preview also starts from the first cavern but leaves game music
                            // silent and the score untouched.
                            if (newMode == GameMode.Play)
                            {
                                _gameMusic.Play();
                                _score.Zeroise();
                            }
                            // Is this the first level
                            Level = 0;
                            Reset();
                            break;
                        case GameMode.LifeOver:
                        case GameMode.LevelComplete:
                            // Initialise it again
                            _caverns[_level].Reset();
                            break;
                        case GameMode.Load:
                        case GameMode.Pause:
                            // We can bob along happily - unpause state has been set - nothing more to do
                            break;
                        default:
                            // Play or Preview entered from Splash, Preview, Play or GameOver
                            // reaches this assertion.
                            AssertHelper.UnreachableCode();
                            break;
                    }
                    break;
                case GameMode.Splash:
                    Reset();
                    break;
                default:
                    AssertHelper.UnreachableCode();
                    break;
            }

            // _mode is stored only after the steps above, so a Level change inside the switch
            // computes component states for the old mode; the call below then applies the new one.
            _mode = newMode;
            UpdateComponentStates(frameManager);
            // Restarts the interval for modes that wait a fixed time before moving on.
            _lastUpdateTime = frameManager.RunTime;
        }

        private static bool SetVisibleAndEnabled(
            IDrawableGameComponent2 component,
            bool state)
        {
            component.Enabled = state;
            component.Visible = state;
            // Returning the state lets a caller set a component and branch on it in one
            // expression.
            return state;
        }

        private static bool SetVisibleOnly(
            IDrawableGameComponent2 component,
            bool state)
        {
            // Have animation parts only
            component.Enabled = false;
            // Because Enabled is false the component stops updating but keeps drawing its current
            // frame.
            component.Visible = state;
            return state;
        }

        public override void Update(GameTime gameTime)
        {
            IFrameManager frameManager = this.FrameManager;

            base.Update(gameTime);

            switch (Mode)
            {
                case GameMode.Splash:
                    UpdateSplash(frameManager);
                    break;
                case GameMode.Load:
                    UpdateLoad(frameManager);
                    break;
                case GameMode.Attract:
                    UpdateAttract(frameManager);
                    break;
                case GameMode.Preview:
                    UpdatePreview(frameManager);
                    break;
                case GameMode.Play:
                    UpdatePlay(frameManager);
                    break;
                case GameMode.Pause:
                    UpdatePause(frameManager);
                    break;
                case GameMode.LevelComplete:
                    UpdateLevelComplete(frameManager);
                    break;
                case GameMode.LifeOver:
                    UpdateLifeOver(frameManager);
                    break;
                case GameMode.GameOver:
                    UpdateGameOver(frameManager);
                    break;
                default:
                    AssertHelper.UnreachableCode();
                    break;
            }

            // Runs after the mode handler, so focus and camera input apply to whatever mode was
            // just chosen.
            UpdateAnyMode(frameManager);
        }

        private void UpdateAnyMode(IFrameManager frameManager)
        {
            // The camera follows Willy only in play-loop modes while zoomed beyond the default;
            // otherwise it centres on the blocks.
            if (this.IsGameMode(GameMode.PlayLoop) &&
                _screenManager.CurrentZoom > _screenManager.DefaultZoom)
            {
                // Invercements from the centre of the screen by default, to 
                // track objects in gameplay use the focus feature, initial
                // case rests on the Willy object
                _screenManager.Focus = _willy.Focus;
            }
            else
            {
                _screenManager.Focus = _screenManager.BlocksCenter;
            }

            if (this.IsGameMode(GameMode.Manipulation))
            {
                // Skip direction changes during manipulation - UI effect
                return;
            }
            
            // One camera action per update at most: left, then right, then up, then down take
            // priority in that order.
            if (frameManager.WasButtonPressed(Buttons.DPadLeft) || frameManager.WasKeyPressed(Keys.Left))
            {
                _screenManager.RotateLeft();
            }
            else if (frameManager.WasButtonPressed(Buttons.DPadRight) || frameManager.WasKeyPressed(Keys.Right))
            {
                _screenManager.RotateRight();
            }
            else if (frameManager.WasButtonPressed(Buttons.DPadUp) || frameManager.WasKeyPressed(Keys.Up))
            {
                _screenManager.ZoomIn();
            }
            else if (frameManager.WasButtonPressed(Buttons.DPadDown) || frameManager.WasKeyPressed(Keys.Down))
            {
                _screenManager.ZoomOut();
            }
        }

        private void UpdateAttract(IFrameManager frameManager)
        {
            // A Start press reported by WasStartPressed begins a normal game in file order.
            // Otherwise a continuous hold is timed and, once long enough, begins casual mode with
            // shuffled caverns.
            if (frameManager.WasStartPressed())
            {
                // Never to be randomised
                _caverns.Sort();
                
                _difficulty = Difficulty.Legendary;
                Mode = GameMode.Play;
            }
            else if (frameManager.IsStartPressed())
            {
                // If Start is first seen held at run time 5000, with an interval of 1000 casual
                // mode starts on the first frame at or after 6000.
                if (_startPressedTime == 0)
                {
                    // This is really a timer, not a flag
                    _startPressedTime = frameManager.RunTime;
                }
                else if (frameManager.HasRunTimeElapsed(
                    _startPressedTime,
                    CasualModeStartPressedInterval))
                {
                    _casualModeEffect.Play();
                    // Shuffled before Mode is set, so the Level = 0 in SetMode picks the first
                    // cavern of the shuffled order.
                    _caverns.Randomize();

                    // Relax the difficulty
                    _difficulty = Difficulty.Casual;
                    
                    Mode = GameMode.Play;
                }
            }
            else if (frameManager.WasBackPressed())
            {
                Game.Exit();
            }
            else if (frameManager.HasRunTimeElapsed(_lastUpdateTime, AttractInterval))
            {
                // An idle attract screen moves to the preview once AttractInterval has passed
                // since Attract was entered.
                Mode = GameMode.Preview;
            }
        }

        private void UpdateComponentStates(IFrameManager frameManager)
        {
            // The caption, both scores and the frozen air display all depend on this one flag.
            bool displayScore = this.IsGameMode(GameMode.PlayScreen);
            
            SetVisibleAndEnabled(_splashAnimation, IsGameMode(GameMode.Splash));
            SetVisibleAndEnabled(_loadBackground, IsGameMode(GameMode.Load));
            SetVisibleAndEnabled(_attractBackground, IsGameMode(GameMode.Attract));
            
            // The cavern is shown and updated only in CavernLoop modes, and the LevelComplete
            // branch below may override this.
            SetVisibleAndEnabled(_caverns[_level], IsGameMode(GameMode.CavernLoop));
            if (IsGameMode(GameMode.LevelComplete))
            {
                // Special allowance for collapsing _floor animation
                SetVisibleOnly(_caverns[_level], true);

                // Hide but redraw during transition - makes for nicer animation
                SetVisibleOnly(_willy, true);
            }
            else
            {
                // Willy is shown and updated only in CavernLoopX modes.
                SetVisibleAndEnabled(_willy, IsGameMode(GameMode.CavernLoopX));
            }
            // In CavernLoopOver modes the overlay is light grey at alpha 128 - 36 = 92 of 255. If
            // neither group matches, the second call in the else branch has already hidden and
            // disabled the overlay.
            if (SetVisibleAndEnabled(_cavernOverlay, IsGameMode(GameMode.CavernLoopOver)))
            {
                // Draw translucent over the animated background
                Color color = Color.LightGray;
                _cavernOverlay.Color = new Color(color.R, color.G, color.B, (byte)(128 - 36));
            }
            else if (SetVisibleAndEnabled(_cavernOverlay, IsGameMode(GameMode.LifeOver)))
            {
                // Keep it flasing in white whilst fading over the animated background
                _cavernOverlay.Color = Color.White;
            }

            // The text is refreshed only while the caption is shown, and only when this method
            // runs, that is on a mode or level change.
            if (SetVisibleAndEnabled(_caption, displayScore))
            {
                _caption.Text = GetCaption();
            }
            SetVisibleAndEnabled(_highScore, displayScore);
            SetVisibleAndEnabled(_score, displayScore);
            // When air isn't live, it is shown frozen on play screens and refilled, except in
            // Pause so the current air survives and in LevelComplete, which drains it into the
            // score.
            if (!SetVisibleAndEnabled(_air, IsGameMode(GameMode.Preview | GameMode.Play)))
            {
                SetVisibleOnly(_air, displayScore);
                if (!IsGameMode(GameMode.Pause | GameMode.LevelComplete))
                {
                    _air.Reset();
                }
            }
            // Lives are shown and updated only in LivesVisable modes.
            SetVisibleAndEnabled(_lives, IsGameMode(GameMode.LivesVisable));
  
            // The game-over animation runs only in GameOver; UpdateGameOver waits for it to
            // complete.
            SetVisibleAndEnabled(_gameOverAnimation, IsGameMode(GameMode.GameOver));
        }

        private void UpdateGameOver(IFrameManager frameManager)
        {
            if (_gameOverAnimation.Completed)
            {
                Mode = GameMode.Attract;
            }
        }

        private void UpdateLevelComplete(IFrameManager frameManager)
        {
            // Each LevelComplete frame adds 9 points and drains 50 air units, so the score gained
            // scales with the air left. When the air runs out, NextLevel moves to the next cavern
            // and back to Play.
            _score.Increment(9);
            if (_air.Deplete(50) == 0)
            {
                NextLevel();
            }
        }

        private void UpdateLifeOver(IFrameManager frameManager)
        {
            // A short wait after losing a life; the change to Play then resets the same cavern in
            // SetMode.
            if (frameManager.HasRunTimeElapsed(_lastUpdateTime, LifeOverInterval))
            {
                Mode = GameMode.Play;
            }
        }

        private void UpdateLoad(IFrameManager frameManager)
        {
            // Resume skips the rest of the loading screen.
            if (frameManager.WasResumePressed() || _loadBackground.Completed)
            {
                Mode = GameMode.Attract;
            }
            else if (frameManager.WasBackPressed())
            {
                Game.Exit();
            }
        }

        private void UpdatePause(IFrameManager frameManager)
        {
            if (frameManager.WasResumePressed())
            {
                Mode = GameMode.Play;
            }
            else if (frameManager.WasBackPressed())
            {
                // Back while paused abandons the game and returns to the attract screen.
                Mode = GameMode.Attract;
            }
        }

        private void UpdatePlay(IFrameManager frameManager)
        {
            if (frameManager.WasKeyPressed(Keys.PageUp) ||
                frameManager.WasButtonPressed(Buttons.RightTrigger))
            {
                // Level steps wrap around and reset the cavern and air without changing mode. The
                // change goes through the GameManager service rather than this instance's
                // property.
                GameManager.Level++;
            }
            else if (frameManager.WasKeyPressed(Keys.PageDown) ||
                frameManager.WasButtonPressed(Buttons.LeftTrigger))
            {
                GameManager.Level--;
            }
            else if(frameManager.WasPausePressed())
            {
                Mode = GameMode.Pause;
            }
        }

        private void UpdatePreview(IFrameManager frameManager)
        {
            if (frameManager.WasResumePressed() || frameManager.WasBackPressed())
            {
                Mode = GameMode.Attract;
            }
            else if (frameManager.HasRunTimeElapsed(_lastUpdateTime, PreviewInterval))
            {
                // The preview ends after the last cavern in the current order. Other steps restart
                // the timer here by hand, because changing Level does not go through SetMode.
                if (Level == _caverns.Count - 1)
                {
                    Mode = GameMode.Attract;
                }
                else
                {
                    Level++;
                    _lastUpdateTime = frameManager.RunTime;
                }
            }
        }

        private void UpdateSplash(IFrameManager frameManager)
        {
            if (frameManager.WasResumePressed() || _splashAnimation.Completed)
            {
                Mode = GameMode.Load;
            }
            else if (frameManager.WasBackPressed())
            {
                Game.Exit();
            }
        }
        #endregion
    }
}
