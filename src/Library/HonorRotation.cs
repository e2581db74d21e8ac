namespace MisaRia.Games.Library {
    /// <summary>
    /// Enum for whether or not the rotation is honored.
    /// </summary>
    public enum HonorRotation {
        /// <summary>
        /// Yes is zero, so a default value means the rotation is honored.
        /// </summary>
        Yes = 0x00,
        No = 0x01
    }
}
