using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// Manages the game.
    /// </summary>
	interface IManicMinerGameManager : IGameManager
	{
        /// <summary>
        /// Depletes air, may cause game over.
        /// </summary>
        /// <param name="units">The units to deplete by</param>
        /// <remarks> Either deplete air or deduct a life.</remarks>
        void DepleteAir(int units);
        /// <summary>
        /// What difficulty?
        /// </summary>
        Difficulty Difficulty { get; }
	}
}
