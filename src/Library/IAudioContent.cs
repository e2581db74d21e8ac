using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace MisaRia.Games.Library
{
    /// <summary>
    /// Music.
    /// </summary>
    public interface IAudioContent : IContent
    {
        /// <summary> The <see cref="IAudioManager"/>. </summary>
        /// <remarks> This value is set when this content is added to a <see cref="IAudioManager"/>. </remarks>
        IAudioManager AudioManager { get; }
        /// <summary>
        /// The <see cref="AudioContentOptions"/>.
        /// </summary>
        AudioContentOptions Options { get; set; }
        /// <summary>
        /// Plays the Ting!
        /// </summary>
        void Play();
        /// <summary>
        /// Pauses.
        /// </summary>
        void Pause();
        /// <summary>
        /// Resumes.
        /// </summary>
        void Resume();
        /// <summary>
        /// Stops!
        /// </summary>
        void Stop();
        /// <summary>
        /// Indicates whether the <see cref="IAudioContent"/> is playing.
        /// </summary>
        bool IsPlaying { get; }
        /// <summary>
        /// Indicates whether the <see cref="IAudioContent"/> is paused.
        /// </summary>
        bool IsPaused { get; }
        /// <summary>
        /// Indicates whether the <see cref="IAudioContent"/> is stopped.
        /// </summary>
        bool IsStopped { get; }
        /// <summary>
        /// The volume that the <see cref="IAudioContent"/> is played at.
        /// </summary>
        float Volume { get; set; }
    }

    /// <summary>
    /// Music.
    /// </summary>
    public interface IAudioEffect : IAudioContent
    {
        /// <summary> Plays. </summary>
        /// <para>Takes into account the pitch. </para>
        void Play(float pitch);
        /// <summary>
        /// The pitch.
        /// </summary>
        float Pitch { get; set; }
    }

    /// <summary>
    /// Music, played through the media player.
    /// </summary>
    public interface IMusic : IAudioContent
    {
    }
}
