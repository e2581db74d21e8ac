/*
 * Keeps the count of remaining lives and draws them as a row of Willy frames at block row 21. The
 * frames animate back and forth through the first quarter of the Willy sheet. Lose plays a sound
 * and decrements the count, Extra increments it, and both return the new count.
 */
using System;
using MisaRia.Games.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace MisaRia.Games.ManicMiner {
  internal class Lives : ScreenComponentBase, ILives {
    #region Constants
    private const Int32 DefaultLives = 3;
    private const Int32 MaxDisplayableLives = 9;
    private const Int32 Col = 0;
    private const Int32 Row = 21;
    #endregion

    #region Fields
    private Int32 _minFrameIndex = 0;
    private Int32 _maxFrameIndex;
    private ISpriteSheet _willySheet;
    private Vector2 _position;
    private Int32 _frameIndex;
    private Int32 _dFrameIndex;
    private Int32 _remaining;
    private Boolean _infinite;
    private IAudioEffect _audioEffect;
    #endregion

    #region Constructor
    public Lives(IScreen screen) :
      base(screen) {
      Screen.Manager.Translate(Col, Row, out _position);

      _willySheet = ContentRepository.GetContent<ISpriteSheet>("Textures/Willy");
      _audioEffect = ContentRepository.GetContent<IAudioEffect>("AudioEffects/LifeOver");

      // For example, a 16-frame sheet gives a maximum index of 3, so the animation runs 0 to 3 and
      // back.
      _maxFrameIndex = _willySheet.FrameCount / 4 - 1;
    }
    #endregion

    #region Methods
    public override void Draw(GameTime gameTime) {
      SpriteBatch spriteBatch = Screen.SpriteBatch;
      // Draws one icon fewer than the remaining count, capped at 9; for example, 3 remaining draws
      // 2 icons, and 1 or fewer draws none.
      Int32 n = Math.Min(_remaining - 1, MaxDisplayableLives);
      Int32 x = 0;

      for (Int32 index = 0; index < n; index++) {
        _willySheet.Draw(spriteBatch, _frameIndex, _position + new Vector2(x, 0));
        x += _willySheet.FrameWidth;
      }
    }

    public Int32 Extra() {
      return ++_remaining;
    }

    public Boolean Infinite {
      get {
        return _infinite;
      }
      set {
        _infinite = value;
      }
    }

    public Int32 Lose() {
      _audioEffect.Play();
      return --_remaining;
    }

    public override void Reset() {
      base.Reset();

      _frameIndex = 0;
      _dFrameIndex = 1;
      _remaining = DefaultLives;
      _infinite = false;
    }

    public override void Update(GameTime gameTime) {
      if (IsKeyRunFrame(KeyFrame.VerySlow)) {
        _frameIndex += _dFrameIndex;
        // Reversing at either end gives the sequence 0,1,2,3,2,1,0,1…, starting from index 0 with
        // a step of 1, as set by Reset.
        if (_frameIndex == _minFrameIndex || _frameIndex == _maxFrameIndex) {
          _dFrameIndex = -_dFrameIndex;
        }
      }
    }
    #endregion
  }
}
