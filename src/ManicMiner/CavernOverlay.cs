/*
 * Draws frame 0 of the cavern overlay sheet at the top-left block, tinted with whatever colour was
 * last set through the write-only Color property.
 */
using System;
using MisaRia.Games.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace MisaRia.Games.ManicMiner {
  internal class CavernOverlay : ScreenComponentBase, ICavernOverlay {
    #region Constants
    private const Int32 Col = 0;
    private const Int32 Row = 0;
    private const Int32 FrameIndex = 0;
    #endregion

    #region Fields
    private ISpriteSheet _overlaySheet;
    private Vector2 _position;
    private Color _color;
    #endregion

    #region Constructor
    public CavernOverlay(IScreen screen)
      : base(screen) {

      Screen.Manager.Translate(Col, Row, out _position);

      _overlaySheet = ContentRepository.GetContent<ISpriteSheet>("Textures/CavernOverlay");
    }
    #endregion

    #region Methods
    /// <summary>
    /// Write-only; a new colour takes effect on the next Draw.
    /// </summary>
    public Color Color {
      set {
        _color = value;
      }
    }
    #endregion

    #region Protected overridden methods
    public override void Draw(GameTime gameTime) {
      _overlaySheet.Draw(Screen.SpriteBatch, FrameIndex, _position, _color);
    }
    #endregion
  }
}
