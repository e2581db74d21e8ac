/*
 * Joins the cavern sprite and focusable contracts into one type, adding nothing.
 */
using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
    interface IWilly : ICavernSprite, IFocusable
    {
    }
}
