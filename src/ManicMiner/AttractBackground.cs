/*
 * Draws the attract-mode background image, anchored at block column 0, row 0. The block position
 * is converted to screen coordinates once, in the constructor, because the background never moves.
 */
using System;
using MisaRia.Games.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace MisaRia.Games.ManicMiner {
  internal class AttractBackground : ScreenComponentBase, IAttractBackground {
    #region Constants
    private const Int32 BackgroundCol = 0;
    private const Int32 BackgroundRow = 0;
    private const String Narrative = ".  .  .  .  .  .  .  .  .  . MANIC MINER . . ~ STAR-SOFT ltd. 1983 . . By Sam Taylor . . . Left Thumbstick, D Pad, Right Thumbstick = Left & Right . . X, Y, A, B = Jump . . Start = Pause . . Back = Tune On/Off . . . Guide Miner Willy through 20 lethal caverns .  .  .  .  .  .  .  .";
    private const Int32 NarrativeRow = 18; // "Caverns Visited" row.
    private const Int32 NarrativeCol = 0;
    #endregion

    #region Fields
    private ISpriteSheet _backgroundSheet;
    private Vector2 _backgroundPosition;
    #endregion

    #region Constructor
    public AttractBackground(IScreen screen)
      : base(screen) {

      IScreenManager manager = Screen.Manager;

      // Translate turns block coordinates into a pixel position and writes it into the field, so
      // Draw does no conversion work.
      manager.Translate(BackgroundCol, BackgroundRow, out _backgroundPosition);

      _backgroundSheet = ContentRepository.GetContent<ISpriteSheet>("Textures/AttractBackground");
    }
    #endregion

    #region Methods
    public override void Draw(GameTime gameTime) {
      SpriteBatch spriteBatch = Screen.SpriteBatch;

      // The sheet is drawn without a frame index, unlike the animated sheets elsewhere.
      _backgroundSheet.Draw(spriteBatch, _backgroundPosition);
    }
    #endregion
  }
}
