/*
 * Checks the rules specific to single caverns: Eugene in cavern 1, the two Kong Beast caverns, the
 * sun ray in cavern 4 and the wallpaper in cavern 5. Each test starts a Legendary game at one
 * cavern and moves Willy with Place or by setting his Position. It runs frames and reads sprite
 * state through Do.
 */
using Microsoft.Xna.Framework;
using MisaRia.Games.Library;
using Xunit;

namespace MisaRia.Games.ManicMiner.Tests
{
    /// <summary>The caverns with rules of their own.</summary>
    [Collection("Game")]
    public class SpecialCavernTests
    {
        /// <summary>
        /// Converts block coordinates to the units of Position. For example, row 13 is 13 * 16 =
        /// 208.
        /// </summary>
        private const int Block = 16;
        private readonly GameHarness _game;

        public SpecialCavernTests()
        {
            _game = GameHarness.Shared;
        }

        /// <summary>
        /// Casts the sprite at this index in the current cavern inside Do; a wrong index or type
        /// makes the cast throw and fails the test.
        /// </summary>
        private T Sprite<T>(int index) => _game.Do(() => (T)_game.Cavern.Sprites[index]);

        [Fact]
        public void EugeneComesDownToGuardTheExitOnceTheKeysAreTaken()
        {
            _game.StartGame(Difficulty.Legendary, 1);
            IEugene eugene = Sprite<IEugene>(0);
            // Placing Willy at (2,3) leaves Eugene's path looping, while (28,3) turns the loop off
            // and sends him down.
            _game.Place(2, 3);
            _game.Frames(2);
            Assert.True(_game.Do(() => eugene.Path.Loop));

            _game.Place(28, 3);
            _game.Frames(2);

            Assert.False(_game.Do(() => eugene.Path.Loop));
            Assert.Equal(Direction.Down, _game.Do(() => eugene.Direction));
            // Eugene first reaches Y = 208. Twenty frames later his position is still (240, 208),
            // so he stops there rather than passing through.
            Assert.True(_game.Until(() => eugene.Y == 13 * Block, 200));
            _game.Frames(20);
            Assert.Equal(new Vector2(15 * Block, 13 * Block), _game.Do(() => eugene.Position));
        }

        [Theory]
        [InlineData(2, 18)]
        [InlineData(3, 21)]
        public void KongSwitchOneOpensTheWallForGuardianTwoAndSwitchTwoFellsTheBeast(int level, int maxBlock)
        {
            _game.StartGame(Difficulty.Legendary, level);
            IGuardian guardian = Sprite<IGuardian>(2);
            ISwitch[] switches = { Sprite<ISwitch>(3), Sprite<ISwitch>(4) };
            // Before any switch, block [17,11] both supports and blocks Willy.
            Assert.Equal(CavernBlockAttributes.SupportsWilly | CavernBlockAttributes.BlocksWilly, _game.Do(() => _game.Cavern[17, 11].Attributes));

            // Putting Willy one block up and left of a switch is enough to turn it on within two
            // frames.
            _game.Do(() => _game.Willy.Position = switches[0].Position - new Vector2(Block, Block));
            _game.Frames(2);
            Assert.True(_game.Do(() => switches[0].On));
            // Willy is moved away before waiting, and only after the switch do blocks [17,12] and
            // [17,11] turn to DoesNotSupportWilly.
            _game.Place(2, 11);
            Assert.True(_game.Until(() => _game.Cavern[17, 12].Attributes == CavernBlockAttributes.DoesNotSupportWilly, 200));
            Assert.Equal(CavernBlockAttributes.DoesNotSupportWilly, _game.Do(() => _game.Cavern[17, 11].Attributes));
            Assert.Equal(maxBlock, _game.Do(() => guardian.Path.MaxBlock));
            Assert.True(_game.Until(() => guardian.BlockPosition.Col > 15, 200));

            // The beast is sprite 0 and stays harmful until the second switch, after which it
            // falls to row 13.
            IKongBeast kong = Sprite<IKongBeast>(0);
            Assert.False(_game.Do(() => kong.IsHarmless));
            _game.Do(() => _game.Willy.Position = switches[1].Position - new Vector2(Block, Block));
            _game.Frames(2);
            Assert.True(_game.Do(() => kong.IsHarmless));
            Assert.True(_game.Until(() => kong.BlockPosition.Row == 13, 60));

            // Touching the fallen, harmless beast leaves the game in Play.
            _game.Do(() => _game.Willy.Position = kong.Position);
            _game.Frames(3);
            Assert.Equal(GameMode.Play, _game.Mode);

            // A reset cavern shows the beast on the frame it started with, not a dead one.
            Assert.Equal(80, _game.Do(() => { _game.Cavern.Reset(); return kong.FrameIndex; }));
        }

        [Fact]
        public void TheSunRayDrainsAirWhereItMeetsWillyAndTurnsAtGuardians()
        {
            _game.StartGame(Difficulty.Legendary, 4);
            IGuardian guardian = Sprite<IGuardian>(0);
            // Near the start no air is lost beyond the clock, while standing at (22,13) in the ray
            // loses at least 4 over the same span.
            Assert.Equal(0, _game.AirLostBeyondTheClock(10));

            _game.Place(22, 13);
            Assert.True(_game.AirLostBeyondTheClock(10) >= 4);

            // On the ledge left of the ray: reached only when a guardian turns the ray.
            _game.Place(10, 6);
            // With a guardian at (19,6) the ledge stays dry; at (22,6) the ray reaches Willy
            // there.
            _game.Do(() => guardian.BlockPosition = new BlockVector2(19, 6));
            Assert.Equal(0, _game.AirLostBeyondTheClock(3));
            _game.Do(() => guardian.BlockPosition = new BlockVector2(22, 6));
            Assert.True(_game.AirLostBeyondTheClock(3) >= 4);
        }

        [Fact]
        public void TheFinalBarrierHasAWallpaperOverTheTopOfTheCavern()
        {
            _game.StartGame(Difficulty.Legendary, 5);

            // The top of the cavern shows the wallpaper colour, and lower down the plain black
            // background remains.
            Assert.Equal(new Color(0, 90, 160), _game.Pixel(16, 3));
            Assert.Equal(new Color(0, 0, 0), _game.Pixel(16, 9));
            // The wallpaper sits behind the cavern: its walls stand in front of it.
            Assert.Equal(_game.Pixel(0, 10), _game.Pixel(16, 7));
        }
    }
}
