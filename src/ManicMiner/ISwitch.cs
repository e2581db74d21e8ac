using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
	/// <summary>
	/// A cavern sprite with an on state that is changed by Trip.
	/// </summary>
	interface ISwitch : ICavernSprite
	{
        /// <summary>
        /// Indicates whether the switch it on.
        /// </summary>
        bool On { get; }

        /// <summary>
        /// Trips the switch.
        /// </summary>
        void Trip();
	}
    /// <summary>
    /// Anything that can be tripped. It declares only Trip and does not derive from ISwitch.
    /// </summary>
    interface ISwitchable
    {
        void Trip();
    }
}
