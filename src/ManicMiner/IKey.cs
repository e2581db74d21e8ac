using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
	/// <summary>
	/// A collectible key. Collected tells whether Collect has been called.
	/// </summary>
	interface IKey
	{
        /// <summary>
        /// Sets the key to a collected state.
        /// </summary>
        void Collect();
        bool Collected { get; }
	}
}
