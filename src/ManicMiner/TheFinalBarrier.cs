using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MisaRia.Games.Library;
using System.Xml;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// TheFinalBarrier is a subclass of Cavern.
    /// It provides:
    /// - the wallpaper drawn behind the cavern.
    /// It overrides Cavern's behaviour as follows:
    /// - it overrides the Draw() to draw the wallpaper.
    /// </summary>
    class TheFinalBarrier : Cavern
    {
        ISpriteSheet _backgroundSheet;
        IScreen _screen;
        Vector2 _position;

        public TheFinalBarrier(IScreen screen, int index, XmlNode cavernNode)
            : base(screen, index, cavernNode)
        {
            _screen = screen;

            _backgroundSheet = ContentRepository.GetContent<ISpriteSheet>("Textures/TheFinalBarrierBackground");
            _position = Vector2.Zero;
        }

        public override void Draw(GameTime gameTime)
        {
            // Drawn before the cavern, so its blocks and sprites stand in front of the wallpaper.
            _backgroundSheet.Draw(_screen.SpriteBatch, _position);

            base.Draw(gameTime);
        }
    }
}
