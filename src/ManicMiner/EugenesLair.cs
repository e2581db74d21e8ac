using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MisaRia.Games.Library;
using System.Xml;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// EugenesLair is a subclass of Cavern.
    /// It overrides Cavern's behaviour as follows:
    /// - it looks up the Eugene guardian and makes it guard the Exit.
    /// </summary>
    class EugenesLair : Cavern
    {
        public EugenesLair(IScreen screen, int index, XmlNode cavernNode)
            : base(screen, index, cavernNode)
        {
        }

        public override void OnExitEnabled()
        {
            // Eugene must be the first guardian listed for this cavern.
            IEugene eugene = this.GetGuardian<IEugene>(0);
            eugene.GuardExit();
        }
    }
}
