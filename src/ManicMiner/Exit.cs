/*
 * Models a cavern's exit sprite: its block position comes from the node's Block child, and it
 * alternates between two frames on slow key frames. When it is enabled it tells its cavern, and
 * when it is entered it reports the level as complete to the game manager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
    class Exit : CavernSpriteBase, IExit
    {
        int _unactivatedFrameIndex;
        int _activatedFrameIndex;

        public Exit(ICavern cavern, XmlNode exitNode)
            : base(cavern, "Textures/Exit")
        {
            BlockPosition = ConfigHelper.GetBlockPositionFromNode(exitNode["Block"]);

            _unactivatedFrameIndex = cavern.FrameSet;
            // The activated frame is one full row of the sheet below the unactivated one, so both
            // frames share a column.
            _activatedFrameIndex = _unactivatedFrameIndex + Sheet.FrameCols;
        }

        protected override void ComputeHitBox()
        {
            // Only the left and top edges are inset by 12 pixels, so the right and bottom edges
            // stay where the sprite's own edges are.
            HitBox = new Rectangle((int)Position.X + 12, (int)Position.Y + 12, Width - 12, Height - 12);
        }

        public override bool Enabled
        {
            set
            {
                // The assignment yields the new value, so the cavern is notified only when the
                // exit is switched on, never when it is switched off.
                if (base.Enabled = value)
                {
                    OnEnabled();
                }
            }
        }

        public void OnEnabled()
        {
            this.Cavern.OnExitEnabled();
        }

        public void OnEnter()
        {
            // Willy has entered the open exit: the cavern is complete.
            Screen.GameManager.LevelComplete();
        }

        public override void Update(GameTime gameTime)
        {
            if (IsKeyRunFrame(KeyFrame.Slow))
            {
                if (FrameIndex == _unactivatedFrameIndex)
                {
                    FrameIndex = _activatedFrameIndex;
                }
                else
                {
                    FrameIndex = _unactivatedFrameIndex;
                }
            }
        }

        public override void Reset()
        {
            base.Reset();

            FrameIndex = _unactivatedFrameIndex;
            // Setting false here skips OnEnabled, so a reset never notifies the cavern.
            Enabled = false;
        }
    }
}
