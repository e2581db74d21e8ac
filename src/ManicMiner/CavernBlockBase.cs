/*
 * Holds what every cavern block shares: its grid cell, pixel position and edges, the frame it
 * draws and the offset of the cavern's frame set. Subclasses override Attributes, StandOn, Draw,
 * Reset and Update to change behaviour. By default a block has no attributes, always accepts
 * StandOn and is disabled by Reset.
 */
using MisaRia.Games.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MisaRia.Games.ManicMiner
{
    // Base class for blocks that appear in a cavern.
    internal abstract class CavernBlockBase : ScreenComponentBase, ICavernBlock
    {
        private ICavern _cavern;
        private CavernBlockFrameIndex _frameIndex;
        private int _col;
        private int _row;
        private int _frameIndexOffset;
        private Vector2 _position;
        private int _bottom;
        private int _right;

        public CavernBlockBase(ICavern cavern, int col, int row, CavernBlockFrameIndex frameIndex)
            : base(cavern.Screen)
        {
            IScreenManager m = cavern.Screen.Manager;

            _cavern = cavern;
            _col = col;
            _row = row;
            _frameIndex = frameIndex;
            // Selects the sheet row for the cavern's frame set, so with FrameSet 2 and 10 columns
            // the offset is 20 and Draw reads frame 20 plus FrameIndex.
            _frameIndexOffset = cavern.FrameSet * cavern.SpriteSheet.FrameCols;

            // Converts the grid cell to a pixel position; Right and Bottom are cached from it
            // because the position is set only here.
            m.Translate(col, row, out _position);

            _right = (int)_position.X + m.BlockSize;
            _bottom = (int)_position.Y + m.BlockSize;
        }

        public virtual CavernBlockAttributes Attributes
        {
            get { return CavernBlockAttributes.None; }
        }

        public int Bottom
        {
            get { return _bottom; }
        }

        public ICavern Cavern
        {
            get { return _cavern; }
        }

        public int Col
        {
            get { return _col; }
        }

        public override void Draw(GameTime gameTime)
        {
            _cavern.SpriteSheet.Draw(Screen.SpriteBatch, _frameIndexOffset + (int)FrameIndex, _position);
        }

        public CavernBlockFrameIndex FrameIndex
        {
            get { return _frameIndex; }
            protected set { _frameIndex = value; }
        }

        public int FrameIndexOffset
        {
            get { return _frameIndexOffset; }
        }

        public int Left
        {
            get { return (int)_position.X; }
        }

        public Vector2 Position
        {
            get { return _position; }
        }

        public override void Reset()
        {
            // Blocks stay disabled unless a subclass Reset turns them back on.
            Enabled = false;
        }

        public int Right
        {
            get { return _right; }
        }

        public int Row
        {
            get { return _row; }
        }

        /// <summary>
        /// The result tells the caller whether the block held Willy; CrumbleBlock overrides it to
        /// count down its capacity.
        /// </summary>
        public virtual bool StandOn()
        {
            return true;
        }

        public int Top
        {
            get { return (int)_position.Y; }
        }
    }
}
