namespace MisaRia.Games.Library {
    using System;

    /// <summary>
    /// Enum for configuring Font in ContentRepository.
    /// </summary>
    [Flags]
    public enum FontOptions {
        None = 0,
        /// <summary>
        /// A flag, so it can be combined with options added later.
        /// </summary>
        SetAsDefault = 0x0001
    }
}
