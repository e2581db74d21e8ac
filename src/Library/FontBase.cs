/*
 * Base for fonts that, when built with FontOptions.SetAsDefault, put themselves in the game's
 * services as the IDefaultFontManager and replace any font registered there before.
 */
using Microsoft.Xna.Framework.Graphics;

namespace MisaRia.Games.Library
{
    public abstract class FontBase : ContentBase, IDefaultFontManager
    {
        protected FontBase(Microsoft.Xna.Framework.Game game, string assetName, FontOptions options)
            : base(game, assetName)
        {
            if (options == FontOptions.SetAsDefault)
                SetAsDefault();
        }

        /// <summary>
        /// Returns the previous default font manager, or null when none was registered, so the
        /// caller can put it back.
        /// </summary>
        public IDefaultFontManager SetAsDefault()
        {
            IDefaultFontManager defaultFontManager = (IDefaultFontManager) Game.Services.GetService(typeof(IDefaultFontManager));

            if (defaultFontManager != null)
                Game.Services.RemoveService(typeof(IDefaultFontManager));
            Game.Services.AddService(typeof(IDefaultFontManager), this);
            return defaultFontManager;
        }
    }
}
