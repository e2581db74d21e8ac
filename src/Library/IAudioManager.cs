namespace MisaRia.Games.Library
{
    /// <summary>
    /// Manages music and sound.
    /// </summary>
    public interface IAudioManager
    {
        /// <summary>
        /// Adds the <see cref="IAudioContent"/>.
        /// </summary>
        /// <param name="audioContent"> The <see cref="IAudioContent"/>. </param>
        void Add(IAudioContent audioContent);
    }
}
