/*
 * Checks that audio items react to game mode changes as their options say, on the shared game.
 * Options are set on the game's thread, play goes to a lost life and back, and a pause follows;
 * the finally block puts both options back to none so later tests on the same game see no options.
 */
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

        [Fact]
        public void AudioManagerPausesStopsAndResumesItemsByTheirOptionsWhenTheModeChanges()
        {
            IMusic music = _game.Audio<IMusic>("Music/InTheHallOfTheMountainKing");
            IAudioEffect whistle = _game.Audio<IAudioEffect>("AudioEffects/Whistle");
            _game.Do(() => music.Options = AudioContentOptions.PauseOnLifeOver | AudioContentOptions.ResumeOnGameResumes);
            _game.Do(() => whistle.Options = AudioContentOptions.PauseOnGamePaused | AudioContentOptions.StopOnGamePaused);
            try
            {
                _game.StartGame(Difficulty.Legendary, 0);
                Assert.True(_game.Do(() => music.IsPlaying));
                Assert.Equal("InTheHallOfTheMountainKing", _game.ActiveSong);
                // In a Legendary game of cavern 0, block (20, 13) costs a life within a few
                // frames, as the play tests also rely on.
                _game.Place(20, 13);
                Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.LifeOver, 5));
                _game.Frames(2);
                Assert.True(_game.Do(() => music.IsPaused));
                Assert.True(_game.Until(() => _game.Screen.Mode == GameMode.Play, 60));
                _game.Frames(2);
                Assert.True(_game.Do(() => music.IsPlaying));

                // Started by hand, so the pause has a playing sound to stop.
                _game.Do(() => whistle.Play());
                _game.Press(Keys.P);
                Assert.True(_game.Do(() => whistle.IsStopped));
            }
            finally
            {
                _game.Do(() => music.Options = whistle.Options = AudioContentOptions.None);
            }
        }
    }
}
