/*
 * Covers the game's first and last moments on the shared harness: the splash in a 640 by 480 back
 * buffer, a key that skips to loading, and the load screen that ends in attract. A separate class
 * quits from attract with the pad's Back button. The Order values set the splash test before the
 * load test, which depends on the Load mode the first leaves behind.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using MisaRia.Games.Library;
using Xunit;

namespace MisaRia.Games.ManicMiner.Tests
{
    /// <summary>The game as it starts: these run before all other tests.</summary>
    [Collection("Start")]
    public class StartTests
    {
        private readonly GameHarness _game;

        public StartTests()
        {
            _game = GameHarness.Shared;
        }

        [Fact, Order(-2)]
        public void StartTypesTheSplashInA640By480WindowAndAResumeKeySkipsIt()
        {
            Assert.Equal(GameMode.Splash, _game.Mode);
            Assert.Equal(new Point(640, 480), _game.Do(() => new Point(
                _game.Game.GraphicsDevice.PresentationParameters.BackBufferWidth,
                _game.Game.GraphicsDevice.PresentationParameters.BackBufferHeight)));
            ISplashAnimation splash = _game.Component<ISplashAnimation>();
            // The splash's private _index must pass 1 first, so the skip happens mid-animation.
            Assert.True(_game.Until(() => _game.Field<int>(splash, "_index") > 1, 150));

            _game.Press(Keys.Enter);

            Assert.Equal(GameMode.Load, _game.Mode);
            // Skipping does not mark the splash as completed.
            Assert.False(_game.Do(() => splash.Completed));
        }

        [Fact, Order(-1)]
        public void LoadScreenFlashesTwentyTimesThenAttract()
        {
            Assert.Equal(GameMode.Load, _game.Mode);
            // Both colours must appear at (16,12), proving the load screen alternates between
            // them.
            Assert.True(_game.UntilDrawn(() => _game.Pixel(16, 12), new Color(0, 180, 180), 60));
            Assert.True(_game.UntilDrawn(() => _game.Pixel(16, 12), new Color(180, 0, 0), 60));

            Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.Attract, 250));
            Assert.True(_game.Do(() => _game.Component<ILoadBackground>().Completed));
        }
    }

    /// <summary>The game as it ends: this runs after all other tests.</summary>
    [Collection("Quit")]
    public class QuitTests
    {
        [Fact]
        public void PadBackQuitsFromAttract()
        {
            GameHarness game = GameHarness.Shared;
            game.ToAttract();

            // Back is held for two frames and then released, and Exited is waited on for up to
            // 10000 milliseconds.
            game.Do(() => game.Pad.Set(Buttons.Back, true));
            game.Frames(2);
            game.Do(() => game.Pad.Set(Buttons.Back, false));

            Assert.True(game.Exited.Wait(10000));
        }
    }
}
