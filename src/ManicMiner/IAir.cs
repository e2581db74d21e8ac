using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// A <see cref="IScreenComponent"/> for displaying the air.
    /// </summary>
    interface IAir : IScreenComponent
    {
        /// <summary>
        /// Depletes the air.
        /// </summary>
        /// <param name="units">The units to deplete by.</param>
        /// <returns>Resulting air.</returns>
        int Deplete(int units);
    }
}
