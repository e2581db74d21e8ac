/*
 * Base class for sound content. It keeps per-item options and a volume clamped to 0..1 that starts
 * at 0.6. Each new instance registers with the IAudioManager found in the game's services, and
 * that manager later pauses, stops or resumes the instance according to its options. Subclasses
 * supply playback control and the paused, playing and stopped queries.
 */
using Microsoft.Xna.Framework.Audio;

namespace MisaRia.Games.Library
{
    public abstract class AudioContentBase : ContentBase, IAudioContent
    {
        public const float FullVolume = 1.0f;
        public const float DefaultVolume = 0.6f;

        /// <summary>
        /// Static, so the lookup happens once, on first use, and every audio instance shares the
        /// result.
        /// </summary>
        private static IAudioManager _audioManager;
        private AudioContentOptions _options;
        private float _volume;

        public abstract bool IsPaused { get; }

        public abstract bool IsPlaying { get; }

        public abstract bool IsStopped { get; }

        public abstract void Pause();

        public abstract void Play();

        public abstract void Resume();

        public abstract void Stop();

        protected AudioContentBase(Microsoft.Xna.Framework.Game game, string assetName)
            : this(game, assetName, AudioContentOptions.None)
        {
        }

        protected AudioContentBase(Microsoft.Xna.Framework.Game game, string assetName, AudioContentOptions options)
            : base(game, assetName)
        {
            _options = options;
            _volume = DefaultVolume;
            // Registration runs during construction, so an IAudioManager service must already
            // exist before any audio item is built; the getter asserts this.
            AudioManager.Add(this);
        }

        public AudioContentOptions Options
        {
            get { return _options; }
            set { _options = value; }
        }

        public IAudioManager AudioManager
        {
            get
            {
                if(_audioManager == null)
                {
                    _audioManager = (IAudioManager) Game.Services.GetService(typeof(IAudioManager));
                    AssertHelper.Assert(_audioManager != null);
                }
                return _audioManager;
            }
        }

        public virtual float Volume
        {
            get { return _volume; }
            // Out-of-range values are pinned: 1.4 stores 1.0 and -0.2 stores 0.
            set { _volume = Microsoft.Xna.Framework.MathHelper.Clamp(value, 0f, FullVolume); }
        }
    }
}
