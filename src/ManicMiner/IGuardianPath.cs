/*
 * A resettable path that a guardian follows, bounded by block and frame-index limits, with a speed
 * and optional looping.
 */
using Microsoft.Xna.Framework;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
	interface IGuardianPath : IResettable
	{
		void Follow();
		bool Loop { get; set; }
		int FrameCount { get; set; }
		int MinFrameIndex { get; set; }
		Speed Speed { get; }
		int MaxFrameIndex { get; }
		int MinBlock { get; set; }
		int MaxBlock { get; set; }
	}
}
