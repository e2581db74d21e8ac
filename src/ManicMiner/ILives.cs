using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// A <see cref="IScreenComponent"/> for displaying the lives.
    /// </summary>
    interface ILives : IScreenComponent
    {
        /// <summary>
        /// Awards an extra life and returns an int, matching Lose.
        /// </summary>
        int Extra();
        /// <summary>
        /// Takes away a life and returns an int.
        /// </summary>
        int Lose();
    }
}
