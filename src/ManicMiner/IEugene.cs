/*
 * Extends the guardian contract with a single exit-guarding operation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
	interface IEugene : IGuardian
	{
        void GuardExit();
	}
}
