/*
 * Centres a two-frame image and flips between its frames on every 10th key frame. It counts flips
 * up to 20, after which Completed is true but the flipping carries on.
 */
using System;
using MisaRia.Games.Library;
using Microsoft.Xna.Framework;
namespace MisaRia.Games.ManicMiner {
  internal class LoadBackground : ScreenComponentBase, ILoadBackground {
    #region Constants
    private const Int32 KeyFrame = 10;
    private const Int32 Cycles = 20;
    #endregion

    #region Fields
    private ISpriteSheet _backgroundSheet;
    private Vector2 _position;
    private Int32 _frameIndex;
    private Int32 _cycle;
    #endregion

    #region Constructor
    public LoadBackground(IScreen screen)
      : base(screen) {

      IScreenManager screenManager = Screen.Manager;

      _backgroundSheet = ContentRepository.GetContent<ISpriteSheet>("Textures/LoadBackground");
      // Centres the frame by subtracting half its size from the centre of the block area.
      _position = new Vector2(screenManager.BlocksCenterX - _backgroundSheet.FrameWidth / 2, screenManager.BlocksCenterY - _backgroundSheet.FrameHeight / 2);
    }
    #endregion

    #region Properties
    public Boolean Completed {
      get {
        return _cycle == Cycles;
      }
    }
    #endregion

    #region Methods
    public override void Draw(GameTime gameTime) {
      _backgroundSheet.Draw(Screen.SpriteBatch, _frameIndex, _position);
    }

    public override void Reset() {
      // Only the cycle count is cleared; the frame index keeps the value it last showed.
      _cycle = 0;
    }

    public override void Update(GameTime gameTime) {
      if (IsKeyRunFrame(KeyFrame)) {
        _frameIndex = (_frameIndex == 0) ? 1 : 0;

        // The count stops at Cycles, so Completed stays true once it is reached.
        if (!Completed) {
          ++_cycle;
        }
      }
    }
    #endregion
  }
}
