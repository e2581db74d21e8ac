namespace MisaRia.Games.Library {
    using System;

    /// <summary>
    /// Enum for configuring AudioContent in AudioManager.
    /// </summary>
    /// <remarks>
    /// Used to tell <see cref="IAudioContent"/> to make use of repeat signposts (if available).
    /// </remarks>
    [Flags]
    public enum AudioContentOptions {
        /// <summary>
        /// Flags: pause, stop and resume options can be combined per audio item.
        /// </summary>
        None = 0,
        PauseOnGamePaused = 0x0001,
        StopOnGamePaused = 0x0002,
        PauseOnGameLevelCompleted = 0x0004,
        StopOnGameLevelCompleted = 0x0008,
        PauseOnLifeOver = 0x0010,
        StopOnLifeOver = 0x0020,
        /// <summary>
        /// Use the repeat signposts
        /// </summary>
        Segue = 0x0040,
        /// <summary>
        /// Values from 0x0080 to 0x0200 are unused.
        /// </summary>
        ResumeOnGameResumes = 0x0400
    }
}
