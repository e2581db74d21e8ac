/*
 * Game component that applies each registered audio item's options when the game manager's mode
 * changes. On pause, level complete or life over it stops or pauses items that are playing, and on
 * return to play it resumes paused items. The constructor registers it both as the IAudioManager
 * service and as a game component, and AudioContentBase instances look up that service to add
 * themselves. The mode starts as None, so the first update that sees any other mode acts on it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace MisaRia.Games.Library
{
    public class AudioManager : GameComponent, IAudioManager
    {
        /// <summary>
        /// Items are only added, never removed, so every item ever registered is visited on each
        /// mode change.
        /// </summary>
        private List<IAudioContent> _audioContent;
        private IGameManager _gameManager;
        private GameMode _mode;

        public AudioManager(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
            _mode = GameMode.None;
            _audioContent = new List<IAudioContent>();
            // This must happen before any AudioContentBase is constructed, because those
            // constructors look up this service to register.
            game.Services.AddService(typeof(IAudioManager), this);
            game.Components.Add(this);
        }

        public void Add(IAudioContent audioContent)
        {
            _audioContent.Add(audioContent);
        }

        public IGameManager GameManager
        {
            get
            {
                if (_gameManager == null)
                {
                    _gameManager = (IGameManager)Game.Services.GetService(typeof(IGameManager));
                    AssertHelper.Assert(_gameManager != null);
                }
                return _gameManager;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Work happens only on a transition. While the mode holds steady nothing is touched,
            // so an item started during a pause stays playing until the next change.
            if (GameManager.Mode != _mode)
            {
                int count = _audioContent.Count;
                // Stored before the loop so the switch below tests the new mode.
                _mode = GameManager.Mode;
                for (int index = 0; index < count; index++)
                {
                    IAudioContent audioContent = _audioContent[index];
                    AudioContentOptions options = audioContent.Options;
                    // Modes with no case here, such as None, leave every item as it is.
                    switch (_mode)
                    {
                        case GameMode.Pause:
                            PauseOrStop(audioContent, options, AudioContentOptions.PauseOnGamePaused, AudioContentOptions.StopOnGamePaused);
                            break;
                        case GameMode.LevelComplete:
                            PauseOrStop(audioContent, options, AudioContentOptions.PauseOnGameLevelCompleted, AudioContentOptions.StopOnGameLevelCompleted);
                            break;
                        case GameMode.LifeOver:
                            PauseOrStop(audioContent, options, AudioContentOptions.PauseOnLifeOver, AudioContentOptions.StopOnLifeOver);
                            break;
                        case GameMode.Play:
                            // Only what was paused can be resumed.
                            if ((options & AudioContentOptions.ResumeOnGameResumes) != 0 && audioContent.IsPaused)
                            {
                                audioContent.Resume();
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one mode's pair of flags to an item. For example, options holding both
        /// PauseOnLifeOver and StopOnLifeOver make it stop on life over; options holding neither
        /// leave it playing.
        /// </summary>
        private static void PauseOrStop(IAudioContent audioContent, AudioContentOptions options,
                                        AudioContentOptions pause, AudioContentOptions stop)
        {
            // Only what is playing can be paused or stopped; stopping wins over pausing.
            if (audioContent.IsPlaying)
            {
                if ((options & stop) != 0)
                {
                    audioContent.Stop();
                }
                else if ((options & pause) != 0)
                {
                    audioContent.Pause();
                }
            }
        }
    }
}
