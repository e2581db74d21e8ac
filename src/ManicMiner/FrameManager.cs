using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// A component that manages frame counters that are used for timing in terms of frames.
    /// </summary>
    public class FrameManager : GameComponent, IFrameManager
    {
        /// <summary>
        /// Wraps from 255 to 0, since byte arithmetic in C# is unchecked by default.
        /// </summary>
        IScreenManager _screenManager;
        byte _number;

        int _targetFramesPerSecond;

        double _pauseTime;
        double _runTime;

        bool _running;
        bool _isSlowDown;

        int _runFrameNumber;
        int _pauseFrameNumber;
        
        GamePadState _lastGamePadState;
        GamePadState _gamePadState;
        KeyboardState _keyboardState;
        KeyboardState _lastKeyboardState;

        Rotation _effectiveRotation;

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        /// <param name="game">The hosting game.</param>
        /// <param name="targetFramesPerSecond">The desired frame rate which is required for reliable time.</param>
        public FrameManager(Game game, int targetFramesPerSecond)
            : base(game)
        {
            game.IsFixedTimeStep = true;
            // One second is 10,000,000 ticks; at 60 fps each step is 166,666 ticks. A zero frame
            // rate throws DivideByZeroException.
            game.TargetElapsedTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / targetFramesPerSecond);

            _targetFramesPerSecond = targetFramesPerSecond;
            _running = true;

            // Registering in the constructor lets other components find this service before the
            // first Update.
            game.Services.AddService(typeof(IFrameManager), this);
            game.Components.Add(this);
        }

        /// <summary>
        /// Resumes timing until an explicit call to <see cref="Pause"/>.
        /// </summary>
        public void Resume()
        {
            // Pause and Resume must alternate; calling either twice in a row trips the assertion.
            AssertHelper.Assert(!_running);

            _running = true;
        }

        /// <summary>
        /// Gets the last known state of the gamepad.
        /// </summary>
        public GamePadState GamePadState
        {
            get { return _gamePadState; }
        }

        /// <summary>
        /// Gets the elapsed pause time since <paramref name="lastFrameTime"/>
        /// </summary>
        /// <param name="lastFrameTime">The time of the last frame.</param>
        /// <returns>The elapsed pause time since <paramref name="lastFrameTime"/></returns>
        public double GetElapsedPauseTime(double lastFrameTime)
        {
            // Math.Abs keeps the result non-negative even when lastFrameTime is ahead of the
            // current pause time.
            return Math.Abs(_pauseTime - lastFrameTime);
        }

        /// <summary>
        /// Gets the elapsed run time since <paramref name="lastFrameTime"/>
        /// </summary>
        /// <param name="lastFrameTime">The time of the last frame.</param>
        /// <returns>The elapsed run time since <paramref name="lastFrameTime"/></returns>
        public double GetElapsedRunTime(double lastFrameTime)
        {
            return Math.Abs(_runTime - lastFrameTime);
        }

        /// <summary>
        /// Determines if the pause time has elapsed since the last frame.
        /// </summary>
        /// <param name="lastFrameTime">The last frame time.</param>
        /// <param name="elapsedTime">The minimum amount of time to test for.</param>
        /// <returns>true if the pause time has elapsed.</returns>
        public bool HasPauseTimeElapsed(double lastFrameTime, double elapsedTime)
        {
            return Math.Abs(_pauseTime - lastFrameTime) >= elapsedTime;
        }

        /// <summary>
        /// Determines if the run time has elapsed since the last frame.
        /// </summary>
        /// <param name="lastFrameTime">The last frame time.</param>
        /// <param name="elapsedTime">The minimum amount of time to test for.</param>
        /// <returns>true if the run time has elapsed.</returns>
        public bool HasRunTimeElapsed(double lastFrameTime, double elapsedTime)
        {
            return Math.Abs(_runTime - lastFrameTime) >= elapsedTime;
        }

        /// <summary>
        /// Determines if a button that represents an action is currently pressed.
        /// </summary>
        /// <returns>true if an action button is pressed.</returns>
        public bool IsActionPressed()
        {
            return IsButtonDown(Buttons.A) || IsButtonDown(Buttons.B);
        }

        /// <summary>
        /// Determines if a gamepad button is currently pressed.
        /// </summary>
        /// <param name="button">The gamepad button.</param>
        /// <returns>true if the button is pressed; otherwise false.</returns>
        public bool IsButtonDown(Microsoft.Xna.Framework.Input.Buttons button)
        {
            return _gamePadState.IsButtonDown(button);
        }

        /// <summary>
        /// Determines if a gamepad button is currently released.
        /// </summary>
        /// <param name="button">The gamepad button.</param>
        /// <returns>true if the button is released; otherwise false.</returns>
        public bool IsButtonUp(Microsoft.Xna.Framework.Input.Buttons button)
        {
            return _gamePadState.IsButtonUp(button);
        }

        /// <summary>
        /// Determines if the gamepad down button is pressed, accounting for screen rotation.
        /// </summary>
        /// <returns>true if the down gamepad button is pressed; otherwise false.</returns>
        public bool IsDownPressed()
        {
            return IsDownPressed(HonorRotation.Yes);
        }

        /// <summary>
        /// Determines if the gamepad down button is pressed.
        /// </summary>
        /// <param name="honorRotation">When <see cref="HonorRotation.Yes"/> accounts for screen rotation.</param>
        /// <returns>true if the down gamepad button is pressed; otherwise false.</returns>
        public bool IsDownPressed(HonorRotation honorRotation)
        {
            // Rotating the screen remaps the D-pad. Each rotated case asks another direction with
            // HonorRotation.No, so only one level of mapping happens and the calls cannot recurse
            // without end.
            Rotation rotation = (honorRotation == HonorRotation.Yes) ? _effectiveRotation : Rotation.ZeroDegrees;
            bool result = false;

            switch (rotation)
            {
                case Rotation.ZeroDegrees:
                    result = IsButtonDown(Buttons.DPadDown);
                    break;

                case Rotation.NinetyDegrees:
                    result = IsLeftPressed(HonorRotation.No);
                    break;

                case Rotation.OneEightyDegrees:
                    result = IsUpPressed(HonorRotation.No);
                    break;

                case Rotation.TwoSeventyDegrees:
                    result = IsRightPressed(HonorRotation.No);
                    break;

                default:
                    AssertHelper.UnreachableCode();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Determines if the current frame is the first pause time frame.
        /// </summary>
        /// <param name="lastFrameTime">The last frame time.</param>
        /// <returns>true if the current frame is the first pause time frame.</returns>
        public bool IsFirstPauseTimeFrame(double lastFrameTime)
        {
            // A zero pause time or a zero stored frame time both count as "no previous frame", so
            // callers can start with lastFrameTime at 0.
            return _pauseTime == 0 || lastFrameTime == 0;
        }

        /// <summary>
        /// Determines if the current frame is the first run time frame.
        /// </summary>
        /// <param name="lastFrameTime">The last frame time.</param>
        /// <returns>true if the current frame is the first run time frame.</returns>
        public bool IsFirstRunTimeFrame(double lastFrameTime)
        {
            return _runTime == 0 || lastFrameTime == 0;
        }

        /// <summary>
        /// Determines if a keyboard key is currently pressed.
        /// </summary>
        /// <param name="key">The keyboard key.</param>
        /// <returns>true if the key is pressed; otherwise false.</returns>
        public bool IsKeyDown(Microsoft.Xna.Framework.Input.Keys key)
        {
            return _keyboardState.IsKeyDown(key);
        }

        /// <summary>
        /// Determines if a keyboard key is currently released.
        /// </summary>
        /// <param name="key">The keyboard key.</param>
        /// <returns>true if the key is released; otherwise false.</returns>
       public bool IsKeyUp(Microsoft.Xna.Framework.Input.Keys key)
       {
            return _keyboardState.IsKeyUp(key);
        }

        /// <summary>
        /// Determines if the gamepad left button is pressed, accounting for screen rotation.
        /// </summary>
        /// <returns>true if the gamepad left button is pressed.</returns>
        public bool IsLeftPressed()
        {
            return IsLeftPressed(HonorRotation.Yes);
        }

        /// <summary>
        /// Determines if the gamepad left button is pressed.
        /// </summary>
        /// <param name="honorRotation">When <see cref="HonorRotation.Yes"/> accounts for screen rotation.</param>
        /// <returns>true if the gamepad left button is pressed.</returns>
        public bool IsLeftPressed(HonorRotation honorRotation)
        {
            Rotation rotation = (honorRotation == HonorRotation.Yes) ? _effectiveRotation : Rotation.ZeroDegrees;
            bool result = false;

            switch (rotation)
            {
                case Rotation.ZeroDegrees:
                    result = IsButtonDown(Buttons.DPadLeft);
                    break;

                case Rotation.NinetyDegrees:
                    result = IsUpPressed(HonorRotation.No);
                    break;

                case Rotation.OneEightyDegrees:
                    result = IsRightPressed(HonorRotation.No);
                    break;

                case Rotation.TwoSeventyDegrees:
                    result = IsDownPressed(HonorRotation.No);
                    break;

                default:
                    AssertHelper.UnreachableCode();
                    break;
            }

            return result;
        }


        /// <summary>
        /// Determines if the current screen is paused.
        /// </summary>
        public bool IsPaused
        {
            get { return !_running; }
        }

        /// <summary>
        /// Determines if the gamepad right button is pressed, accounting for screen rotation.
        /// </summary>
        /// <returns>true if the gamepad right button is pressed.</returns>
        public bool IsRightPressed()
        {
            return IsRightPressed(HonorRotation.Yes);
        }

        /// <summary>
        /// Determines if the gamepad right button is pressed.
        /// </summary>
        /// <param name="honorRotation">When <see cref="HonorRotation.Yes"/> accounts for screen rotation.</param>
        /// <returns>true if the gamepad right button is pressed.</returns>
        public bool IsRightPressed(HonorRotation honorRotation)
        {
            Rotation rotation = (honorRotation == HonorRotation.Yes) ? _effectiveRotation : Rotation.ZeroDegrees;
            bool result = false;

            switch (rotation)
            {
                case Rotation.ZeroDegrees:
                    result = IsButtonDown(Buttons.DPadRight);
                    break;

                case Rotation.NinetyDegrees:
                    result = IsDownPressed(HonorRotation.No);
                    break;

                case Rotation.OneEightyDegrees:
                    result = IsLeftPressed(HonorRotation.No);
                    break;

                case Rotation.TwoSeventyDegrees:
                    result = IsUpPressed(HonorRotation.No);
                    break;

                default:
                    AssertHelper.UnreachableCode();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Determines if the current screen is running.
        /// </summary>
        public bool IsRunning
        {
            get { return _running; }
        }

        /// <summary>
        /// Determines if the frame loop is running slow.
        /// </summary>
        public bool IsSlowDown
        {
            get { return _isSlowDown; }
        }

        /// <summary>
        /// Determines if the gamepad up button is pressed, accounting for screen rotation.
        /// </summary>
        /// <returns>true if the gamepad up button is pressed; otherwise false.</returns>
        public bool IsUpPressed()
        {
            return IsUpPressed(HonorRotation.Yes);
        }

        /// <summary>
        /// Determines if the gamepad up button is pressed.
        /// </summary>
        /// <param name="honorRotation">When <see cref="HonorRotation.Yes"/> accounts for screen rotation.</param>
        /// <returns>true if the gamepad up button is pressed; otherwise false.</returns>
        public bool IsUpPressed(HonorRotation honorRotation)
        {
            Rotation rotation = (honorRotation == HonorRotation.Yes) ? _effectiveRotation : Rotation.ZeroDegrees;
            bool result = false;

            switch (rotation)
            {
                case Rotation.ZeroDegrees:
                    result = IsButtonDown(Buttons.DPadUp);
                    break;

                case Rotation.NinetyDegrees:
                    result = IsRightPressed(HonorRotation.No);
                    break;

                case Rotation.OneEightyDegrees:
                    result = IsDownPressed(HonorRotation.No);
                    break;

                case Rotation.TwoSeventyDegrees:
                    result = IsLeftPressed(HonorRotation.No);
                    break;

                default:
                    AssertHelper.UnreachableCode();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Determines if the start menu button has been pressed.
        /// </summary>
        /// <returns>true if the start menu button has been pressed; otherwise false.</returns>
        public bool IsStartPressed()
        {
            return IsButtonDown(Buttons.A) || 
                IsButtonDown(Buttons.Start) ||
                IsKeyDown(Keys.Enter) ||
                IsKeyDown(Keys.Space);
        }

        /// <summary>
        /// Determines if the resume menu button has been pressed.
        /// </summary>
        /// <returns>true if the resume menu button has been pressed; otherwise false.</returns>
        public bool IsResumePressed()
        {
            return  IsButtonDown(Buttons.A) ||
                IsButtonDown(Buttons.Start) ||
                IsKeyDown(Keys.Enter) ||
                IsKeyDown(Keys.Space) ||
                IsKeyDown(Keys.P);
        }

        public bool IsPausePressed()
        {
            // Start appears in both the pause and resume sets. Callers polling the held state can
            // toggle on every frame while it is held, which the Was* edge checks avoid.
            return IsKeyDown(Keys.P) || IsBackPressed() || IsButtonDown(Buttons.Start);
        }

        /// <summary>
        /// Determines if the back button has been pressed.
        /// </summary>
        /// <returns>true if the back button has been pressed; otherwise false.</returns>
        public bool IsBackPressed()
        {
            return IsButtonDown(Buttons.Back);
        }

        /// <summary>
        /// Gets the last known state of the keyboard.
        /// </summary>
        public KeyboardState KeyboardState
        {
            get { return _keyboardState; }
        }

        /// <summary>
        /// Gets the previous state of the gamepad.
        /// </summary>
        public GamePadState LastGamePadState
        {
            get { return _lastGamePadState; }
        }

        /// <summary>
        /// Gets the previous state of the keyboard.
        /// </summary>
        public KeyboardState LastKeyboardState
        {
            get { return _lastKeyboardState; }
        }

        /// <summary>
        /// Gets the frame number.
        /// </summary>
        /// <value>The frame number.</value>
        public byte Number
        {
            get { return _number; }
        }

        /// <summary>
        /// Pauses timing until an explicit call to <see cref="Resume"/>.
        /// </summary>
        public void Pause()
        {
            AssertHelper.Assert(_running);

            _running = false;
        }

        /// <summary>
        /// Gets the elapsed pause time.
        /// </summary>
        public double PauseTime
        {
            get { return _pauseTime; }
        }

        /// <summary>
        /// Gets the pause time frame number.
        /// </summary>
        public int PauseFrameNumber
        {
            get { return _pauseFrameNumber; }
        }

        /// <summary>
        /// Gets the elapsed run time.
        /// </summary>
        public double RunTime
        {
            get { return _runTime; }
        }

        /// <summary>
        /// Gets the run time frame number.
        /// </summary>
        public int RunFrameNumber
        {
            get { return _runFrameNumber; }
        }

        /// <summary>
        /// Gets the <see cref="IScreenManager"/> from the services collection.
        /// </summary>
        public IScreenManager ScreenManager
        {
            get
            {
                if (_screenManager == null)
                {
                    _screenManager = (IScreenManager)Game.Services.GetService(typeof(IScreenManager));
                    AssertHelper.Assert(_screenManager != null);
                }

                return _screenManager;
            }
        }

        /// <summary>
        /// Updates the component.
        /// </summary>
        /// <param name="gameTime">Time passed since the last call to Update.</param>
        public override void Update(GameTime gameTime) 
        {
            base.Update(gameTime);

            // This counter is incremented every frame, paused or not.
            _number++;

            // The previous state must be saved before polling, or the Was* checks would compare a
            // state with itself.
            _lastGamePadState = _gamePadState;
            _gamePadState = GamePad.GetState(PlayerIndex.One);

            _lastKeyboardState = _keyboardState;
            _keyboardState = Keyboard.GetState();

            // The rotation is captured once per frame so every direction query in a frame agrees.
            _effectiveRotation = ScreenManager.EffectiveRotation;

            if (_running)
            {
                _runTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                _runFrameNumber++;
            }
            else
            {
                _pauseTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                _pauseFrameNumber++;
            }

            _isSlowDown = gameTime.IsRunningSlowly;
        }

        /// <summary>
        /// Determines if the gamepad back button has been pressed.
        /// </summary>
        /// <returns>true if the back button has been pressed; otherwise false.</returns>
        public bool WasBackPressed()
        {
            return WasButtonPressed(Buttons.Back);
        }

        /// <summary>
        /// Determines if a gamepad button was pressed.
        /// </summary>
        /// <param name="button">The gamepad button.</param>
        /// <returns>returns true if the button was pressed; otherwise false.</returns>
        public bool WasButtonPressed(Buttons button)
        {
            // A press is detected on release, down last frame and up now. It fires once per press,
            // one frame after the button is let go.
            return _lastGamePadState.IsButtonDown(button) && _gamePadState.IsButtonUp(button);
        }

        /// <summary>
        /// Determines if the gamepad resume button has been pressed.
        /// </summary>
        /// <returns>true if the resume button was pressed; otherwise false.</returns>
        public bool WasResumePressed()
        {
            return WasButtonPressed(Buttons.A) ||
                WasButtonPressed(Buttons.Start) ||
                WasKeyPressed(Keys.Enter) ||
                WasKeyPressed(Keys.Space) ||
                WasKeyPressed(Keys.P);
        }

        /// <summary>
        /// Determines if the gamepad start button has been pressed.
        /// </summary>
        /// <returns>true if the start button is pressed; otherwise false.</returns>
        public bool WasStartPressed()
        {
            return WasButtonPressed(Buttons.A) ||
                WasButtonPressed(Buttons.Start) ||
                WasKeyPressed(Keys.Enter) ||
                WasKeyPressed(Keys.Space);
        }

        /// <summary>
        /// Determines if a keyboard key was pressed.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>true if the key was released; otherwise false.</returns>
        public bool WasKeyPressed(Microsoft.Xna.Framework.Input.Keys key)
        {
            // Like WasButtonPressed, this fires on the frame the key is released.
            return _lastKeyboardState.IsKeyDown(key) && _keyboardState.IsKeyUp(key);
        }

        public bool WasPausePressed()
        {
            return WasKeyPressed(Keys.P) || WasBackPressed() || WasButtonPressed(Buttons.Start);
        }
    }
}
