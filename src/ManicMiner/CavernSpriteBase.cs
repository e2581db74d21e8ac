/*
 * Adds a reference to the owning cavern on top of the shared sprite behaviour, taking the drawing
 * screen from that cavern so both match.
 */
using MisaRia.Games.Library;
using Microsoft.Xna.Framework;

namespace MisaRia.Games.ManicMiner
{
    // Base class for sprites that appear in a cavern.
    internal abstract class CavernSpriteBase : SpriteBase, ICavernSprite
    {
        private ICavern _cavern;

        public CavernSpriteBase(ICavern cavern, string spriteSheetName)
            : base(cavern.Screen, spriteSheetName)
        {
            _cavern = cavern;
        }

        public ICavern Cavern
        {
            get { return _cavern; }
        }
    }
}
