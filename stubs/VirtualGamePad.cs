// STAND-IN for a gamepad, a device these machines lack, for the tests and for stubs/PadConsole. It
// attaches an SDL virtual game controller, which MonoGame's GamePad reads as player one's pad, and
// presses and lets go the XNA Buttons that the game reads. Create and use it on the thread that runs
// the game, once SDL has started.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;

namespace MisaRia.Games.ManicMiner.Stubs
{
    public sealed class VirtualGamePad
    {
        private const string Sdl = "libSDL2-2.0.so.0";
        private const int GameControllerType = 1;
        private const int Axes = 6;
        private const int SdlButtons = 15;
        private const int LeftTriggerAxis = 4;
        private const int RightTriggerAxis = 5;

        [DllImport(Sdl)] private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] private static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        private readonly IntPtr _joystick;

        public VirtualGamePad()
        {
            int deviceIndex = SDL_JoystickAttachVirtual(GameControllerType, Axes, SdlButtons, 0);
            if (deviceIndex < 0 || (_joystick = SDL_JoystickOpen(deviceIndex)) == IntPtr.Zero)
                throw new InvalidOperationException("No SDL virtual game controller.");
            Set(Buttons.LeftTrigger, false);
            Set(Buttons.RightTrigger, false);
        }

        /// <summary>Holds the button down, or lets it go.</summary>
        public void Set(Buttons button, bool down)
        {
            switch (button)
            {
                // A trigger's axis runs from short.MinValue, let go, to short.MaxValue, pressed.
                case Buttons.LeftTrigger: SDL_JoystickSetVirtualAxis(_joystick, LeftTriggerAxis, down ? short.MaxValue : short.MinValue); return;
                case Buttons.RightTrigger: SDL_JoystickSetVirtualAxis(_joystick, RightTriggerAxis, down ? short.MaxValue : short.MinValue); return;
            }
            SDL_JoystickSetVirtualButton(_joystick, SdlButton(button), down ? (byte)1 : (byte)0);
        }

        private static int SdlButton(Buttons button)
        {
            switch (button)
            {
                case Buttons.A: return 0;
                case Buttons.B: return 1;
                case Buttons.X: return 2;
                case Buttons.Y: return 3;
                case Buttons.Back: return 4;
                case Buttons.BigButton: return 5;
                case Buttons.Start: return 6;
                case Buttons.LeftStick: return 7;
                case Buttons.RightStick: return 8;
                case Buttons.LeftShoulder: return 9;
                case Buttons.RightShoulder: return 10;
                case Buttons.DPadUp: return 11;
                case Buttons.DPadDown: return 12;
                case Buttons.DPadLeft: return 13;
                case Buttons.DPadRight: return 14;
                default: throw new ArgumentOutOfRangeException(nameof(button));
            }
        }
    }
}
