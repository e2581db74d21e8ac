using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace MisaRia.Games.Library
{
    /// <summary>
    /// A representation of a playable sound effect.
    /// </summary>
    public class AudioEffect : AudioContentBase, IAudioEffect
    {
        public const float MinPitch = -1.0f;
        public const float NormalPitch = 0.0f;
        public const float MaxPitch = 1.0f;
        public const float NormalPan = 0.0f;

        const bool DontLoop = false;

        SoundEffectInstance _instance;
        SoundEffect _soundEffect;
        float _pitch;

        /// <summary>
        /// Constructs an <see cref="AudioContentBase"/> instance.
        /// </summary>
        /// <param name="game">The hosting game.</param>
        /// <param name="assetName">The name of asset to load.</param>
        public AudioEffect(Game game, string assetName)
            : this(game, assetName, AudioContentOptions.None)
        { }

        /// <summary>
        /// Constructs an <see cref="AudioContentBase"/> instance.
        /// </summary>
        /// <param name="game">The hosting game.</param>
        /// <param name="assetName">The name of asset to load.</param>
        /// <param name="options">Options for configuring packaged content.</param>
        public AudioEffect(Game game, string assetName, AudioContentOptions options)
            : base(game, assetName, options)
        {
            _soundEffect = ContentManager.Load<SoundEffect>(assetName);
            // Setting the pitch through the property clamps it before the instance exists; Play
            // applies it later.
            Pitch = NormalPitch;
        }

        /// <summary>
        /// Determines if this instance is paused.
        /// </summary>
        public override bool IsPaused
        {
            get { return _instance != null && _instance.State == SoundState.Paused; }
        }

        /// <summary>
        /// Determines if this instance is playing.
        /// </summary>
        public override bool IsPlaying
        {
            get { return _instance != null && _instance.State == SoundState.Playing; }
        }

        /// <summary>
        /// Determines if this instance is stopped.
        /// </summary>
        public override bool IsStopped
        {
            get { return _instance != null && _instance.State == SoundState.Stopped; }
        }

        /// <summary>
        /// Pauses playback of this instance. 
        /// </summary>
        public override void Pause()
        {
            // Pause, Resume and Stop require Play to have been called first, since _instance stays
            // null until then.
            _instance.Pause();
        }

        /// <summary>
        /// Gets or sets the pitch of an instance clamped from <see cref="MinPitch" /> to <see cref="MaxPitch"/>.
        /// </summary>
        public float Pitch
        {
            get { return _pitch; }
            set
            {
                _pitch = MathHelper.Clamp(value, AudioEffect.MinPitch, AudioEffect.MaxPitch);
                if (_instance != null)
                {
                    _instance.Pitch = _pitch;
                }
            }
        }

        /// <summary>
        /// Plays this instance, or restarts it when it has stopped. 
        /// </summary>
        public override void Play()
        {
            // One SoundEffectInstance is reused. Play while it is still playing or paused does
            // nothing, so a sound never overlaps itself.
            if (_instance == null)
            {
                // The instance is created without looping, at the current volume and pitch, with a
                // centred pan.
                _instance = _soundEffect.CreateInstance();
                _instance.Volume = Volume;
                _instance.Pitch = Pitch;
                _instance.Pan = NormalPan;
                _instance.IsLooped = DontLoop;
                _instance.Play();
            }
            else
            {
                if (_instance.State == SoundState.Stopped)
                {
                    _instance.Play();
                }
            }
        }

        /// <summary>
        /// Plays this instance at the given pitch.
        /// </summary>
        /// <param name="pitch">The pitch to play the instance.</param>
        public void Play(float pitch)
        {
            // The pitch is set before Play so a new instance starts at it. An instance already
            // playing changes pitch right away.
            Pitch = pitch;
            Play();
        }

        /// <summary>
        /// Resumes playback of this instance. 
        /// </summary>
        public override void Resume()
        {
            _instance.Resume();
        }

        /// <summary>
        /// Stops playback of this instance. 
        /// </summary>
        public override void Stop()
        {
            _instance.Stop();
        }

        /// <summary>
        /// Gets or sets the volume of an instance clamped from 0 to <see cref="AudioContentBase.FullVolume"/>.
        /// </summary>
        public override float Volume
        {
            get
            {
                return base.Volume;
            }
            set
            {
                // The base setter clamps the value, so the clamped result is read back rather than
                // using value directly.
                base.Volume = value;
                if (_instance != null)
                {
                    _instance.Volume = base.Volume;
                }
            }
        }
    }
}
