using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MisaRia.Games.Library;
using System.Xml;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// SkylabLandingBay is a subclass of Cavern.
    /// There are no changes to the base class behaviour here.
    /// </summary>
    class SkylabLandingBay : Cavern
    {
        /// <summary>
        /// Uses the base Cavern behaviour unchanged.
        /// </summary>
        public SkylabLandingBay(IScreen screen, int index, XmlNode cavernNode)
            : base(screen, index, cavernNode)
        {
        }
    }
}
