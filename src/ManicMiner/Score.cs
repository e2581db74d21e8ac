/*
 * Draws a caption followed by a zero-padded score in yellow. HighScore loads a default of 10000 on
 * its first Reset only, so later resets keep the best score. Score passes each increment to the
 * shared HighScore, raising it when it is passed. It also asks the game manager for an extra life
 * each time the score reaches the next 10000-point threshold. Zeroise sets the first threshold.
 */
using System;
using MisaRia.Games.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace MisaRia.Games.ManicMiner {
  internal abstract class ScoreBase : ScreenComponentBase, IScore {
    #region Constants
    /// <summary>
    /// D6 pads to at least six digits; for example, a caption of "Score" and a value of 1234 give
    /// "Score 001234".
    /// </summary>
    private const String Format = "{0} {1:D6}";
    #endregion

    #region Fields
    private Vector2 _position;
    private IFont _font;
    private String _caption;
    private Int32 _current;
    #endregion

    #region Constructor
    public ScoreBase(IScreen screen, Int32 col, Int32 row, String caption)
      : base(screen) {

      _caption = caption;

      Screen.Manager.Translate(col, row, out _position);

      _font = ContentRepository.GetContent<IFixedFont>("FixedFonts/SpectrumFont");
    }
    #endregion

    #region Properties
    public virtual Int32 Current {
      get {
        return _current;
      }
      set {
        _current = value;
      }
    }
    #endregion

    #region Methods
    public override void Draw(GameTime gameTime) {
      _font.Draw(Screen.SpriteBatch, String.Format(Format, _caption, _current), _position, Color.Yellow);
    }

    public virtual Int32 Increment(Int32 value) {
      return _current += value;
    }

    public virtual void Zeroise() {
      _current = 0;
    }
    #endregion
  }

  internal class HighScore : ScoreBase {
    #region Constants
    private const Int32 DefaultHighScore = 10000;
    private const Int32 Col = 0;
    private const Int32 Row = 19;
    #endregion

    #region Fields
    private Boolean _firstTime;
    #endregion

    #region Constructor
    public HighScore(IScreen screen)
      : base(screen, Col, Row, "High Score") {
      _firstTime = true;
    }
    public override void Reset() {
      // Only the first Reset loads the default, so the high score survives later resets.
      if (_firstTime) {
        Current = DefaultHighScore;
        _firstTime = false;
      }
    }
    #endregion
  }

  internal class Score : ScoreBase {
    #region Constants
    private const Int32 ExtraLifeEvery = 10000;
    private const Int32 Col = 20;
    private const Int32 Row = 19;
    #endregion

    #region Fields
    private HighScore _highScore;
    private Int32 _nextExtraLifeAt;
    #endregion

    #region Constructor
    public Score(IScreen screen, HighScore highScore)
      : base(screen, Col, Row, "Score") {

      _highScore = highScore;
    }
    #endregion

    #region Methods
    public override Int32 Increment(Int32 value) {
      Int32 result = base.Increment(value);

      //
      // A new high score.
      //
      if (result > _highScore.Current) {
        _highScore.Current = result;
      }

      //
      // An extra life every 10000 points.
      //
      if (result >= _nextExtraLifeAt) {
        // Only one life is granted per Increment call; for example, adding 25000 at 9990 grants
        // one life and moves the threshold to 20000.
        Screen.GameManager.ExtraLife();

        _nextExtraLifeAt += ExtraLifeEvery;
      }
      return result;
    }

    public override void Zeroise() {
      base.Zeroise();

      // Sets the first extra-life threshold at 10000 points.
      _nextExtraLifeAt = ExtraLifeEvery;
    }
    #endregion
  }
}
