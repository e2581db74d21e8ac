// STAND-IN for a gamepad, for machines without one. It runs the game as Program.Main does, attaches
// the stand-in pad (../VirtualGamePad.cs) on the game's thread once SDL runs, and reads lines from
// standard input, "<Button> down" or "<Button> up" (for example "DPadRight down"), each applied on
// the game's thread at the next frame. The keyboard stays as it is.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace MisaRia.Games.ManicMiner.Stubs
{
    static class Program
    {
        /// <summary>
        /// The buttons the game reads.
        /// </summary>
        private static readonly Buttons[] GameButtons = {
            Buttons.DPadLeft, Buttons.DPadRight, Buttons.DPadUp, Buttons.DPadDown, Buttons.A, Buttons.B,
            Buttons.Start, Buttons.Back, Buttons.LeftTrigger, Buttons.RightTrigger
        };

        static void Main(string[] args)
        {
            ConcurrentQueue<Tuple<Buttons, bool>> presses = new ConcurrentQueue<Tuple<Buttons, bool>>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string[] words = line.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries);
                    int index = words.Length == 2 && (words[1] == "down" || words[1] == "up") ?
                        Array.FindIndex(GameButtons, button => button.ToString() == words[0]) : -1;
                    if (index < 0)
                        Console.Error.WriteLine("Ignored, not \"<Button> down\" or \"<Button> up\" with one of " +
                                                string.Join(", ", GameButtons) + ": " + line);
                    else
                        presses.Enqueue(Tuple.Create(GameButtons[index], words[1] == "down"));
                }
            });
            reader.IsBackground = true;
            reader.Start();

            using (ManicMinerGame game = new ManicMinerGame())
            {
                game.Components.Add(new PadComponent(game, presses));
                game.Run();
            }
        }

        /// <summary>
        /// Attaches the stand-in pad at the first frame, then applies the presses read since the last.
        /// </summary>
        private sealed class PadComponent : GameComponent
        {
            private readonly ConcurrentQueue<Tuple<Buttons, bool>> _presses;
            private VirtualGamePad _pad;

            public PadComponent(Game game, ConcurrentQueue<Tuple<Buttons, bool>> presses) : base(game)
            {
                _presses = presses;
            }

            public override void Update(GameTime gameTime)
            {
                if (_pad == null)
                    _pad = new VirtualGamePad();
                Tuple<Buttons, bool> press;
                while (_presses.TryDequeue(out press))
                    _pad.Set(press.Item1, press.Item2);
            }
        }
    }
}
