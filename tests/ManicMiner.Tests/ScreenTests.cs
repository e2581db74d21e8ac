/*
 * Drives the game through its opening screens and the caverns file, using the shared GameHarness
 * that every class in the "Game" collection reuses. A test brings the game to a known screen with
 * ToAttract or StartGame, then either sends input (Press, Hold) or changes state inside Do. It
 * then checks the result through the mode, component state and sampled pixels. Until and
 * UntilDrawn return true once their condition holds within the given bound, so a false result
 * fails the assertion.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using MisaRia.Games.Library;
using Xunit;

namespace MisaRia.Games.ManicMiner.Tests
{
    /// <summary>The screens the game goes through, from its start to play, and the caverns file.</summary>
    [Collection("Game")]
    public class ScreenTests
    {
        /// <summary>
        /// One harness instance backs every test here, so a test can't rely on the state an earlier
        /// one left and must reset it first.
        /// </summary>
        private readonly GameHarness _game;

        public ScreenTests()
        {
            _game = GameHarness.Shared;
        }

        [Fact]
        public void AttractShowsTitleCaptionAndScoresAndStartsLegendaryOnAPressOrCasualOnAHold()
        {
            // Each check reads one pixel through Pixel or UntilDrawn rather than comparing whole
            // frames.
            _game.ToAttract();
            Assert.Equal(new Color(0, 0, 120), _game.Pixel(16, 8));
            Assert.Equal("Code ~ J.Doe  GFX ~ R.Roe", _game.Do(() => _game.Component<ICaption>().Text));
            Assert.True(_game.Do(() => _game.Component<ICaption>().Visible && _game.Component<Score>().Visible && _game.Component<HighScore>().Visible));

            // A single press switches the mode at once, since Mode is read with no frames waited.
            _game.Press(Keys.Enter);
            Assert.Equal(GameMode.Play, _game.Mode);
            Assert.Equal(Difficulty.Legendary, _game.Do(() => _game.Screen.Difficulty));
            Assert.Equal(0, _game.Do(() => _game.Cavern.Index));

            _game.ToAttract();
            // The bell is fetched before the hold so its IsPlaying can be polled while the hold
            // starts the game.
            IAudioEffect bell = _game.Audio<IAudioEffect>("AudioEffects/Bell");
            // Unlike a press, holding Space leaves the game in Attract right after the key goes
            // down. Play only comes later, and the difficulty read after release is Casual, not
            // Legendary.
            _game.Hold(Keys.Space, true);
            Assert.Equal(GameMode.Attract, _game.Mode);
            Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.Play, 60));
            Assert.True(_game.Until(() => bell.IsPlaying, 10));
            _game.Hold(Keys.Space, false);
            Assert.Equal(Difficulty.Casual, _game.Do(() => _game.Screen.Difficulty));
        }

        [Fact]
        public void PreviewShowsEachCavernInItsColoursUnderTheOverlayAndAKeyReturns()
        {
            _game.ToAttract();
            // No input is sent: the attract screen moves to the preview by itself.
            Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.Preview, 120));
            Assert.True(_game.Do(() => _game.Component<ICavernOverlay>().Visible && !_game.Willy.Visible));
            // Blue is cavern 0's border; red, checked once Level reaches 1, is cavern 1's.
            Assert.True(_game.UntilDrawn(_game.BorderPixel, Color.Blue, 60));

            Assert.True(_game.Until(() => _game.Screen.Level == 1, 110));
            Assert.True(_game.UntilDrawn(_game.BorderPixel, Color.Red, 60));
            // After the last cavern, attract again.
            _game.Do(() => _game.Screen.Level = 6);
            // Setting Level to 6 jumps to the last of the seven caverns listed further down, so
            // the preview's next step ends the cycle.
            Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.Attract, 110));

            Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.Preview, 120));
            // In the preview, even Space just returns to attract and does not start a game.
            _game.Press(Keys.Space);
            Assert.Equal(GameMode.Attract, _game.Mode);
        }

        [Fact]
        public void PageUpAndDownOrTheTriggersStepThroughTheCavernsAndWrap()
        {
            // Worked trace: PageUp takes 0 to 1 (Eugene's Lair), RightTrigger to 2, and
            // LeftTrigger then PageDown back to 0. PageDown from 0 wraps to index 6 (Skylab
            // Landing Bay).
            _game.StartGame(Difficulty.Legendary, 0);

            _game.Press(Keys.PageUp);
            Assert.Equal("Eugene's Lair", _game.Do(() => _game.Cavern.Caption));
            _game.Press(Buttons.RightTrigger);
            Assert.Equal(2, _game.Do(() => _game.Screen.Level));
            _game.Press(Buttons.LeftTrigger);
            _game.Press(Keys.PageDown);
            Assert.Equal(0, _game.Do(() => _game.Screen.Level));
            _game.Press(Keys.PageDown);
            Assert.Equal("Skylab Landing Bay", _game.Do(() => _game.Cavern.Caption));
            // Stepping through caverns keeps the game in Play.
            Assert.Equal(GameMode.Play, _game.Mode);
            Assert.Equal(new Color(0, 0, 64), _game.Pixel(20, 12));
        }

        [Fact]
        public void CavernsFileGivesEachClassItsColoursAndItsSprites()
        {
            _game.StartGame(Difficulty.Legendary, 0);
            // Field reads the screen's private _caverns member, which holds the caverns loaded
            // from the file.
            ICaverns caverns = _game.Field<ICaverns>(_game.Screen, "_caverns");
            // Index order matters: later tests and StartGame pick caverns by these indexes, with
            // the plain Cavern class at 0.
            Assert.Equal(new[] { typeof(Cavern), typeof(EugenesLair), typeof(MinerWillyMeetsTheKongBeast), typeof(ReturnOfTheAlienKongBeast),
                                 typeof(SolarPowerGenerator), typeof(TheFinalBarrier), typeof(SkylabLandingBay) },
                         Enumerable.Range(0, caverns.Count).Select(index => caverns[index].GetType()));
            // Guardians, exit and Willy; the comment among the guardians is no sprite.
            Assert.Equal(4, _game.Do(() => caverns[0].Sprites.Count));
            Assert.IsType<Eugene>(_game.Do(() => caverns[1].Sprites[0]));
            Assert.IsType<KongBeast>(_game.Do(() => caverns[2].Sprites[0]));
            // Index 3 in cavern 2 is the first of the two switches that SpecialCavernTests uses as
            // indexes 3 and 4.
            Assert.IsType<Switch>(_game.Do(() => caverns[2].Sprites[3]));

            // Drawn: border and background by name and by R,G,B, a floor block, Willy.
            Assert.True(_game.UntilDrawn(_game.BorderPixel, Color.Blue, 60));
            Assert.Equal(new Color(0, 0, 0), _game.Pixel(20, 6));
            Assert.Equal(new Color(200, 40, 40), _game.Pixel(5, 15));
            Assert.Equal(Color.White, _game.Pixel(3, 14));
            // Changing Level swaps the cavern in place, so the next pixel read comes from cavern
            // 1's background.
            _game.Do(() => _game.Screen.Level = 1);
            Assert.Equal(new Color(0, 0, 96), _game.Pixel(20, 3));
        }
    }
}
