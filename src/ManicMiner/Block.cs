/*
 * Defines the concrete cavern block types, each reporting through Attributes how Willy interacts
 * with it: whether it supports him, blocks him, moves him, kills him or lets him fall. Static
 * blocks only choose a frame, while conveyors, crumbling blocks and movable bricks change their
 * drawn frame or height as the game runs. Animated blocks advance only when IsKeyRunFrame allows,
 * so their speed follows the shared key-frame timing rather than every update. State that changes
 * during play is restored in Reset, and MovableBrickBlock and KeyBlock report back to the cavern
 * through OnBlockMoved and KeysRemaining.
 */
using MisaRia.Games.Library;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MisaRia.Games.ManicMiner
{ 
    // A solid brick block.
    internal class BrickBlock : CavernBlockBase
    {
        public BrickBlock(ICavern cavern, int col, int row)
            : base(cavern, col, row, CavernBlockFrameIndex.Brick)
        {}

        public override CavernBlockAttributes Attributes
        {
            // Both flags: Willy can stand on it and cannot pass through it.
            get { return CavernBlockAttributes.SupportsWilly | CavernBlockAttributes.BlocksWilly; }
        }
    }

    // Willy runs left or right along the top of this block,
    // which changes frame at a certain rate to simulate motion.
    internal class ConveyorBlock : CavernBlockBase
    {
        /// <summary>
        /// Movement flag chosen by direction and combined with SupportsWilly in Attributes.
        /// </summary>
        private CavernBlockAttributes _movesWilly;
        /// <summary>
        /// Frame step applied on each key frame: +1 for Left, -1 for Right.
        /// </summary>
        private int _dFrameIndex;
        private CavernBlockFrameIndex _minFrameIndex;
        private CavernBlockFrameIndex _maxFrameIndex;

        /// <summary>
        /// The starting frame passed to the base matches the _minFrameIndex set below for each
        /// direction.
        /// </summary>
        public ConveyorBlock(ICavern cavern, int col, int row, Direction direction)
            : base(cavern, col, row, (direction == Direction.Left) ? CavernBlockFrameIndex.Conveyor1 : CavernBlockFrameIndex.Conveyor4)
        {
            // Direction must contain Left or Right; the switch below sets the fields only for
            // exactly Left or exactly Right.
            AssertHelper.AssertAnyBitSet((int)direction, (int)(Direction.Left | Direction.Right));

            switch (direction)
            {
                case Direction.Left:
                    _dFrameIndex = 1;
                    _movesWilly = CavernBlockAttributes.MovesWillyLeft;
                    _minFrameIndex = CavernBlockFrameIndex.Conveyor1;
                    _maxFrameIndex = CavernBlockFrameIndex.Conveyor4;
                    break;

                case Direction.Right:
                    // Right runs the same cycle backwards, starting at Conveyor4 and stepping
                    // towards Conveyor1.
                    _dFrameIndex = -1;
                    _movesWilly = CavernBlockAttributes.MovesWillyRight;
                    _minFrameIndex = CavernBlockFrameIndex.Conveyor4;
                    _maxFrameIndex = CavernBlockFrameIndex.Conveyor1;
                    break;
            }
        }

        public override CavernBlockAttributes Attributes
        {
            get { return CavernBlockAttributes.SupportsWilly | _movesWilly; }
        }

        public override void Reset()
        {
            // Replaces the base Reset, which would disable the block, so the conveyor stays
            // enabled and keeps animating.
            Enabled = true;
        }

        public override void Update(GameTime gameTime)
        {
            if (IsKeyRunFrame(KeyFrame.Normal))
            {
                // The frame moves one step and, on landing on _maxFrameIndex, jumps straight back
                // to _minFrameIndex in the same update.
                FrameIndex += _dFrameIndex;
                if (FrameIndex == _maxFrameIndex)
                {
                    FrameIndex = _minFrameIndex;
                }
            }
        }
    }

    // A block that disappears after Willy has been on it a
    // certain amount of time.
    internal class CrumbleBlock : CavernBlockBase
    {
        /// <summary>
        /// Number of StandOn calls the block absorbs before it stops supporting Willy, and also the
        /// most rows its drawn frame can lose.
        /// </summary>
        private const int Capacity = 8;

        /// <summary>
        /// Set to Capacity by Reset and decremented by StandOn; zero means the block has crumbled
        /// away.
        /// </summary>
        private int _remainingCapacity;

        public CrumbleBlock(ICavern cavern, int col, int row)
            : base(cavern, col, row, CavernBlockFrameIndex.Crumble)
        {}

        public override CavernBlockAttributes Attributes
        {
            // Once capacity is spent the block lets Willy fall through.
            get { return CanStandOn() ? CavernBlockAttributes.SupportsWilly : CavernBlockAttributes.DoesNotSupportWilly; }
        }

        private bool CanStandOn()
        {
            return _remainingCapacity > 0;
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = Screen.SpriteBatch;
            ISpriteSheet ss = Cavern.SpriteSheet;

            // Nothing is drawn once capacity reaches zero.
            if (CanStandOn())
            {
                // Each used unit trims one row: with 3 units left, diff is 5, so the top rows of
                // the frame minus 5 are drawn 5 pixels lower and the bottom edge stays put while
                // the block sinks.
                int diff = Capacity - _remainingCapacity;
                Vector2 offset = new Vector2(0f, diff);
                Rectangle srcRect = ss.GetFrameRectangle(FrameIndexOffset + (int)FrameIndex);
                srcRect.Height -= diff;
                ss.Draw(sb, Position + offset, srcRect);
            }
        }

        public override void Reset()
        {
            // Does not call the base Reset, so Enabled is left as it was.
            _remainingCapacity = Capacity;
        }

        public override bool StandOn()
        {
            // Each call while capacity remains uses one unit and reports success; once spent it
            // returns false and changes nothing.
            bool result = CanStandOn();
            if (result)
            {
                _remainingCapacity--;
            }

            return result;
        }
    }

    // A solid block that can be moved out of the way,
    // leaving a gap.
    internal class MovableBrickBlock : CavernBlockBase
    {
        /// <summary>
        /// Static draws the full brick, Moving draws it shrinking, and Moved draws nothing.
        /// </summary>
        private enum InternalState
        {
            Static,
            Moving,
            Moved,
        }

        private IAudioEffect _audioEffect;
        private InternalState _state;
        private Direction _direction;
        /// <summary>
        /// Visible height in pixels during a move; starts at BlockSize and drops by one per very
        /// slow key frame.
        /// </summary>
        private int _blockHeight;

        public MovableBrickBlock(ICavern cavern, int col, int row, Direction direction)
            : base(cavern, col, row, CavernBlockFrameIndex.Brick)
        {
            // Direction must contain Up or Down; DrawMovingBlock treats anything other than
            // exactly Up as Down.
            AssertHelper.AssertAnyBitSet((int)direction, (int)(Direction.Up | Direction.Down));

            _audioEffect = ContentRepository.GetContent<IAudioEffect>("AudioEffects/MoveBrickBlock");
            _direction = direction;
        }

        public override CavernBlockAttributes Attributes
        {
            // The block still supports and blocks Willy while it is moving; only after reaching
            // Moved does it let him through.
            get { return _state == InternalState.Moved ? CavernBlockAttributes.DoesNotSupportWilly : CavernBlockAttributes.SupportsWilly | CavernBlockAttributes.BlocksWilly; }
        }

        /// <summary>
        /// Starts the move; Update shrinks the block and Draw shows it from here on.
        /// </summary>
        public void Move()
        {
            _audioEffect.Play();
            _state = InternalState.Moving;
        }

        public override void Draw(GameTime gameTime)
        {
            switch (_state)
            {
                case InternalState.Static:
                    base.Draw(gameTime);
                    break;
                case InternalState.Moving:
                    DrawMovingBlock(gameTime);
                    break;
                case InternalState.Moved:
                    break;
                default:
                    AssertHelper.UnreachableCode();
                    break;
            }
        }

        private void DrawMovingBlock(GameTime gameTime)
        {
            ISpriteSheet ss = Cavern.SpriteSheet;
            // The moving block is drawn from the Brick frame of the set.
            Rectangle srcRect = ss.GetFrameRectangle(FrameIndexOffset + (int)CavernBlockFrameIndex.Brick);
            Vector2 offset = Vector2.Zero;
            // Rows already moved away. With a block size of 8 and _blockHeight 5, diff is 3: Up
            // draws source rows 3 to 7 at the cell top so the brick slides upward, while Down
            // draws rows 0 to 4 three pixels lower so it slides downward.
            int diff = Screen.Manager.BlockSize - _blockHeight;

            if (_direction == Direction.Up)
            {
                srcRect.Y += diff;
            }
            else
            {
                offset += new Vector2(0f, diff);
            }

            srcRect.Height = _blockHeight;
            ss.Draw(Screen.SpriteBatch, Position + offset, srcRect);
        }

        public override void Reset()
        {
            Enabled = true;
            _state = InternalState.Static;
            // Restores the brick frame that Update replaces with Void when a move finishes.
            FrameIndex = CavernBlockFrameIndex.Brick;
            _blockHeight = Screen.Manager.BlockSize;
            // Stops a sound left over from a move that the reset interrupted.
            if (_audioEffect.IsPlaying)
            {
                _audioEffect.Stop();
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (_state == InternalState.Moving)
            {
                // The move sound is cut when the game is not in Play mode, but the shrinking
                // carries on.
                if (Screen.GameManager.Mode != GameMode.Play && _audioEffect.IsPlaying)
                {
                    _audioEffect.Stop();
                }

                if (IsKeyRunFrame(KeyFrame.VerySlow))
                {
                    // Shrinks one pixel per very slow key frame; at zero the block becomes Void,
                    // the sound stops and the cavern is told through OnBlockMoved.
                    if ((_blockHeight = _blockHeight - 1) == 0)
                    {
                        FrameIndex = CavernBlockFrameIndex.Void;
                        _audioEffect.Stop();
                        _state = InternalState.Moved;
                        Cavern.OnBlockMoved(this);
                    }
                }
            }
        }
    }

    // A key block that disappears when Willy collects it.
    internal class KeyBlock : CavernBlockBase, IKey
    {
        /// <summary>
        /// Points added to the score by Collect.
        /// </summary>
        public const int ScoreValue = 100;

        private bool _collected;
        private IAudioEffect _audioEffect;

        public KeyBlock(ICavern cavern, int col, int row)
            : base(cavern, col, row, CavernBlockFrameIndex.Key)
        {
            _audioEffect = ContentRepository.GetContent<IAudioEffect>("AudioEffects/CollectKey");
        }

        public void Collect()
        {
            // A key may be collected only once between resets.
            AssertHelper.Assert(!_collected);
            _audioEffect.Play();
            Screen.GameManager.IncrementScore(ScoreValue);
            // Keeps the cavern's count of remaining keys in step; Reset adds the key back.
            Cavern.KeysRemaining--;
            _collected = true;
        }

        public bool Collected
        {
            get { return _collected; }
        }

        public override void Draw(GameTime gameTime)
        {
 			// A collected key is no longer drawn.
 			if (!_collected)
            {
                base.Draw(gameTime);
            }
        }

        public override void Reset()
        {
            // Each reset adds one to the cavern's key count, mirroring the decrement in Collect;
            // the base Reset is not called, so Enabled is untouched.
            Cavern.KeysRemaining++;
            _collected = false;
        }
    }

    // A generic solid block.
    internal class SolidBlock : CavernBlockBase
    {
        public SolidBlock(ICavern cavern, int col, int row)
            : this(cavern, col, row, 0)
        {}

        /// <summary>
        /// frameIndexOffset picks a frame that many places after Solid, letting one class draw
        /// several solid looks.
        /// </summary>
        public SolidBlock(ICavern cavern, int col, int row, int frameIndexOffset)
            : base(cavern, col, row, CavernBlockFrameIndex.Solid + frameIndexOffset)
        {}

        public override CavernBlockAttributes Attributes
        {
            get { return CavernBlockAttributes.SupportsWilly; }
        }
    }

    // A solid lethal block.
    internal abstract class NastyBlockBase : CavernBlockBase
    {
        public NastyBlockBase(ICavern cavern, int col, int row, CavernBlockFrameIndex frameIndex)
            : base(cavern, col, row, frameIndex)
        {}

        public override CavernBlockAttributes Attributes
        {
            // Nasty blocks can be stood on but kill Willy, so the cavern sees both flags.
            get { return CavernBlockAttributes.SupportsWilly | CavernBlockAttributes.KillsWilly; }
        }
    }

    internal class CeilingNastyBlock : NastyBlockBase
    {
        public CeilingNastyBlock(ICavern cavern, int col, int row)
            : base(cavern, col, row, CavernBlockFrameIndex.CeilingNasty)
        {}
    }

    internal class CeilingNastyTendrilBlock : NastyBlockBase
    {
        public CeilingNastyTendrilBlock(ICavern cavern, int col, int row)
            : base(cavern, col, row, CavernBlockFrameIndex.CeilingNastyTendril)
        {}
    }

    internal class FloorNastyBlock : NastyBlockBase
    {
        public FloorNastyBlock(ICavern cavern, int col, int row)
            : base(cavern, col, row, CavernBlockFrameIndex.FloorNasty)
        {}
    }
}
