using MisaRia.Games.Library;
using Microsoft.Xna.Framework;

namespace MisaRia.Games.ManicMiner
{
    // Base class for sprites that appear in a cavern.
    internal abstract class CavernSpriteBase : SpriteBase, ICavernSprite
    {
        private ICavern _cavern;

        /// <summary>
        /// The cavern must also be an IScreenComponent; the cast throws if it is not.
        /// </summary>
        public CavernSpriteBase(ICavern cavern, string spriteSheetName)
            : base(((IScreenComponent)cavern).Screen, spriteSheetName)
        {
            _cavern = cavern;
        }

        public ICavern Cavern
        {
            get { return _cavern; }
        }
    }
}
