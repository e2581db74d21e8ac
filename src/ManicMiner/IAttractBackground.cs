/*
 * An interface that adds no members to the screen component contract.
 */
using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
    interface IAttractBackground : IScreenComponent
    {
    }
}
