/*
 * Checks play on the shared game by pressing the pad and keys, placing Willy and reading back his
 * position, the mode, lives, air, score, sounds and the view. Each test starts a new game through
 * StartGame, which first returns to attract mode, so earlier tests leave only the shared game
 * behind. Positions are pixels, Block a cavern block; most tests use cavern 0, where Willy starts
 * at block (2, 13) and stands with Y at 13 blocks, and several run the same spot under Casual and
 * Legendary to show where the two differ.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using MisaRia.Games.Library;
using Xunit;

namespace MisaRia.Games.ManicMiner.Tests
{
    /// <summary>Play, steered through the stand-in pad as a player would.</summary>
    [Collection("Game")]
    public class PlayTests
    {
        /// <summary>
        /// Matches the 16-pixel blocks the harness uses when it finds a block's pixel.
        /// </summary>
        private const int Block = 16;
        private readonly GameHarness _game;

        public PlayTests()
        {
            _game = GameHarness.Shared;
        }

        /// <summary>
        /// Read on the game's thread, as every read of game state here is.
        /// </summary>
        private Vector2 WillyAt => _game.Do(() => _game.Willy.Position);

        /// <summary>
        /// Hold lets two frames pass each way, so a walk lasts at least frames plus four.
        /// </summary>
        private void Walk(Buttons direction, int frames)
        {
            _game.Hold(direction, true);
            _game.Frames(frames);
            _game.Hold(direction, false);
        }

        [Fact]
        public void WillyWalksUntilABrickWallStopsHim()
        {
            _game.StartGame(Difficulty.Legendary, 0);
            // Block (2, 13) is (32, 208) in pixels.
            Assert.Equal(new Vector2(2 * Block, 13 * Block), WillyAt);

            Walk(Buttons.DPadRight, 100);

            // The brick wall stands in column 9; Willy is two blocks wide.
            Assert.Equal(new Vector2(7 * Block, 13 * Block), WillyAt);
            Walk(Buttons.DPadLeft, 20);
            // Any step left shows he can turn back from the wall.
            Assert.True(WillyAt.X < 7 * Block);
        }

        [Fact]
        public void WillyJumpsUpAndACeilingStopsTheJump()
        {
            _game.StartGame(Difficulty.Legendary, 0);
            bool jumpSounded;
            // 168: a jump rises 40 pixels above the 208 he stands at.
            Assert.Equal(13 * Block - 40, HighestInAJump(out jumpSounded));
            Assert.True(jumpSounded);

            // Bricks in row 11 over columns 4 and 5.
            _game.Place(4, 13);
            // 192: the bricks stop him after one block, and the bump does not end the life.
            Assert.Equal(12 * Block, HighestInAJump(out jumpSounded));
            Assert.Equal(GameMode.Play, _game.Mode);
        }

        private float HighestInAJump(out bool jumpSounded)
        {
            IAudioEffect jump = _game.Audio<IAudioEffect>("AudioEffects/Jump");
            _game.Hold(Buttons.A, true);
            // Y grows downward, so the highest point is the smallest Y seen.
            float highest = float.MaxValue;
            bool sounded = false;
            // The jump sound is short and replayed at each step of the jump: any frame may meet it.
            for (int frame = 0; frame < 40; frame++)
                highest = System.Math.Min(highest, _game.Do(() => { sounded |= jump.IsPlaying; return _game.Willy.Y; }));
            jumpSounded = sounded;
            _game.Hold(Buttons.A, false);
            // Held, A starts a new jump as one lands: the last may still be under way.
            Assert.True(_game.Until(() => _game.Willy.Y == 13 * Block, 60));
            return highest;
        }

        [Theory]
        [InlineData(false, GameMode.LifeOver)]
        [InlineData(true, GameMode.Play)]
        public void AHighFallKillsOnlyInLegendary(bool casual, GameMode after)
        {
            // Dropped from row 2 to the floor at row 13, eleven blocks: Legendary loses the life,
            // Casual plays on.
            _game.StartGame(casual ? Difficulty.Casual : Difficulty.Legendary, 0);
            _game.Place(2, 2);

            Assert.True(_game.Until(() => _game.Willy.Y == 13 * Block, 120));
            // A few frames after landing for the fall's outcome to show in the mode.
            _game.Frames(3);
            Assert.Equal(after, _game.Mode);
        }

        [Fact]
        public void AConveyorCarriesWillyUntilTheWall()
        {
            _game.StartGame(Difficulty.Legendary, 0);
            _game.Place(12, 13);

            // Sixty frames with no input: the conveyor alone moves him.
            _game.Frames(60);

            // Ends at column 10, two blocks left of where he was placed.
            Assert.Equal(new Vector2(10 * Block, 13 * Block), WillyAt);
        }

        [Fact]
        public void ACrumblingFloorGivesWayAfterEightStands()
        {
            _game.StartGame(Difficulty.Legendary, 0);
            // Placed and timed in one step, so the frame count starts at the frame he stands on
            // the floor.
            int placed = _game.Do(() => { _game.Place(18, 10); return _game.FrameManager.RunFrameNumber; });

            Assert.True(_game.Until(() => _game.Willy.Y != 10 * Block, 60));
            // At least 14 run frames passed before the floor let him drop.
            Assert.True(_game.Do(() => _game.FrameManager.RunFrameNumber) - placed >= 14);
            // The fall to the floor at row 13 must not end the life.
            Assert.True(_game.Until(() => _game.Willy.Y == 13 * Block, 60));
            Assert.Equal(GameMode.Play, _game.Mode);
        }

        [Fact]
        public void NastiesKillInLegendaryAndTwoAtOnceCostOneLife()
        {
            // Casual: ten frames beside the nasties at (20, 13) and still in play.
            _game.StartGame(Difficulty.Casual, 0);
            _game.Place(20, 13);
            _game.Frames(10);
            Assert.Equal(GameMode.Play, _game.Mode);

            _game.StartGame(Difficulty.Legendary, 0);
            _game.Place(20, 13);
            Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.LifeOver, 10));
            // Touching two at once still takes one of three lives.
            Assert.Equal(2, _game.Lives);
        }

        [Fact]
        public void EnterTogglesFreeMovementInsideTheCavern()
        {
            _game.StartGame(Difficulty.Legendary, 0);
            _game.Press(Keys.Enter);

            // No gravity: Willy rises past a jump's highest point to the top row and stays there.
            _game.Hold(Buttons.DPadUp, true);
            // Y of 0 is the top row.
            Assert.True(_game.Until(() => _game.Willy.Y == 0, 60));
            _game.Hold(Buttons.DPadUp, false);
            _game.Frames(10);
            // Released, he does not fall back.
            Assert.Equal(0, _game.Do(() => _game.Willy.Y));

            // Held down, he stops on the cavern's floor and play goes on.
            Walk(Buttons.DPadDown, 60);
            Assert.Equal(13 * Block, _game.Do(() => _game.Willy.Y));
            Assert.Equal(GameMode.Play, _game.Mode);

            // Four frames plus the walk's own four lift him at least two blocks.
            Walk(Buttons.DPadUp, 4);
            Assert.True(_game.Do(() => _game.Willy.Y) <= 11 * Block);
            // Enter again brings gravity back: he falls to the floor and survives.
            _game.Press(Keys.Enter);
            Assert.True(_game.Until(() => _game.Willy.Y == 13 * Block, 60));
            Assert.Equal(GameMode.Play, _game.Mode);
        }

        [Fact]
        public void KeysScoreAndTheLastOpensTheExitWhichCompletesTheCavern()
        {
            _game.StartGame(Difficulty.Legendary, 0);
            IExit exit = _game.Do(() => _game.Cavern.Exit);
            IAudioEffect collectKey = _game.Audio<IAudioEffect>("AudioEffects/CollectKey");

            _game.Place(12, 10);
            Assert.True(_game.Until(() => collectKey.IsPlaying, 10));
            // Each key is worth 100.
            Assert.Equal(100, _game.Score);
            // The exit stays shut while a key remains.
            Assert.False(_game.Do(() => exit.Enabled));

            _game.Place(24, 10);
            _game.Frames(2);
            Assert.Equal(200, _game.Score);
            Assert.True(_game.Do(() => exit.Enabled));

            // Half the air goes as Willy enters: only what is left is drained into the score.
            _game.Do(() => { _game.Component<IAir>().Deplete(1800); _game.Place(29, 13); });
            Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.LevelComplete, 4));
            Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.Play, 100));
            Assert.Equal(1, _game.Do(() => _game.Screen.Level));
            // Air between 1600 and 1800 turns into 9 points per 50: 200 + 32 * 9 = 488 up to 200 +
            // 36 * 9 = 524.
            Assert.InRange(_game.Score, 200 + 1600 / 50 * 9, 200 + 1800 / 50 * 9);
        }

        [Fact]
        public void GuardiansMoveAndKillInLegendaryOrBuzzAndDrainAirInCasual()
        {
            _game.StartGame(Difficulty.Casual, 0);
            // The cast throws if the cavern's first sprite is not a guardian.
            IGuardian walker = _game.Do(() => (IGuardian)_game.Cavern.Sprites[0]);
            Vector2 from = _game.Do(() => walker.Position);
            _game.Frames(20);
            Assert.NotEqual(from, _game.Do(() => walker.Position));

            IAudioEffect buzz = _game.Audio<IAudioEffect>("AudioEffects/Buzz");
            int air = _game.Air;
            // Willy is put right on the guardian.
            _game.Do(() => _game.Willy.Position = walker.Position);
            Assert.True(_game.Until(() => buzz.IsPlaying, 5));
            // The touch costs air, at least 16 units here, while the Casual game plays on.
            Assert.True(air - _game.Air >= 16);
            Assert.Equal(GameMode.Play, _game.Mode);

            _game.StartGame(Difficulty.Legendary, 0);
            _game.Do(() => _game.Willy.Position = walker.Position);
            // Legendary: the same touch ends the life within three frames.
            Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.LifeOver, 3));
        }

        [Fact]
        public void AirRunsDownAndItsEndEndsALife()
        {
            _game.StartGame(Difficulty.Legendary, 0);
            // Zero: air falls only by the clock's unit per run frame.
            Assert.Equal(0, _game.AirLostBeyondTheClock(10));

            // Five units are left, which run out within ten frames.
            _game.Do(() => _game.Component<IAir>().Deplete(_game.Air - 5));
            Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.LifeOver, 10));
        }

        [Fact]
        public void ALostLifeFlashesAndRestartsTheCavernAndTheLastEndsTheGameAndItsMusicReturns()
        {
            IMusic music = _game.Audio<IMusic>("Music/InTheHallOfTheMountainKing");
            IAudioEffect lifeOver = _game.Audio<IAudioEffect>("AudioEffects/LifeOver");
            _game.StartGame(Difficulty.Legendary, 0);
            Assert.True(_game.Do(() => music.IsPlaying));
            Assert.Equal("InTheHallOfTheMountainKing", _game.ActiveSong);
            // Two passes, lives 3 then 2; each death leaves one fewer.
            for (int life = 3; life > 1; life--)
            {
                _game.Place(20, 13);
                Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.LifeOver, 10));
                Assert.Equal(life - 1, _game.Lives);
                // A sound does not overlap itself: only the first life's end is sure to start it.
                Assert.True(life < 3 || _game.Until(() => lifeOver.IsPlaying, 10));
                // The flash: block (20, 4) turns white within ten drawn frames.
                Assert.True(_game.UntilDrawn(() => _game.Pixel(20, 4), Color.White, 10));
                Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.Play, 60));
                // The cavern restarts with Willy back at block (2, 13).
                Assert.Equal(new Vector2(2 * Block, 13 * Block), WillyAt);
            }

            _game.Place(20, 13);
            // With one life left, the same death ends the game.
            Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.GameOver, 10));
            Assert.True(_game.Do(() => _game.Component<IGameOverAnimation>().Visible));
            IAudioEffect whistle = _game.Audio<IAudioEffect>("AudioEffects/Whistle");
            Assert.True(_game.Until(() => whistle.IsPlaying, 10));
            Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.Attract, 300));
            Assert.True(_game.Do(() => music.IsPlaying));
            // Back in attract mode the music item plays another song.
            Assert.Equal("TheBlueDanube", _game.ActiveSong);

            // Space from attract starts a new game and its song.
            _game.Press(Keys.Space);
            Assert.True(_game.Do(() => music.IsPlaying));
            Assert.Equal("InTheHallOfTheMountainKing", _game.ActiveSong);
        }

        [Fact]
        public void TenThousandPointsGiveALifeAndTheHighScoreFollows()
        {
            _game.StartGame(Difficulty.Legendary, 0);
            // 9950 plus 100 for the key at (12, 10) makes 10050, past ten thousand, so lives go
            // from 3 to 4.
            _game.Do(() => _game.Screen.IncrementScore(9950));
            Assert.Equal(3, _game.Lives);

            _game.Place(12, 10);
            _game.Frames(2);

            Assert.Equal(4, _game.Lives);
            Assert.Equal(10050, _game.Score);
            // The high score is at least the new score.
            Assert.True(_game.Do(() => _game.Component<HighScore>().Current) >= 10050);
        }

        [Fact]
        public void PauseStopsTimeAndMusicAndAResumeKeyRestartsThem()
        {
            _game.StartGame(Difficulty.Legendary, 0);
            IMusic music = _game.Audio<IMusic>("Music/InTheHallOfTheMountainKing");

            _game.Press(Keys.P);
            Assert.Equal(GameMode.Pause, _game.Mode);
            Assert.Equal("--  Paused  --", _game.Do(() => _game.Component<ICaption>().Text));
            double runTime = _game.Do(() => _game.FrameManager.RunTime);
            int air = _game.Air;
            _game.Frames(10);
            // Run time and air stay frozen across ten paused frames.
            Assert.Equal(runTime, _game.Do(() => _game.FrameManager.RunTime));
            Assert.Equal(air, _game.Air);
            Assert.True(_game.Do(() => music.IsPaused));
            Assert.Equal("InTheHallOfTheMountainKing", _game.ActiveSong);

            _game.Press(Keys.Space);
            // Space resumes play from the pause.
            Assert.Equal(GameMode.Play, _game.Mode);
            Assert.True(_game.Do(() => music.IsPlaying));
            Assert.True(_game.Do(() => _game.FrameManager.RunTime) > runTime);

            _game.Press(Buttons.Start);
            Assert.Equal(GameMode.Pause, _game.Mode);
            // Start pauses, and Back from the pause goes to attract mode.
            _game.Press(Buttons.Back);
            Assert.Equal(GameMode.Attract, _game.Mode);
        }

        [Fact]
        public void ArrowsTurnAndZoomTheViewOutsidePlayAndZoomedPlayKeepsWillyInView()
        {
            _game.ToAttract();
            IScreenManager view = _game.ScreenManager;
            _game.Press(Keys.Right);
            // The effective rotation changes at once; the current one turns to 90 over frames.
            Assert.Equal(Rotation.NinetyDegrees, _game.Do(() => view.EffectiveRotation));
            Assert.True(_game.Until(() => view.CurrentRotation == 90, 30));
            _game.Press(Keys.Left);
            Assert.True(_game.Until(() => view.CurrentRotation == 0, 30));
            _game.Press(Keys.Up);
            _game.Press(Keys.Up);
            // Two Up presses zoom in step by step to 2.
            Assert.True(_game.Until(() => view.CurrentZoom == 2f, 60));

            // Skylab Landing Bay starts Willy at its right; in play the arrows leave the view alone.
            _game.StartGame(Difficulty.Casual, 6);
            _game.Press(Keys.Right);
            _game.Press(Keys.Down);
            // In play Right and Down change neither rotation nor zoom.
            Assert.Equal(Rotation.ZeroDegrees, _game.Do(() => view.EffectiveRotation));
            Assert.Equal(2f, _game.Do(() => view.CurrentZoom));
            AssertWillyInView(view);
            // Far left of the cavern, so the view must move to keep him in.
            _game.Place(2, 13);
            AssertWillyInView(view);

            // Zoomed in again while paused.
            _game.Press(Keys.P);
            _game.Press(Keys.Up);
            // Up works while paused, taking the zoom to 4.
            Assert.True(_game.Until(() => view.CurrentZoom == 4f, 60));
            _game.Press(Keys.P);
            Assert.Equal(GameMode.Play, _game.Mode);
            AssertWillyInView(view);
            _game.Place(28, 13);
            AssertWillyInView(view);

            _game.ToAttract();
            // Three Down presses zoom back out; with the default zoom the view's focus returns to
            // the blocks' centre.
            for (int zoom = 0; zoom < 3; zoom++)
                _game.Press(Keys.Down);
            Assert.True(_game.Until(() => view.CurrentZoom == view.DefaultZoom, 60));
            Assert.Equal(_game.Do(() => view.BlocksCenter), _game.Do(() => view.Focus));
        }

        /// <summary>The view follows Willy, and his centre, taken through it, lies in the window.</summary>
        private void AssertWillyInView(IScreenManager view)
        {
            _game.Frames(2);
            Assert.True(_game.Do(() => _game.Willy.Focus == view.Focus));
            // Willy is two blocks wide, so his centre is one block in from Position; it goes
            // through the view as the harness maps a block's pixel: less Focus, times zoom, plus
            // DeviceCenter.
            Vector2 centre = _game.Do(() => view.DeviceCenter + (_game.Willy.Position + new Vector2(Block) - view.Focus) * view.CurrentZoom);
            // Inside the window, from 0 to its width or height less one.
            Assert.InRange(centre.X, 0, ManicMinerGame.ScreenWidth - 1);
            Assert.InRange(centre.Y, 0, ManicMinerGame.ScreenHeight - 1);
        }
    }
}
