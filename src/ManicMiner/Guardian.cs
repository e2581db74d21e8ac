/*
 * Guardians are sprites that move along a path built from their XML node; each Update hands
 * movement to that path, and each Reset restores the sprite and then the path. Eugene and
 * KongBeast change the path's frame count, looping and limits to switch between their normal
 * patrol and their end states, and KongBeast restricts his patrol to key frames.
 */
using System.Xml;

using MisaRia.Games.Library;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MisaRia.Games.ManicMiner
{
    // Base class for guardian sprites (Eugene and Kong Beast).
    internal class Guardian : CavernSpriteBase, IGuardian
    {
        private Direction _direction;
        private IGuardianPath _path;

        public Guardian(ICavern cavern, XmlNode guardianNode)
            : base(cavern, "Textures/Guardian")
        {
            // Built from the node's Path child; the path receives this guardian so it can move it.
            _path = GuardianPathFactory.ConstructPath(this, guardianNode["Path"]);
        }

        public Direction Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public IGuardianPath Path
        {
            get { return _path; }
        }

        public override void Reset()
        {
            base.Reset();
            _path.Reset();
        }

        public override void Update(GameTime gameTime)
        {
            // All movement and animation come from the path.
            _path.Follow();
        }
    }

    // Eugene, who bobs about the ceiling until the player
    // has collected all the keys, after which he guards the
    // exit portal.
    internal class Eugene : Guardian, IEugene
    {
        private bool _guardingExit;

        public Eugene(ICavern cavern, XmlNode guardianNode)
            : base(cavern, guardianNode)
        {}

        public void GuardExit()
        {
            // Allowed once per reset; Reset clears the flag.
            AssertHelper.Assert(!_guardingExit);
            Direction = Direction.Down;
            // Eight animation frames with no looping; Reset sets the frame count back to 1.
            Path.FrameCount = 8;
            Path.Loop = false;
            _guardingExit = true;
        }

        public override void Reset()
        {
            base.Reset();
            Path.FrameCount = 1;
            _guardingExit = false;
        }
    }

    // Kong Beast, who becomes harmless once he dies.
    internal class KongBeast : Guardian, IKongBeast
    {
        private bool _harmless;

        public KongBeast(ICavern cavern, XmlNode guardianNode)
            : base(cavern, guardianNode)
        {}

        public void Die()
        {
            // Calls Guardian.Reset, not this class's Reset, so _harmless is not cleared and the
            // path changes below are applied after the path reset.
            base.Reset();
            Path.Loop = false;
            Path.MaxBlock = 13;
            Path.MinFrameIndex += 2;
            _harmless = true;
        }

        public bool IsHarmless
        {
            get { return _harmless; }
        }

        public override void Reset()
        {
            base.Reset();
            Path.FrameCount = 2;
            _harmless = false;
        }

        public override void Update(GameTime gameTime)
        {
            // While alive he moves only on key frames of 10; once harmless he moves on every
            // update.
            if (_harmless || IsKeyRunFrame(10))
            {
                base.Update(gameTime);
            }
        }
    }
}
