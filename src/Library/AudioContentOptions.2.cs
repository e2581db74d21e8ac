using System;

namespace MisaRia.Games.Library
{
    /// <summary>
    /// Options for controlling the playback of music and sound.
    /// </summary>
    /// <remarks>
    /// Used to tell <see cref="IAudioContent"/> to make use of repeat signposts (if available).
    /// </remarks>
    [Flags]
    public enum AudioContentOptions
    {
        /// <summary>
        /// The default behaviour.
        /// </summary>
        None = 0x00,
        /// <summary>
        /// Use the repeat signposts
        /// </summary>
        Segue = 0x01,
    }
}
