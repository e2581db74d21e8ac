using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MisaRia.Games.Library;
using System.Xml;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// KongCavernBase is an abstract subclass of Cavern.
    /// It overrides Cavern's behaviour as follows:
    /// - OnSwitchTripped() moves the brick blocks or kills the Kong Beast, depending on the switch.
    /// </summary>
    abstract class KongCavernBase : Cavern
    {
        /// <summary>
        /// Block coordinates of the pair of movable bricks the move switch shifts.
        /// </summary>
        protected const int BlockX = 17;
        protected const int TopBlockY = 11;
        protected const int BottomBlockY = 12;

        //
        // These two constants are the switch indexes associated with moving blocks and killing the Kong Guardian in this cavern.
        //
        protected const int MoveBlockSwitchIndex = 1;
        protected const int KillKongSwitchIndex = 2;

        public KongCavernBase(IScreen screen, int index, XmlNode cavernNode) :
            base(screen, index, cavernNode)
        {
        }

        public override void OnSwitchTripped(int switchIndex)
        {
            switch (switchIndex)
            {
            case MoveBlockSwitchIndex:
                // Both cells must hold MovableBrickBlock ('X' or 'Y' in the layout) or the cast
                // fails.
                ICavernBlock blockUp = this[KongCavernBase.BlockX, KongCavernBase.TopBlockY];
                ICavernBlock blockDown = this[KongCavernBase.BlockX, KongCavernBase.BottomBlockY];

                ((MovableBrickBlock)blockUp).Move();
                ((MovableBrickBlock)blockDown).Move();

                break;

            case KillKongSwitchIndex:
                // The Kong Beast must be the first guardian listed for this cavern.
                IKongBeast kongBeast = this.GetGuardian<IKongBeast>(0);
                kongBeast.Die();
                break;

            default:
                // Only switches 1 and 2 are expected in these caverns.
                AssertHelper.UnreachableCode();
                break;
            }
        }
    }

    /// <summary>
    /// MinerWillyMeetsTheKongBeast is a subclass of KongCavernBase.
    /// It overrides Cavern's behaviour as follows:
    /// - when the top movable block is moved, it extends the MaxBlock of a Guardian's Path.
    /// </summary>
    class MinerWillyMeetsTheKongBeast : KongCavernBase
    {

        public MinerWillyMeetsTheKongBeast(IScreen screen, int index, XmlNode cavernNode) : base(screen, index, cavernNode)
        {
        }

        public override void OnBlockMoved(ICavernBlock block)
        {
            if (block.Row == TopBlockY)
            {
                // Guardian 2 gets a longer path once the top brick is gone; Reset on the path
                // restores its original limit.
                IGuardian guardian = GetGuardian(2);
                guardian.Path.MaxBlock = 18;
            }
        }
    }

    /// <summary>
    /// ReturnOfTheAlienKongBeast is a subclass of KongCavernBase.
    /// It overrides Cavern's behaviour as follows:
    /// - when the top movable block is moved, it extends the MaxBlock of a Guardian's Path.
    /// </summary>
    class ReturnOfTheAlienKongBeast : KongCavernBase
    {
        public ReturnOfTheAlienKongBeast(IScreen screen, int index, XmlNode cavernNode)
            : base(screen, index, cavernNode)
        {
        }

        public override void OnBlockMoved(ICavernBlock block)
        {
            if (block.Row == TopBlockY)
            {
                // Same rule as the other Kong cavern, but here the path limit becomes column 21.
                IGuardian guardian = GetGuardian(2);
                guardian.Path.MaxBlock = 21;
            }
        }
    }
}
