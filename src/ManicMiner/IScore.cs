using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// A <see cref="IScreenComponent"/> for displaying the score.
    /// </summary>
    interface IScore : IScreenComponent
    {
        /// <summary>
        /// Increments the score.
        /// </summary>
        /// <param name="value">A positive or negative value.</param>
        /// <returns>Resulting score.</returns>
        int Increment(int value);
        /// <summary>
        /// Sets the score back to zero.
        /// </summary>
        void Zeroise();
        /// <summary>
        /// Increment also returns the resulting score, and Current can be set directly.
        /// </summary>
        int Current { get; set; }
    }
}
