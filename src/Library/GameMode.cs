namespace MisaRia.Games.Library {
    /// <summary>
    /// Enum for changing GameManager mode.
    /// </summary>
    public enum GameMode {
        /// <summary>
        /// Single-bit values, although the enum is not marked Flags.
        /// </summary>
        None = 0x0000,
        Splash = 0x0001,
        Load = 0x0002,
        Attract = 0x0004,
        Preview = 0x0008,
        Play = 0x0010,
        LifeOver = 0x0020,
        LevelComplete = 0x0040,
        Pause = 0x0080,
        GameOver = 0x0100,
        /// <summary>
        /// Masks of the modes above, tested as bit flags.
        /// </summary>
        PlayScreen = Attract | Preview | Play | LifeOver | LevelComplete | Pause | GameOver,
        CavernLoop = Preview | Play | LifeOver | LevelComplete | Pause,
        CavernLoopX = Play | Pause,
        CavernLoopOver = Preview | Pause,
        LivesVisable = Play | LifeOver | LevelComplete | Pause,
        PlayLoop = Play | LifeOver | LevelComplete | Pause,
        Manipulation = Play
    }
}
