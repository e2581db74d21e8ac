/*
 * Moves one guardian back and forth between two block bounds and steps its animation frame as it
 * goes. Follow is the per-update entry. It acts only when the guardian reports a key run frame for
 * the current speed, then picks horizontal four-frame, horizontal eight-frame or vertical
 * movement. Horizontal paths move a whole column once per full frame cycle, while vertical paths
 * shift Y by a speed-dependent number of pixels. The constructor and Reset derive frames and
 * timing from stored initial values, so setter changes last only until the next Reset.
 */
using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// Implements a guardian path, which controls the guardian's motion.
    /// Because the Guardians move constantly in one direction at a time,
    /// following the path coalesces into a simple calling of FollowX, at each Update().
    /// Different 'speeds' make the guardians move more or less frequently.
    /// </summary>
    class GuardianPath : IGuardianPath, IResettable
    {
        private const int FourFrames = 4;
        private const int EightFrames = 8;
        private const int VerySlowDY = 1;
        private const int NormalDY = 2;
        private const int VeryFastDY = 4;

        IGuardian _guardian;

        /// <summary>
        /// Initial values are kept for Reset; the others are the live values that the setters
        /// change.
        /// </summary>
        int _initialMinFrameIndex;
        int _initialFrameCount;
        int _minFrameIndex;
        int _frameCount;
        /// <summary>
        /// Last frame of the right-facing half in eight-frame paths; it is not updated for
        /// four-frame paths.
        /// </summary>
        int _midFrameIndex;
        int _maxFrameIndex;

        BlockVector2 _initialBlockPosition;
        int _initialMinBlock;
        int _initialMaxBlock;
        int _minBlock;
        int _maxBlock;

        Orientation _orientation;
        Direction _initialDirection;
        bool _loop;

        Speed _initialSpeed;
        Speed _speed;
        /// <summary>
        /// Passed to the guardian's IsKeyRunFrame to decide whether this update moves; _dy is the
        /// vertical step in pixels.
        /// </summary>
        int _keyFrameNumber;
        int _dy;

        /// <summary>
        /// PRE:  orientation==Orientation.Horizontal ==> frameCount==4 or frameCount==8
        /// PRE:  orientation==Orientation.Horizontal ==> initialDirection==Direction.Left or initialDirection==Direction.Right
        /// PRE:  orientation==Orientation.Vertical ==> initialDirection==Direction.Up or initialDirection==Direction.Down
        /// </summary>
        public GuardianPath(IGuardian guardian,
                            Orientation orientation, Direction initialDirection, Speed speed,
                            BlockVector2 initialBlockPosition, int minBlock, int maxBlock, int minFrameIndex, int frameCount)
        {
            // Horizontal paths must use four or eight frames and start left or right; vertical
            // ones must start up or down.
            if (orientation == Orientation.Horizontal)
                AssertHelper.Assert((frameCount == GuardianPath.FourFrames) || (frameCount == GuardianPath.EightFrames));

            if (orientation == Orientation.Horizontal)
                AssertHelper.AssertAnyBitSet((int)initialDirection, (int)(Direction.Left | Direction.Right));
            if (orientation == Orientation.Vertical)
                AssertHelper.AssertAnyBitSet((int)initialDirection, (int)(Direction.Up | Direction.Down));

            _guardian = guardian;

            _orientation = orientation;
            _initialDirection = initialDirection;
            _loop = true;

            _initialBlockPosition = initialBlockPosition;
            _initialMinBlock = _minBlock = minBlock;
            _initialMaxBlock = _maxBlock = maxBlock;

            _initialMinFrameIndex = minFrameIndex;
            _initialFrameCount = frameCount;

            _initialSpeed = _speed = speed;

            ComputeFrameIndexes(_initialMinFrameIndex, _initialFrameCount);
            ComputeKeyFrame(_initialSpeed);
        }

        private void ComputeFrameIndexes(int minFrameIndex, int frameCount)
        {
            _minFrameIndex = minFrameIndex;
            _frameCount = frameCount;
            // Example: min 8 and count 8 give max 15 and mid 11, so frames 8..11 face right and
            // 12..15 face left.
            _maxFrameIndex = _minFrameIndex + _frameCount - 1;
            if (_frameCount == GuardianPath.EightFrames)
                _midFrameIndex = _maxFrameIndex - _frameCount / 2;
        }

        /// <summary>
        /// Also stores the speed so the Speed getter matches. Slower speeds use a larger key frame
        /// number. VerySlow differs from Slow only by a 1-pixel vertical step instead of 2, and
        /// VeryFast differs from Fast by 4 pixels instead of 2.
        /// </summary>
        private void ComputeKeyFrame(Speed speed)
        {
            _speed = speed;
            switch (speed)
            {
            case Speed.VerySlow:
                _keyFrameNumber = 4;
                _dy = VerySlowDY;
                break;

            case Speed.Slow:
                _keyFrameNumber = 4;
                _dy = NormalDY;
                break;

            case Speed.Normal:
                _keyFrameNumber = 2;
                _dy = NormalDY;
                break;

            case Speed.Fast:
                _keyFrameNumber = 1;
                _dy = NormalDY;
                break;

            case Speed.VeryFast:
                _keyFrameNumber = 1;
                _dy = VeryFastDY;
                break;

            default:
                AssertHelper.UnreachableCode();
                break;
            }
        }

        public void Follow()
        {
            // Updates that are not key run frames leave both position and frame unchanged.
            if (_guardian.IsKeyRunFrame(_keyFrameNumber))
            {
                switch (_orientation)
                {
                case Orientation.Horizontal:
                    // The count is derived from the live min and max indexes, so a change through
                    // the FrameCount setter takes effect here.
                    switch (this.FrameCount)
                    {
                    case GuardianPath.FourFrames:
                        this.FollowHorizontalFourFrames();
                        break;
                    case GuardianPath.EightFrames:
                        this.FollowHorizontalEightFrames();
                        break;
                    default:
                        AssertHelper.UnreachableCode();
                        break;
                    }
                    break;
                case Orientation.Vertical:
                    FollowVertical();
                    break;
                }
            }
        }

        /// <summary>
        /// Moving right, the post-increment means the test sees the frame shown before this step.
        /// With frames 0..3, frames 0, 1, 2 and 3 play, then the frame wraps to 0 and the guardian
        /// moves one column right, so four steps cross one block. At or past _maxBlock it turns
        /// left instead, showing frame 3.
        /// </summary>
        private void FollowHorizontalFourFrames()
        {
            int frameIndex;

            if (_guardian.Direction == Direction.Right)
            {
                frameIndex = _guardian.FrameIndex++;
                if (frameIndex == _maxFrameIndex)
                {
                    _guardian.FrameIndex = _minFrameIndex;
                    if (_guardian.BlockPosition.Col >= _maxBlock)
                    {
                        _guardian.FrameIndex = _maxFrameIndex;
                        _guardian.Direction = Direction.Left;
                    }
                    else
                        _guardian.BlockPosition = new BlockVector2(_guardian.BlockPosition.Col + 1, _guardian.BlockPosition.Row);
                }
            }
            else if (_guardian.Direction == Direction.Left)
            {
                // Moving left mirrors this: frames count down to min, then the guardian either
                // turns right at _minBlock or jumps back to max and moves one column left.
                frameIndex = _guardian.FrameIndex--;
                if (frameIndex == _minFrameIndex)
                {
                    if (_guardian.BlockPosition.Col <= _minBlock)
                    {
                        _guardian.FrameIndex = _minFrameIndex;
                        _guardian.Direction = Direction.Right;
                    }
                    else
                    {
                        _guardian.FrameIndex = _maxFrameIndex;
                        _guardian.BlockPosition = new BlockVector2(_guardian.BlockPosition.Col - 1, _guardian.BlockPosition.Row);
                    }
                }
            }
        }

        /// <summary>
        /// The frames are split in two halves: moving right cycles min..mid, and moving left cycles
        /// from max down to mid+1. With frames 0..7, a right walker shows 0..3 and then moves a
        /// column. A left walker shows 7..4, and reaching 3 moves it a column and restarts it at 7.
        /// </summary>
        private void FollowHorizontalEightFrames()
        {
            if (_guardian.Direction == Direction.Right)
            {
                _guardian.FrameIndex++;
                if (_guardian.FrameIndex > _midFrameIndex)
                {
                    _guardian.FrameIndex = _minFrameIndex;
                    if (_guardian.BlockPosition.Col >= _maxBlock)
                    {
                        _guardian.FrameIndex = _maxFrameIndex;
                        _guardian.Direction = Direction.Left;
                    }
                    else
                        _guardian.BlockPosition = new BlockVector2(_guardian.BlockPosition.Col + 1, _guardian.BlockPosition.Row);
                }
            }
            else if (_guardian.Direction == Direction.Left)
            {
                _guardian.FrameIndex--;
                if (_guardian.FrameIndex == _midFrameIndex)
                {
                    if (_guardian.BlockPosition.Col <= _minBlock)
                    {
                        _guardian.FrameIndex = _minFrameIndex;
                        _guardian.Direction = Direction.Right;
                    }
                    else
                    {
                        _guardian.FrameIndex = _maxFrameIndex;
                        _guardian.BlockPosition = new BlockVector2(_guardian.BlockPosition.Col - 1, _guardian.BlockPosition.Row);
                    }
                }
            }
        }

        /// <summary>
        /// The animation loops min..max on each key frame unless there is only one frame. Movement
        /// is in pixels through Y. At an end the guardian reverses only if Loop is set; otherwise
        /// it stays put while still animating.
        /// </summary>
        private void FollowVertical()
        {
            if (_minFrameIndex != _maxFrameIndex)
            {
                if (_guardian.FrameIndex < _maxFrameIndex)
                    _guardian.FrameIndex++;
                else
                    _guardian.FrameIndex = _minFrameIndex;
            }

            if (_guardian.Direction == Direction.Down)
            {
                if (_guardian.BlockPosition.Row >= _maxBlock)
                {
                    if (_loop)
                        _guardian.Direction = Direction.Up;
                }
                else
                    _guardian.Y += _dy;
            }
            else if (_guardian.Direction == Direction.Up)
            {
                // Going up, it stops only when Y sits exactly on a block boundary, so it never
                // halts part way through a block. With block size 8 and step 2, a Y of 34 keeps
                // moving to 32 before the row test can stop it.
                if (((_guardian.Y % _guardian.Screen.Manager.BlockSize) == 0) && (_guardian.BlockPosition.Row <= _minBlock))
                {
                    if (_loop)
                        _guardian.Direction = Direction.Down;
                }
                else
                    _guardian.Y -= _dy;
            }
        }

        /// <summary>
        /// Derived from the live bounds. The setter keeps the current minimum and recomputes the
        /// maximum, and the midpoint for eight frames.
        /// </summary>
        public int FrameCount
        {
            get
            {
                return _maxFrameIndex - _minFrameIndex + 1;
            }
            set
            {
                ComputeFrameIndexes(_minFrameIndex, value);
            }
        }

        public bool Loop
        {
            get
            {
                return _loop;
            }
            set
            {
                _loop = value;
            }
        }

        public int MaxBlock
        {
            get
            {
                return _maxBlock;
            }
            set
            {
                _maxBlock = value;
            }
        }

        public int MaxFrameIndex
        {
            get
            {
                return _maxFrameIndex;
            }
        }

        public int MinBlock
        {
            get
            {
                return _minBlock;
            }
            set
            {
                _minBlock = value;
            }
        }

        public int MinFrameIndex
        {
            get
            {
                return _minFrameIndex;
            }
            set
            {
                // Keeps the current frame count, so the whole frame range shifts with the new
                // minimum.
                ComputeFrameIndexes(value, _frameCount);
            }
        }

        /// <summary>
        /// Restores position, direction, bounds, frames, looping and speed from the values captured
        /// by the constructor.
        /// </summary>
        public void Reset()
        {
            _guardian.BlockPosition = _initialBlockPosition;
            _guardian.Direction = _initialDirection;

            _minBlock = _initialMinBlock;
            _maxBlock = _initialMaxBlock;

            // Recomputed before the FrameIndex below is set, so that frame comes from the initial
            // indexes.
            ComputeFrameIndexes(_initialMinFrameIndex, _initialFrameCount);

            // Right or down paths start on the first frame, and left or up paths on the last,
            // matching where each horizontal direction begins its cycle.
            if ((_initialDirection == Direction.Right) || (_initialDirection == Direction.Down))
                _guardian.FrameIndex = _minFrameIndex;
            else
                _guardian.FrameIndex = _maxFrameIndex;

            _loop = true;

            ComputeKeyFrame(_initialSpeed);
        }

        public Speed Speed
        {
            get
            {
                return _speed;
            }
            set
            {
                // Goes through ComputeKeyFrame, which also updates the stored speed.
                ComputeKeyFrame(value);
            }
        }
    }
}
