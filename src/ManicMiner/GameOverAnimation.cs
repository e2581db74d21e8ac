/*
 * Plays the game-over sequence in two phases. First, on fast key frames, a boot drops down column
 * 15 in steps of 4 pixels, with leg segments drawn above it. When the boot reaches Willy, both
 * move down together until the boot reaches Willy's starting height. Then "Game Over" is drawn in
 * a randomly chosen colour on every frame until a fixed run-time interval has passed. Completed is
 * true only after both phases, and Reset restores the positions and flags before each replay.
 */
using System;
using MisaRia.Games.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace MisaRia.Games.ManicMiner {
  internal class GameOverAnimation : ScreenComponentBase, IGameOverAnimation {
    #region Constants
    /// <summary>
    /// The interval passed to HasRunTimeElapsed, counted from the run time recorded when the boot
    /// drop ends.
    /// </summary>
    private const Double GameOverTextInterval = 3000.0;
    private const Int32 ColumnFrameIndex = 0;
    private const Int32 BootFrameIndex = 1;
    private const Int32 LegFrameIndex = 2;
    private const Int32 WillyFrameIndex = 5;
    private const Int32 InitialBootRow = 0;
    private const Int32 BootDY = 4;
    private const Int32 WillyRow = 12;
    private const Int32 ColumnCol = 15;
    private const Int32 ColumnRow = 14;
    #endregion

    #region Fields
    private Color[] _textColors;
    private IFont _font;
    private ISpriteSheet _willySheet;
    private ISpriteSheet _gameOverSheet;
    private IAudioEffect _whistleEffect;
    private IAudioEffect _splatEffect;
    private Vector2 _initialBootPosition;
    private Vector2 _initialWillyPosition;
    private Vector2 _columnPosition;
    private Vector2 _bootPosition;
    private Vector2 _willyPosition;
    private Boolean _bootDropCompleted;
    private Boolean _gameOverTextCompleted;
    private Double _bootDropCompletedTime;
    #endregion

    #region Constructor
    public GameOverAnimation(IScreen screen)
      : base(screen) {

      IScreenManager screenManager = Screen.Manager;

      screenManager.Translate(ColumnCol, InitialBootRow, out _initialBootPosition);
      screenManager.Translate(ColumnCol, WillyRow, out _initialWillyPosition);
      screenManager.Translate(ColumnCol, ColumnRow, out _columnPosition);

      _font = ContentRepository.GetContent<IFont>("FixedFonts/SpectrumFont");
      _willySheet = ContentRepository.GetContent<ISpriteSheet>("Textures/Willy");
      _gameOverSheet = ContentRepository.GetContent<ISpriteSheet>("Textures/GameOver");
      _whistleEffect = ContentRepository.GetContent<IAudioEffect>("AudioEffects/Whistle");
      _splatEffect = ContentRepository.GetContent<IAudioEffect>("AudioEffects/Splat");

      _textColors = new Color[] { Color.Red, Color.Yellow, Color.Pink, Color.Purple, Color.Blue };
    }
    #endregion

    #region Public properties
    public Boolean Completed {
      get {
        return _bootDropCompleted && _gameOverTextCompleted;
      }
    }
    #endregion

    #region Public overridden methods
    public override void Draw(GameTime gameTime) {
      DrawBootDrop(gameTime);

      if (_bootDropCompleted && !_gameOverTextCompleted) {
        DrawGameOverText(gameTime);
      }
    }

    private void DrawBootDrop(GameTime gameTime) {
      SpriteBatch spriteBatch = Screen.SpriteBatch;

      _willySheet.Draw(spriteBatch, WillyFrameIndex, _willyPosition);
      _gameOverSheet.Draw(spriteBatch, ColumnFrameIndex, _columnPosition);

      // Leg segments are stacked every BootDY pixels from the top of the column down to the boot,
      // so the leg seems to grow as the boot falls.
      for (Int32 y = (Int32)_initialBootPosition.Y; y < _bootPosition.Y; y += BootDY) {
        _gameOverSheet.Draw(spriteBatch, LegFrameIndex, new Vector2(_initialBootPosition.X, y));
      }
      _gameOverSheet.Draw(spriteBatch, BootFrameIndex, _bootPosition);
    }

    private void DrawGameOverText(GameTime gameTime) {
      //
      // Draws "Game   Over".
      //
      Color color = _textColors[RandomHelper.Next(0, _textColors.Length)];
      IScreenManager screenManager = Screen.Manager;
      // Centred horizontally in the same way as Caption, and placed a quarter of the way down; the
      // string that is measured must match the string that is drawn, or the text will be off
      // centre.
      Vector2 position = new Vector2((screenManager.BlockMaxX - screenManager.BlockMinX) / 2 - _font.MeasureString("Game       Over").X / 2, screenManager.BlockMaxY / 4);

      _font.Draw(Screen.SpriteBatch, "Game       Over", position, color);
    }

    public override void Reset() {
      base.Reset();

      _bootPosition = _initialBootPosition;
      _willyPosition = _initialWillyPosition;
      _bootDropCompleted = false;
      _gameOverTextCompleted = false;
      _bootDropCompletedTime = 0.0;
    }

    public override void Update(GameTime gameTime) {
      // The whistle starts only on the first run frame and keeps playing until the boot makes
      // contact.
      if (IsFirstRunFrame) {
        _whistleEffect.Play();
      }
      if (!_bootDropCompleted) {
        if (IsKeyRunFrame(KeyFrame.Fast)) {
          // Contact means the bottom of the boot frame has reached Willy's top.
          if (_bootPosition.Y + _gameOverSheet.FrameHeight >= _willyPosition.Y) {
            //
            // Stop the whistle and play the splat effect just as the
            // boot reaches Willy.
            //
            if (_willyPosition.Y == _initialWillyPosition.Y) {
              // Willy moves down on the same step, so this test is true only on first contact and
              // the sounds switch once.
              _whistleEffect.Stop();
              _splatEffect.Play();
            }
            // Pushing Willy down by the same step as the boot keeps the two touching as they fall
            // together.
            _willyPosition.Y += BootDY;
          }
          _bootPosition.Y += BootDY;
          // The assignment inside the condition both sets the flag and decides whether to record
          // the time; the drop ends when the boot's top equals Willy's starting Y.
          if ((_bootDropCompleted = (_bootPosition.Y == _initialWillyPosition.Y))) {
            _bootDropCompletedTime = FrameManager.RunTime;
          }
        }
      }
      else if (!_gameOverTextCompleted) {
        // Becomes true once the interval has passed since the drop ended, and Draw stops drawing
        // the text from then on.
        _gameOverTextCompleted = FrameManager.HasRunTimeElapsed(_bootDropCompletedTime, GameOverTextInterval);
      }
    }
    #endregion
  }
}
