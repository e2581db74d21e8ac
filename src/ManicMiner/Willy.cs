namespace MisaRia.Games.ManicMiner {
    using System;
    using MisaRia.Games.Library;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using System.Xml;

    /// <summary>
    /// Drives the player sprite through four states (walking, jumping, falling, moving) and handles
    /// its collisions with blocks and other sprites.
    /// </summary>
    class Willy : CavernSpriteBase, IWilly {
        /// <summary>
        /// The fall pattern.
        /// </summary>
        private static readonly int[] JumpPattern = {
	        -8, -8, -6, -6, -4, -4, -2, -2, 0, 0, 2, 2, 4, 4, 6, 6, 8, 8
        };

        /// <summary>
        /// How far Willy can fall before he dies.
        /// </summary>
        const int MaxFallHeight = 72;
        /// <summary>
        /// Frames 0 to 7 face right and 8 to 15 face left, so adding or subtracting 8 switches
        /// facing at the same pose.
        /// </summary>
        const int FrameCount = 16;
        /// <summary>
        /// Used to cycle the focus offset through four steps of the animation.
        /// </summary>
        const int SubFrameCount = 4;
        const int FrameCountOverTwo = 8;
        /// <summary>
        /// Number of block rows, after the first, that collision checks scan down over the sprite's
        /// height.
        /// </summary>
        const int BlocksSquare = 2;
        const int MinRightFrameIndex = 0;
        const int MidRightFrameIndex = 4;
        const int MaxRightFrameIndex = 7;
        const int MinLeftFrameIndex = 8;
        const int MidLeftFrameIndex = 11;
        const int MaxLeftFrameIndex = 15;
        /// <summary>
        /// Air removed by each guardian hit in Casual difficulty.
        /// </summary>
        const int GuardianDepletesAirBy = 16;


        /// <summary>
        /// An enum that defines internal states parameter for indexing program
        /// flow control.
        /// </summary>
        private enum InternalState {
            Walking,
            Jumping,
            Falling,
            /// <summary>
            /// Free movement in four directions without gravity or jumping; toggled with Enter from
            /// Walking.
            /// </summary>
            Moving
        }

        /// <summary>
        /// Holds a reference to the ManicMinderGameManager.
        /// </summary>
        private IManicMinerGameManager _gameManager;

        /// <summary>
        /// Holds a reference to the ScreenManager.
        /// </summary>
        private IScreenManager _screenManager;

        /// <summary>
        /// Willy's internal state machine state.
        /// </summary>
        private InternalState _state;

        /// <summary>
        /// Willy's facing direction.
        /// </summary>
        private Direction _facing;

        /// <summary>
        /// Willy's initial position.
        /// </summary>
        private BlockVector2 _initialBlockPosition;

        /// <summary>
        /// Willy's initial direction.
        /// </summary>
        private Direction _initiallyFacing;

        /// <summary>
        /// Jump AudioEffect
        /// </summary>
        private IAudioEffect _jumpAudioEffect;

        // Jump state variables
        private int _jumpIndex;
        /// <summary>
        /// Horizontal direction applied on every jump step; None for a vertical jump or a turn in
        /// place.
        /// </summary>
        private Direction _jumpDirection;
        /// <summary>
        /// Pixels dropped since last standing, compared with MaxFallHeight on landing.
        /// </summary>
        private int _fall;

        // Buzz effect
        private IAudioEffect _buzzEffect;

        /// <summary>
        /// Initializes a new instance of the Willy class.
        /// </summary>
        /// <param name="cavern">The containing cavern.</param>
        /// <param name="willyNode">The configuration node.</param>
        public Willy(ICavern cavern, XmlNode willyNode)
            : base(cavern, "Textures/Willy") {
            // Cast to the game-specific manager for difficulty, air and life handling.
            _gameManager = (IManicMinerGameManager) Screen.GameManager;

            _screenManager = Screen.Manager;

            _jumpAudioEffect = ContentRepository.GetContent<IAudioEffect>("AudioEffects/Jump");
            _buzzEffect = ContentRepository.GetContent<IAudioEffect>("AudioEffects/Buzz");

            _initialBlockPosition = ConfigHelper.GetBlockPositionFromNode(willyNode["Block"]);
            _initiallyFacing = ConfigHelper.GetDirectionFromNode(willyNode);
        }

        /// <summary>
        /// Determines whether Willy can stand at his current position.
        /// </summary>
        /// <returns>True of Willy can stand else false.</returns>
        private bool CanStand() {
            CavernBlockAttributes blockAttributes;
            return CanStand(out blockAttributes);
        }

        /// <summary>
        /// Determines whether Willy can stand at his current position.
        /// </summary>
        /// <param name="blockAttributes">The attributes of the blocks Willy is
        /// standing on.</param>
        /// <returns>True of Willy can stand else false.</returns>
        private bool CanStand(out CavernBlockAttributes blockAttributes) {
            // The Moving state has no gravity and must not query support.
            AssertHelper.Assert(_state != InternalState.Moving);

            // Support is only found on whole-block rows; between rows the attributes stay None, so
            // this returns false.
            blockAttributes = CavernBlockAttributes.None;

            // Willy is always rendered two blocks wide. So look to both blocks
            // below Willy for a supportive block. Also, this only needs to be
            // checked when Willy isn't mid-block.
            if (_screenManager.IsWholeBlock(Y)) {
                // Get the block size and cache screen position
                int blockSize = _screenManager.BlockSize;
                Vector2 position = Position;

                // Look for support from Willy's perspective (i.e., two blocks
                // wide) 
                for (int x = 0; x <= blockSize; x += blockSize) {
                    // Y offset is two times blockSize since we are looking
                    // from Willy's feet.
                    Vector2 screenPosition = position + new Vector2(x, blockSize*2);

                    // Get the cavern block at that position
                    ICavernBlock cavernBlock = Cavern[screenPosition];

                    // Positions outside the cavern return null and give no support.
                    if (cavernBlock != null) {
                        // Merge this attribute
                        blockAttributes |= cavernBlock.Attributes;

                        // Support any block that supports Willy
                        if (_state == InternalState.Walking &&
                            (blockAttributes & CavernBlockAttributes.SupportsWilly) != 0) {
                            // Let the cavern block know we are stepping on it.
                            cavernBlock.StandOn();
                        }
                    }
                }
            }

            // Return whether the block was supportive of Willy
            return (blockAttributes & CavernBlockAttributes.SupportsWilly) != 0;
        }

        /// <summary>
        /// Animates Willy as it falls through the air.
        /// </summary>
        private void Fall() {
            Fall(0);
        }

        /// <summary>
        /// Animates Willy as it falls through the air.
        /// </summary>
        private void Fall(int fall) {
            // Signal falling by smashing jump index
            JumpIndex = JumpPattern.Length;
            _fall = fall;
            _state = InternalState.Falling;
        }

        /// <summary>
        /// The screen coordinate about which zooming and rotation
        /// transformations revolve.
        /// </summary>
        public Vector2 Focus {
            get {
                // Center the focus on his body since we want him to have
                // scrolling priority.

                // Make sure to animate the priority effect by including his
                // current frame index.
                int frameIndexOffset = (FrameIndex%SubFrameCount)*4;

                float x = X + Center.X + frameIndexOffset;
                float y = Y + Center.Y;


                // Clamp the x value based on the zoom and rotation because we
                // don't want Willy to be able to scroll the screen out of view.
                float effectiveZoom = _screenManager.CurrentZoom;

                Rotation effectiveRotation = _screenManager.EffectiveRotation;

                // CurrentZoom is doubled: a zoom of 0.5 becomes 1 and a zoom of 1 becomes 2 in the
                // range checks below.
                effectiveZoom *= 2f;

                int deviceCenterX;

                // Check rotation since the screen is not square.
                switch (effectiveRotation) {
                    case Rotation.ZeroDegrees:
                    case Rotation.OneEightyDegrees:
                        deviceCenterX = _screenManager.CenterY;
                        break;

                    default:
                        deviceCenterX = _screenManager.CenterX;
                        break;
                }

                // With the rotation corrected, calculate the minimum
                // screen coordinate Willy can occupy before scrolling ...
                const int LowZoomClamp = 388;
                const int HighZoomClamp = 500;
                
                float minClamp = deviceCenterX;
                float maxClamp = 0f;

                // .. and the maximum.
                if (effectiveZoom >= 1f && effectiveZoom < 2f) {
                    maxClamp = LowZoomClamp;
                } else if (effectiveZoom >= 2f) {
                    maxClamp = HighZoomClamp;
                } else {
                    AssertHelper.UnreachableCode();
                }

                // Calculate the clamp in the current zoom and rotation.
                x = MathHelper.Clamp(x, minClamp/effectiveZoom, maxClamp);

                return new Vector2(x, y);
            }
        }

        /// <summary>
        /// Causes Willy to handle any collisions with specific brick attibutes.
        /// </summary>
        private void HandleBlockCollisions() {
            Vector2 position = Position;
            int blockSize = _screenManager.BlockSize;

            // Scans three rows (offsets 0, blockSize, 2 x blockSize) by two columns, covering the
            // sprite and the row just below it.
            for (int y = 0; y <= blockSize*BlocksSquare; y += blockSize) {
                for (int x = 0; x <= blockSize; x += blockSize) {
                    Vector2 screenPosition = position + new Vector2(x, y);

                    ICavernBlock cavernBlock = Cavern[screenPosition];

                    if (cavernBlock != null) {
                        // Collect keys
                        KeyBlock keyBlock = cavernBlock as KeyBlock;

                        if (keyBlock != null) {
                            // Each key is collected only once, even though this runs every update.
                            if (!keyBlock.Collected) {
                                keyBlock.Collect();
                            }
                        } else {
                            // Then other blocks, like Killer. Violent deaths only
                            // happen in Legendary mode.
                            if ((cavernBlock.Attributes & CavernBlockAttributes.KillsWilly) != 0 &&
                                _gameManager.Difficulty == Difficulty.Legendary) {
                                _gameManager.LifeOver();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Will gets hit by various sprites with different results based
        /// on their attributes.
        /// </summary>
        /// <param name="otherSprite">The other Sprite Willy collided with.</param>
        public override void Hit(ISprite otherSprite) {
            IGuardian guardian = otherSprite as IGuardian;
            ISwitch switch_ = otherSprite as ISwitch;
            IExit exit = otherSprite as IExit;

            // Pedantic!
            if (!Enabled || !otherSprite.Enabled) {
                AssertHelper.UnreachableCode();
            }

            if (guardian != null) {
                // Guardians kill Willy or kick his air around depending on
                // the difficulty.

                // KongBeasts are sometimes harmless
                IKongBeast kongBeast = otherSprite as IKongBeast;

                // Unless the guardian is a harmless KongBeast ...
                if (kongBeast == null || !kongBeast.IsHarmless) {
                    switch (_gameManager.Difficulty) {
                        case Difficulty.Casual:
                            // Play buzz sound effect
                            _buzzEffect.Play();

                            // Runs on every hit update while the sprites overlap, so the air keeps
                            // draining during contact.
                            _gameManager.DepleteAir(GuardianDepletesAirBy);
                            break;

                        case Difficulty.Legendary:
                            _gameManager.LifeOver();
                            break;

                        default:
                            AssertHelper.UnreachableCode();
                            break;
                    }
                }
            } else if (switch_ != null) {
                // Whenever Willy hits a switch, trip it
                if (!switch_.On) {
                    switch_.Trip();
                }
            } else if (exit != null) {
                // Exits can only open right after Willy hits to move on
                exit.OnEnter();
            }
        }

        /// <summary>
        /// Causes Willy to jump in the direction.
        /// </summary>
        /// <param name="direction">The direction.</param>
        private void Jump(Direction direction) {
            // Shouldn't be jumping unless on solid ground
            AssertHelper.Assert(_state == InternalState.Walking);

            // Direction state code must be sane
            AssertHelper.AssertAnyBitSet((int) direction, (int) Direction.All);

            // Start the jump state machine
            if (direction != Direction.None) {
                // Jumping in the direction opposite to the one Willy faces
                // only turns him around without moving him.
                Direction oppositeDirection =
                    direction == Direction.Left ? Direction.Right :
                    Direction.Left;

                int frameIndexOffset =
                    direction == Direction.Left ?
                    MinLeftFrameIndex : -MinLeftFrameIndex;

                // Willy changed direction
                if (_facing == oppositeDirection) {
                    FrameIndex += frameIndexOffset;
                    _facing = direction;

                    // The jump has no direction, so no horizontal movement will
                    // be applied
                    direction = Direction.None;
                }
            }

            // The horizontal step for the first jump frame is applied here; UpdateJump applies the
            // rest.
            if ((_jumpDirection = direction) != Direction.None) {
                Move(direction);
            }

            // Reset jump index
            JumpIndex = 0;

            // Reset _fall since we are jumping now
            _fall = 0;

            _state = InternalState.Jumping;
        }

        /// <summary>
        /// Gets, sets the JumpIndex property.
        /// </summary>
        private int JumpIndex {
            get { return _jumpIndex; }
            set { PlayJumpAudioEffect(value); _jumpIndex = value; }
        }

        /// <summary>
        /// Moves Willy one movement in the direction given.
        /// </summary>
        /// <param name="direction">The direction.</param>
        private void Move(Direction direction) {
            // Up and down are handled only by the Moving state; Walking and Jumping pass Left,
            // Right or None.
            AssertHelper.AssertAnyBitSet((int) direction, (int) Direction.UpDownLeftRight);

            switch (direction) {
                case Direction.Left:
                case Direction.Right:
                    MoveX(direction);
                    break;

                case Direction.Up:
                case Direction.Down:
                    MoveY(direction);
                    break;

                case Direction.None:
                default:
                    break;
            }
        }

        /// <summary>
        /// Moves Willy horizintally one frame in the direction given.
        /// </summary>
        /// <param name="direction">The direction.</param>
        private void MoveX(Direction direction) {
            // Justification: Every sprite has its own frame counter, so we
            // can define the framming as we choose.

            int frameIndex = FrameIndex;
            bool willyBlocked = false;
            int xOffset = 0;

            AssertHelper.AssertAnyBitSet((int) direction, (int) Direction.Horizontal);

            // Willy may already be facing the direction he wants to move, in
            // which case skip all of the logic to figure out his facing
            // direction.

            // There are 8 frames from left to right and right to left.

            if (direction == Direction.Right && FrameIndex > MaxRightFrameIndex) {
                frameIndex -= FrameCountOverTwo;
            } else if (direction == Direction.Left && FrameIndex < FrameCountOverTwo) {
                frameIndex += FrameCountOverTwo;
            } else {
                frameIndex += direction == Direction.Left ? -1 : 1;

                // Willy shifts by half his width at the frame boundaries.
                if (direction == Direction.Right &&
                    (frameIndex == MidRightFrameIndex || frameIndex == MinLeftFrameIndex)) {
                    xOffset = WidthOverTwo;

                    if (frameIndex == MinLeftFrameIndex) {
                        frameIndex = MinRightFrameIndex;
                    }
                }

                // Going left mirrors this: frames 11 and the wrap below 8 shift X left by half the
                // sprite width. Reaching 7 wraps back to frame 15.
                if (direction == Direction.Left &&
                    (frameIndex == MaxRightFrameIndex || frameIndex == MidLeftFrameIndex)) {
                    xOffset = -WidthOverTwo;

                    if (frameIndex == MaxRightFrameIndex) {
                        frameIndex = MaxLeftFrameIndex;
                    }
                }
            }

            // In the Moving state walls are ignored.
            if (_state != InternalState.Moving) {
                // This code figures out what Willy will hit if he moves.

                // Determine a row multiple depending on if Willy is perfectly
                // aligned with a block row
                int rowMultiple = _screenManager.IsWholeBlock(Y) ? 1 : 2;
                Vector2 position = Position;

                int blockSize = _screenManager.BlockSize;

                for (int y = 0; y <= blockSize*rowMultiple; y += blockSize) {
                    // Moving right adds the offset twice, probing at the sprite's right edge one
                    // full block out. Moving left probes at the new left edge.
                    int rightEdgeOffset = direction == Direction.Right ? xOffset : 0;
                    Vector2 screenPosition = position + new Vector2(xOffset + rightEdgeOffset, y);

                    // Get the cavern block at his move boundary.
                    ICavernBlock cavernBlock = Cavern[screenPosition];

                    // The loop stops at the first blocking block; the move is then dropped
                    // entirely, including the frame change.
                    if (cavernBlock != null &&
                        (willyBlocked = ((cavernBlock.Attributes & CavernBlockAttributes.BlocksWilly) != 0))) {
                        // Willy is blocked
                        break;
                    }
                }
            }

            if (!willyBlocked) {
                // Apply the current frame information
                FrameIndex = frameIndex;

                // Apply the current direction information
                _facing = direction;

                // Only horizontal
                X += xOffset;
            }
        }

        /// <summary>
        /// Moves Willy vertically one frame in the direction given.
        /// </summary>
        /// <param name="direction">The direction.</param>
        private void MoveY(Direction direction) {
            AssertHelper.AssertAnyBitSet((int) direction, (int) Direction.Vertical);

            // Cache the yOffset
            int yOffset = direction == Direction.Up ?
                -_screenManager.BlockSize :
                _screenManager.BlockSize;

            // Stay inside the cavern area when moving: Y is relative to the block grid, and the
            // cavern's last row stays under Willy's feet
            if (Y + yOffset >= 0 &&
                Y + yOffset <= (ManicMiner.Cavern.Rows - 1)*_screenManager.BlockSize - Height) {
                Y += yOffset;
            }
        }

        /// <summary>
        /// Plays the jump audio effect.
        /// </summary>
        /// <param name="newJumpIndex">The new jump index.</param>
        private void PlayJumpAudioEffect(int newJumpIndex) {
            // Modulate the frequency based on which direction Willy
            // is moving.
            if (Math.Abs(_jumpIndex - newJumpIndex) == 1) {
                float frequencyModulation =
                    // Get where Willy is in the jump and scale it to [-1,+1]
                    1f - Math.Abs(newJumpIndex - 8f)/8f
                    // Adjust modulation of version
                    *.5f; // At 0.5f it sounds the same in both versions.

                _jumpAudioEffect.Play(frequencyModulation);
            }
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public override void Reset() {
            // Initialize the base
            base.Reset();

            // State
            Enabled = true;
            Visible = true;

            BlockPosition = _initialBlockPosition;
            _facing = _initiallyFacing;
            // Frame 15 is the left-facing start and frame 0 the right-facing start.
            FrameIndex = _facing == Direction.Left ? MaxLeftFrameIndex : 0;

            // State machine state
            Walk();
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        public override void Update(GameTime gameTime) {
            IFrameManager frameManager = FrameManager;
            bool handled = false;

            // Base implementation must run first to initialize the base state.
            base.Update(gameTime);

            // Handle wait key, which toggles between walking and moving
            // (so that Willy can crawl into a small space or up a ladder
            if (frameManager.WasKeyPressed(Keys.Enter)) {
                // Enter is ignored while jumping or falling.
                if (_state == InternalState.Walking || _state == InternalState.Moving) {
                    _state = _state == InternalState.Walking ?
                        InternalState.Moving :
                        InternalState.Walking;

                    handled = true;
                }
            }

            // Animate Willy only for playful effect
            if (!handled && IsKeyRunFrame(KeyFrame.Normal)) {
                switch (_state) {
                    case InternalState.Falling:
                        UpdateFall(frameManager);
                        break;

                    case InternalState.Jumping:
                        UpdateJump(frameManager);
                        break;

                    case InternalState.Walking:
                        UpdateWalk(frameManager);
                        break;

                    case InternalState.Moving:
                        UpdateMove(frameManager);
                        break;
                }
            }

            // A life can be over regardless of state
            HandleBlockCollisions();
        }

        /// <summary>
        /// Updates the Fall state internally.
        /// </summary>
        /// <param name="frameManager">The frame manager.</param>
        private void UpdateFall(IFrameManager frameManager) {
            if (CanStand()) {
                // Check for legendary death
                if (_fall > MaxFallHeight && _gameManager.Difficulty == Difficulty.Legendary) {
                    _gameManager.LifeOver();

                    // Transit back to walking in preparation for the new life
                    Walk();
                } else {
                    // And now he walks. Whew!
                    Walk();
                }
            } else {
                // For next time
                int yOffset;

                // In our first frame of falling we need a y offset to begin the
                // "falling state".
                if (_jumpIndex < JumpPattern.Length) {
                    yOffset = JumpPattern[JumpIndex++];
                } else {
                    // Any additional frames until we find something to stand on
                    // are a repetition of the final yOffset.
                    yOffset = JumpPattern[JumpPattern.Length - 1];
                    JumpIndex++;
                }

                // Increase the total amount of fall
                _fall += yOffset;

                // Move down
                Y += yOffset;
            }
        }

        /// <summary>
        /// Updates the Jump state internally.
        /// </summary>
        /// <param name="frameManager">The frame manager.</param>
        private void UpdateJump(IFrameManager frameManager) {
            if (_jumpDirection != Direction.None) {
                // Horizontal movement continues through the whole jump and can be stopped by walls
                // in MoveX.
                Move(_jumpDirection);
            }

            // Throws if JumpIndex is past the end, so the jump must switch to Falling when the
            // pattern runs out.
            int yOffset = JumpPattern[JumpIndex++];

            // Check for blocks above Willy's head when moving up.
            if (yOffset < 0) {
                // Getting walloped on head corner.
                Vector2 position = Position;
                int blockSize = _screenManager.BlockSize;
                int blockSizeTimesTwo = blockSize*2;

                // Checks the two blocks above the head at the offset the jump is about to apply.
                for (int x = 0; x < blockSizeTimesTwo; x += blockSize) {
                    // Check for block
                    Vector2 screenPosition = position + new Vector2(x, yOffset);
                    ICavernBlock cavernBlock = Cavern[screenPosition];

                    // Stunt Willy
                    if (cavernBlock != null &&
                        ((cavernBlock.Attributes & CavernBlockAttributes.BlocksWilly) != 0)) {
                        // Force Willy to zero while retaining xOffset and
                        // smashing jump index out of the array.
                        yOffset = cavernBlock.Bottom - (int) Y;
                        
                        // Transition from jumping to falling
                        Fall();
                        break;
                    }
                }
            }
            // Fall hard
            else if (yOffset > 0) {
                // Support is checked before moving down, so landing occurs the moment a floor is
                // beneath the sprite.
                if (CanStand()) {
                    Walk();
                } else {
                    _fall += yOffset;
                }
            }

            // Willy may have transitioned from the above jumping frame back
            // to walking.
            if (_state == InternalState.Jumping) {
                Y += yOffset;

                if (yOffset > 0 && CanStand()) {
                    Walk();
                } else if (JumpIndex == JumpPattern.Length) {
                    Fall(_fall);
                }
            }
        }

        /// <summary>
        /// Updates the Move state internally.
        /// </summary>
        /// <param name="frameManager">The frame manager.</param>
        private void UpdateMove(IFrameManager frameManager) {
            Direction direction = Direction.None;

            // Move left, right up or down
            if (frameManager.IsLeftPressed()) {
                direction = Direction.Left;
            } else if (frameManager.IsRightPressed()) {
                direction = Direction.Right;
            } else if (frameManager.IsDownPressed()) {
                direction = Direction.Down;
            } else if (frameManager.IsUpPressed()) {
                direction = Direction.Up;
            }

            // Only apply direction if not NONE
            if (direction != Direction.None) {
                Move(direction);
            }
        }

        /// <summary>
        /// Updates the Walk state internally.
        /// </summary>
        /// <param name="frameManager">The frame manager.</param>
        private void UpdateWalk(IFrameManager frameManager) {
            // Process input to determine the next transition in response to
            // an attempt to jump or change position
            CavernBlockAttributes blockAttributes;

            // Process input only if Willy is standing upon a block that
            // supports him walking.
            if (CanStand(out blockAttributes)) {
                // Check for the onset of legendary mode death
                if ((blockAttributes & CavernBlockAttributes.KillsWilly) != 0 &&
                    _gameManager.Difficulty == Difficulty.Legendary) {
                    _gameManager.LifeOver();
                }
                // Check for conveyor               
                else if ((blockAttributes & CavernBlockAttributes.MovesWilly) != 0) {
                    UpdateWalkOnConveyor(frameManager, blockAttributes);
                }
                // Standard walking case
                else {
                    // Jump input wins over plain walking; left is checked before right.
                    if (frameManager.IsActionPressed() || frameManager.IsUpPressed()) {
                        if (frameManager.IsLeftPressed()) {
                            Jump(Direction.Left);
                        } else if (frameManager.IsRightPressed()) {
                            Jump(Direction.Right);
                        } else {
                            Jump(Direction.None);
                        }
                    } else {
                        if (frameManager.IsLeftPressed()) {
                            Move(Direction.Left);
                        } else if (frameManager.IsRightPressed()) {
                            Move(Direction.Right);
                        }
                    }
                }
            }
                // This code only executes if Willy can't stand on anything, 
                // which can only occur via a state transition in response to
                // processed input.
            else {
                // Changes state
                Fall();
            }
        }

        /// <summary>
        /// Updates walking for the special case where Willy is walking
        /// on a moving conveyor.
        /// </summary>
        /// <param name="frameManager">The frame manager.</param>
        /// <param name="blockAttributes">The attributes of the blocks
        /// Willy is standing on.</param>
        private void UpdateWalkOnConveyor(IFrameManager frameManager, CavernBlockAttributes blockAttributes) {
            Direction direction = Direction.None;

            AssertHelper.AssertAnyBitSet((int) blockAttributes, ((int) CavernBlockAttributes.MovesWilly));

            // Determine Willy's intent weighted by the conveyor direction.
            // Check for conveyor direction.
            if ((blockAttributes & CavernBlockAttributes.MovesWillyLeft) != 0) {
                if (frameManager.IsRightPressed() && _facing == Direction.Right) {
                    direction = Direction.Right;
                } else {
                    direction = Direction.Left;
                }
            } else if ((blockAttributes & CavernBlockAttributes.MovesWillyRight) != 0) {
                if (frameManager.IsLeftPressed() && _facing == Direction.Left) {
                    direction = Direction.Left;
                } else {
                    direction = Direction.Right;
                }
            }

            // Process normal input last since there can be only one
            // direction. If Willy wants to jump, try to jump.
            if (frameManager.IsActionPressed() || frameManager.IsUpPressed()) {
                // The sprite is always in Walking here, so this satisfies Jump's precondition.
                Jump(direction);
            } else {
                Move(direction);
            }
        }

        /// <summary>
        /// Transit to Walking state.
        /// </summary>
        private void Walk() {
            // Reset the fall distance
            _fall = 0;

            _state = InternalState.Walking;
        }
    }
}
