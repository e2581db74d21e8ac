using Microsoft.Xna.Framework.Input;
using MisaRia.Games.Library;
using Xunit;

namespace MisaRia.Games.ManicMiner.Tests
{
    /// <summary>Music and effects, played to nothing through OpenAL, read through their state.</summary>
    [Collection("Game")]
    public class AudioTests
    {
        private readonly GameHarness _game;

        public AudioTests()
        {
            _game = GameHarness.Shared;
        }

        private T Audio<T>(string assetName) where T : IContent => _game.Do(() => _game.Content.GetContent<T>(assetName));

        [Fact]
        public void AudioManagerPausesStopsAndResumesItemsByTheirOptionsWhenTheModeChanges()
        {
            IMusic music = Audio<IMusic>("Music/InTheHallOfTheMountainKing");
            IAudioEffect whistle = Audio<IAudioEffect>("AudioEffects/Whistle");
            _game.Do(() => music.Options = AudioContentOptions.PauseOnLifeOver | AudioContentOptions.ResumeOnGameResumes);
            _game.Do(() => whistle.Options = AudioContentOptions.PauseOnGamePaused | AudioContentOptions.StopOnGamePaused);
            try
            {
                _game.StartGame(Difficulty.Legendary, 0);
                Assert.True(_game.Do(() => music.IsPlaying));
                _game.Place(20, 13);
                Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.LifeOver, 5));
                _game.Frames(2);
                Assert.True(_game.Do(() => music.IsPaused));
                Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.Play, 20));
                _game.Frames(2);
                Assert.True(_game.Do(() => music.IsPlaying));

                _game.Do(() => whistle.Play());
                _game.Press(Keys.P);
                Assert.True(_game.Do(() => whistle.IsStopped));
            }
            finally
            {
                _game.Do(() => music.Options = whistle.Options = AudioContentOptions.None);
            }
        }

        [Fact]
        public void MusicAndEffectsFollowTheGameAndItsMusicReturnsAfterAGameOver()
        {
            _game.StartGame(Difficulty.Legendary, 0);
            Assert.True(_game.Do(() => Audio<IMusic>("Music/InTheHallOfTheMountainKing").IsPlaying));

            IAudioEffect jump = Audio<IAudioEffect>("AudioEffects/Jump");
            // The jump sound is short and replayed at each step of the jump: any check may meet it.
            _game.Hold(Buttons.A, true);
            bool jumpPlayed = _game.Until(() => jump.IsPlaying, 30);
            _game.Hold(Buttons.A, false);
            Assert.True(jumpPlayed);
            _game.Frames(30);

            IAudioEffect collectKey = Audio<IAudioEffect>("AudioEffects/CollectKey");
            _game.Place(12, 10);
            Assert.True(_game.Until(() => collectKey.IsPlaying, 3));

            IAudioEffect lifeOver = Audio<IAudioEffect>("AudioEffects/LifeOver");
            for (int life = 0; life < 3; life++)
            {
                _game.Place(20, 13);
                Assert.True(_game.Until(() => _game.Screen.Mode != GameMode.Play, 5));
                // A sound does not overlap itself: only the first life's end is sure to start it.
                Assert.True(life > 0 || _game.Do(() => lifeOver.IsPlaying));
                _game.Until(() => _game.Screen.Mode == GameMode.Play, 20);
            }
            Assert.Equal(GameMode.GameOver, _game.Mode);
            IAudioEffect whistle = Audio<IAudioEffect>("AudioEffects/Whistle");
            Assert.True(_game.Until(() => whistle.IsPlaying, 3));

            Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.Attract, 200));
            Assert.True(_game.Do(() => Audio<IMusic>("Music/TheBlueDanube").IsPlaying));
            _game.Press(Keys.Space);
            Assert.True(_game.Do(() => Audio<IMusic>("Music/InTheHallOfTheMountainKing").IsPlaying));
        }
    }
}
