/*
 * Shows one line of text centred horizontally over a caption background at block row 16. Setting
 * Text recomputes the centring offset, so Draw only adds the cached offset to the fixed position
 * on each frame.
 */
using System;
using MisaRia.Games.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace MisaRia.Games.ManicMiner {
  internal class Caption : ScreenComponentBase, ICaption {
    #region Constants
    private const Int32 Col = 0;
    private const Int32 Row = 16;
    #endregion

    #region Fields
    private ISpriteSheet _backgroundSheet;
    private IFont _font;
    private String _text;
    private Vector2 _position;
    private Vector2 _textOffset;
    #endregion

    #region Constructor
    public Caption(IScreen screen)
      : this(screen, String.Empty) {
    }

    public Caption(IScreen screen, String text)
      : base(screen) {

      _backgroundSheet = ContentRepository.GetContent<ISpriteSheet>("Textures/CaptionBackground");
      _font = ContentRepository.GetContent<IFixedFont>("FixedFonts/SpectrumFont");
      // Assigns through the property rather than the field so the offset is computed here; _font
      // must already be loaded, or the measurement would fail.
      Text = text;

      Screen.Manager.Translate(Col, Row, out _position);
    }
    #endregion

    #region Methods
    private void ComputeTextOffset() {
      IScreenManager screenManager = Screen.Manager;
      // The offset is half the block span minus half the text width; for example, a span of 256
      // and text 80 wide give 128 - 40 = 88.
      _textOffset = new Vector2((screenManager.BlockMaxX - screenManager.BlockMinX) / 2 - _font.MeasureString(_text).X / 2, 0);
    }
    #endregion

    #region Properties
    public String Text {
      get {
        return _text;
      }
      set {
        _text = value;

        ComputeTextOffset();
      }
    }
    #endregion

    #region Protected overridden methods
    public override void Draw(GameTime gameTime) {
      SpriteBatch spriteBatch = Screen.SpriteBatch;

      _backgroundSheet.Draw(spriteBatch, _position);

      _font.Draw(spriteBatch, _text, _position + _textOffset, Color.Black);
    }
    #endregion
  }
}
