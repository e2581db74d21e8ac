/*
 * A cavern switch placed at a block read from XML. It starts off, and Trip turns it on once and
 * passes its configured index to the cavern.
 */
using System;
using System.Xml;

using MisaRia.Games.Library;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MisaRia.Games.ManicMiner
{
    // Switch, which tells its cavern when it is tripped.
    internal class Switch : CavernSpriteBase, ISwitch
    {
        private const int FrameIndexOff = 0;
        private const int FrameIndexOn = 1;

        private bool _on;
        private int _index;

        public Switch(ICavern cavern, XmlNode switchNode)
            : base(cavern, "Textures/Switch")
        {
            // Goes through the BlockPosition setter, which also recomputes the hit box.
            BlockPosition = ConfigHelper.GetBlockPositionFromNode(switchNode["Block"]);
            _index = ConfigHelper.GetIntFromNode(switchNode, "Index");
        }

        public virtual bool On
        {
            get { return _on; }
            // Sets _on and picks frame 1 for on or frame 0 for off in a single step.
            protected set { FrameIndex = (_on = value) ? FrameIndexOn : FrameIndexOff; }
        }

        public override void Reset()
        {
            base.Reset();
            On = false;
        }

        public virtual void Trip()
        {
            // Only a switch that is off can be tripped.
            AssertHelper.Assert(!_on);
            On = true;
            Cavern.OnSwitchTripped(_index);
        }
    }
}
