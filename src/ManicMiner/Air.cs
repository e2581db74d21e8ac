/*
 * Tracks the miner's air supply as a count of units, drawn as a background strip with a bar whose
 * width is proportional to the units left. Update spends one unit on each qualifying key run frame
 * and tells the game manager the life is over once the count reaches zero. Deplete is also public,
 * so other code can drain the supply at its own rate. While the game is in level-complete mode,
 * each Deplete call also drives a tone whose pitch falls with the air left. Reset refills the
 * supply to its full amount.
 */
using System;
using MisaRia.Games.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace MisaRia.Games.ManicMiner {
  internal class Air : ScreenComponentBase, IAir {
    #region Constants
    private const Int32 OneUnit = 1;
    private const Int32 BackgroundCol = 0;
    private const Int32 AirCol = 4;
    private const Int32 Row = 17;
    private const Int32 SecondsAvailable = 120;
    /// <summary>
    /// 120 * 30 = 3600 units, which is both the starting supply and the count that draws the bar at
    /// full width.
    /// </summary>
    private const Int32 TimeAvailable = SecondsAvailable * 30;
    #endregion

    #region Fields
    private IManicMinerGameManager _gameManager;
    private IAudioEffect _audioEffect;
    private ISpriteSheet _backgroundSheet;
    private ISpriteSheet _barSheet;
    private Vector2 _backgroundPosition;
    private Vector2 _airPosition;
    private Int32 _timeRemaining;
    #endregion

    #region Constructor
    public Air(IScreen screen)
      : base(screen) {

      Screen.Manager.Translate(BackgroundCol, Row, out _backgroundPosition);
      Screen.Manager.Translate(AirCol, Row, out _airPosition);

      _gameManager = (IManicMinerGameManager)Screen.GameManager;

      _audioEffect = ContentRepository.GetContent<IAudioEffect>("AudioEffects/Tone");
      _backgroundSheet = ContentRepository.GetContent<ISpriteSheet>("Textures/AirBackground");
      _barSheet = ContentRepository.GetContent<ISpriteSheet>("Textures/AirBar");
    }
    #endregion

    #region Methods
    public Int32 Deplete(Int32 units) {
      // Clamping stops the count at zero instead of going negative, so callers can test for
      // exactly 0; for example, 2 units left minus 5 gives 0.
      _timeRemaining = MathHelper.Clamp(_timeRemaining - units, 0, Int32.MaxValue);

      UpdateAudioEffect();
      
      return _timeRemaining;
    }

    public override void Draw(GameTime gameTime) {
      SpriteBatch spriteBatch = Screen.SpriteBatch;
      // Float division scales the bar's source width by the fraction of air left, and the cast
      // truncates the result; for example, 1800 of 3600 units shows the left half of the bar
      // sheet.
      Rectangle airBarRectangle = new Rectangle(0, 0, (Int32)(_barSheet.Width * (_timeRemaining / ((Single)TimeAvailable))), _barSheet.Height);

      _backgroundSheet.Draw(spriteBatch, _backgroundPosition);

      _barSheet.Draw(spriteBatch, _airPosition, airBarRectangle);
    }

    public override void Reset() {
      base.Reset();

      _timeRemaining = TimeAvailable;
    }

    public override void Update(GameTime gameTime) {
      if (IsKeyRunFrame(OneUnit)) {
        // Deplete keeps returning 0 once the air is gone, so LifeOver is called on every
        // qualifying frame for as long as Update keeps running.
        if (Deplete(OneUnit) == 0) {
          _gameManager.LifeOver();
        }
      }
    }

    /// <summary>
    /// Acts only in level-complete mode. The first call starts the tone, each later call lowers its
    /// pitch, and the call that reaches zero sets the pitch to 0 and stops it.
    /// </summary>
    private void UpdateAudioEffect() {
      //
      // This occurs when the player successfully completes the cavern.
      //
      if (_gameManager.Mode == GameMode.LevelComplete) {
        //
        // Update the state of the ToneAudioEffect.
        //
        if (_audioEffect.IsPlaying) {
          if (_timeRemaining == 0) {
            _audioEffect.Pitch = 0;
            _audioEffect.Stop();
          }
          else {
            // The pitch is the fraction of air left; for example, 900 of 3600 units gives 0.25.
            _audioEffect.Pitch = (_timeRemaining / (Single)TimeAvailable);
          }
        }
        else {
          _audioEffect.Play();
        }
      }
    }
    #endregion
  }
}
