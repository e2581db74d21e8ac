/*
 * Runs one game on a background thread for every test and lets test threads act on it. Do queues a
 * step to the Driver component, whose Update takes at most one step per frame before any other
 * component updates, and waits for it; Frames, Until, Hold and Press are loops of Do, so each call
 * advances at least one frame. Keys reach the game as raw SDL events, pad buttons through
 * VirtualGamePad, and Capture reads the back buffer in Driver's Draw, which runs after the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MisaRia.Games.Library;
using MisaRia.Games.ManicMiner.Stubs;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCaseOrderer("MisaRia.Games.ManicMiner.Tests.OrderOrderer", "ManicMiner.Tests")]
[assembly: TestCollectionOrderer("MisaRia.Games.ManicMiner.Tests.OrderOrderer", "ManicMiner.Tests")]

namespace MisaRia.Games.ManicMiner.Tests
{
    /// <summary>Tests of a class run by this number, lowest first.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class OrderAttribute : Attribute
    {
        public OrderAttribute(int order) { Order = order; }
        public int Order { get; }
    }

    /// <summary>One game serves all tests: the collection "Start" runs first, "Quit" last.</summary>
    public sealed class OrderOrderer : ITestCaseOrderer, ITestCollectionOrderer
    {
        /// <summary>
        /// A collection not named here gets index -1 from IndexOf and so runs before "Start".
        /// </summary>
        private static readonly string[] Collections = { "Start", "Game", "Quit" };

        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(collection => Array.IndexOf(Collections, collection.DisplayName));
        }

        /// <summary>
        /// A case without Order gets 0 from FirstOrDefault and runs among those marked 0; OrderBy
        /// is stable, so ties keep the runner's order.
        /// </summary>
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(testCase => testCase.TestMethod.Method
                .GetCustomAttributes(typeof(OrderAttribute).AssemblyQualifiedName)
                .Select(attribute => (int)attribute.GetConstructorArguments().First()).FirstOrDefault());
        }
    }


    /// <summary>
    /// Runs the game as Program.Main does, on a thread of its own, with a component that runs the
    /// tests' steps at the start of a frame, presses keys and the pad, and reads the drawn frame.
    /// </summary>
    public sealed class GameHarness
    {
        /// <summary>
        /// Lazy builds the harness, and so starts the game, once, at the first read of Shared from
        /// any test.
        /// </summary>
        private static readonly Lazy<GameHarness> SharedHarness = new Lazy<GameHarness>(() => new GameHarness());

        /// <summary>
        /// Milliseconds: a minute, the longest Do and Capture wait.
        /// </summary>
        private const int Timeout = 60000;
        private readonly Thread _thread;
        /// <summary>
        /// Set before Run so the constructor can go on, and again when the thread ends so a game
        /// that fails to start does not leave it waiting.
        /// </summary>
        private readonly ManualResetEventSlim _started = new ManualResetEventSlim();
        private Driver _driver;
        /// <summary>
        /// What ended the game thread, given as the inner exception when Do finds the game gone.
        /// </summary>
        private Exception _failure;

        public static GameHarness Shared => SharedHarness.Value;

        private GameHarness()
        {
            _thread = new Thread(() =>
            {
                try
                {
                    using (ManicMinerGame game = new ManicMinerGame())
                    {
                        Game = game;
                        game.Components.Add(_driver = new Driver(game));
                        // Run blocks until the game quits, so the signal must come before it;
                        // steps queued before the first frame wait in the driver.
                        _started.Set();
                        game.Run();
                    }
                }
                catch (Exception exception)
                {
                    _failure = exception;
                }
                _started.Set();
                Exited.Set();
            });
            _thread.IsBackground = true;
            _thread.Start();
            _started.Wait();
            // VirtualGamePad needs SDL started and the game's thread; a step runs in an update
            // during Run, which meets both.
            Do(() => Pad = new VirtualGamePad());
        }

        internal ManicMinerGame Game { get; private set; }
        public ManualResetEventSlim Exited { get; } = new ManualResetEventSlim();
        internal VirtualGamePad Pad { get; private set; }

        internal GameScreen Screen => (GameScreen)Game.Services.GetService(typeof(IGameManager));
        internal IFrameManager FrameManager => (IFrameManager)Game.Services.GetService(typeof(IFrameManager));
        internal IScreenManager ScreenManager => (IScreenManager)Game.Services.GetService(typeof(IScreenManager));
        internal IContentRepository Content => (IContentRepository)Game.Services.GetService(typeof(IContentRepository));
        internal GameMode Mode => Do(() => Screen.Mode);
        internal ICavern Cavern => Do(() => Screen.OfType<ICavern>().Single());
        internal IWilly Willy => Cavern.Willy;
        /// <summary>
        /// Single throws if the screen holds no component of T or more than one.
        /// </summary>
        internal T Component<T>() => Do(() => Screen.OfType<T>().Single());
        /// <summary>
        /// Reads a private instance field by reflection, so renaming that field breaks tests only
        /// when they run.
        /// </summary>
        internal T Field<T>(object owner, string name) => Do(() => (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner));
        internal int Lives => Field<int>(Component<ILives>(), "_remaining");
        /// <summary>
        /// The amount is the value Deplete returns when asked to take zero.
        /// </summary>
        internal int Air => Do(() => Component<IAir>().Deplete(0));
        internal int Score => Do(() => Component<Score>().Current);
        internal T Audio<T>(string assetName) where T : IContent => Do(() => Content.GetContent<T>(assetName));
        /// <summary>The name of the media player's active song: the game's music tracks one song at a time.</summary>
        internal string ActiveSong => Do(() => MediaPlayer.Queue.ActiveSong?.Name);

        /// <summary>Runs the step on the game's thread at the start of the next frame.</summary>
        public T Do<T>(Func<T> step)
        {
            // A step that asks within a step is already on the game's thread.
            if (Thread.CurrentThread == _thread)
                return step();
            T result = default(T);
            Exception exception = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                _driver.Enqueue(() =>
                {
                    try { result = step(); } catch (Exception e) { exception = e; }
                    done.Set();
                });
                // Ends on the step, on the game exiting, or after Timeout; a timeout also leaves
                // done unset and is reported as the game stopping.
                WaitHandle.WaitAny(new[] { done.WaitHandle, Exited.WaitHandle }, Timeout);
                if (!done.IsSet)
                    throw new InvalidOperationException("The game stopped.", _failure);
            }
            // The step's own exception becomes the inner exception the test sees.
            if (exception != null)
                throw new InvalidOperationException("A step failed.", exception);
            return result;
        }

        public void Do(Action step) => Do(() => { step(); return 0; });

        /// <summary>
        /// The air lost over at least the frames given, beyond the one unit that the clock takes at each
        /// run frame: the frames run on while the test waits, so they are counted.
        /// </summary>
        internal int AirLostBeyondTheClock(int frames)
        {
            // X carries the air, Y the run frame number, so both are read in one step and come
            // from the same frame.
            Func<Point> read = () => new Point(Air, FrameManager.RunFrameNumber);
            Point before = Do(read);
            Frames(frames);
            Point after = Do(read);
            // Air 1000 at frame 50 and 985 at frame 62 give 15 lost minus 12 frames, so 3.
            return before.X - after.X - (after.Y - before.Y);
        }

        public void Frames(int count)
        {
            // An empty step per frame, so at least count frames run; more can pass between steps
            // while this thread is queuing.
            for (int frame = 0; frame < count; frame++)
                Do(() => { });
        }

        /// <summary>Runs frames until the condition holds, at most the count; tells whether it held.</summary>
        public bool Until(Func<bool> condition, int count)
        {
            // The condition is tested once per step, so at most count frames are checked; the
            // first frame where it holds ends the loop.
            for (int frame = 0; frame < count; frame++)
                if (Do(condition))
                    return true;
            return false;
        }

        /// <summary>Reads drawn frames until the read gives the colour, at most the count; tells whether it did.</summary>
        public bool UntilDrawn(Func<Color> read, Color colour, int count)
        {
            // read runs on the test thread; Pixel and BorderPixel each wait for a newly drawn
            // frame, so each try sees a new one.
            for (int frame = 0; frame < count; frame++)
                if (read() == colour)
                    return true;
            return false;
        }

        public void Hold(Keys key, bool down)
        {
            // The event is pushed on the game's thread, then two more frames run so the game's
            // updates see the change before the caller checks state.
            Do(() => PushKey(key, down));
            Frames(2);
        }

        public void Press(Keys key)
        {
            // Down then up, each followed by two frames, so a press spans at least four frames.
            Hold(key, true);
            Hold(key, false);
        }

        public void Hold(Buttons button, bool down)
        {
            Do(() => Pad.Set(button, down));
            Frames(2);
        }

        public void Press(Buttons button)
        {
            Hold(button, true);
            Hold(button, false);
        }

        /// <summary>The colour drawn at the centre of a cavern block, in the default view.</summary>
        public Color Pixel(int col, int row)
        {
            Color[] frame = _driver.Capture();
            IScreenManager manager = ScreenManager;
            // Block centres sit 16 pixels apart with the first at 8: column 20, row 4 gives (328,
            // 72), taken from BlocksCenter, scaled by the zoom, and moved to DeviceCenter.
            Vector2 offset = (new Vector2(col * 16 + 8, row * 16 + 8) - manager.BlocksCenter) * manager.CurrentZoom;
            Vector2 position = manager.DeviceCenter + offset;
            // Row-major index, which assumes the back buffer is ScreenWidth pixels wide.
            return frame[(int)position.Y * ManicMinerGame.ScreenWidth + (int)position.X];
        }

        public Color BorderPixel() => _driver.Capture()[2 * ManicMinerGame.ScreenWidth + 2];

        /// <summary>Brings the game to attract mode, from wherever it is.</summary>
        public void ToAttract()
        {
            // Up to 200 tries, each reading the mode again; Play goes to Pause with P, and Pause
            // to Attract with Back, so a game in play takes two tries.
            for (int attempt = 0; attempt < 200 && Mode != GameMode.Attract; attempt++)
            {
                switch (Mode)
                {
                    case GameMode.Splash:
                    case GameMode.Load:
                    case GameMode.Preview:
                        Press(Keys.Enter);
                        break;
                    case GameMode.Play:
                        Press(Keys.P);
                        break;
                    case GameMode.Pause:
                        Press(Buttons.Back);
                        break;
                    default:
                        Frames(10);
                        break;
                }
            }
            Assert.Equal(GameMode.Attract, Mode);
        }

        /// <summary>Starts a game from attract mode and goes to the cavern, by its place in the file.</summary>
        internal void StartGame(Difficulty difficulty, int cavern)
        {
            ToAttract();
            // Space held until play starts gives the casual game, checked below; the key is let go
            // only after play begins, within 90 checks.
            if (difficulty == Difficulty.Casual)
            {
                Hold(Keys.Space, true);
                Assert.True(Until(() => Screen.Mode == GameMode.Play, 90));
                Hold(Keys.Space, false);
            }
            else
            {
                Press(Keys.Space);
            }
            Assert.Equal(GameMode.Play, Mode);
            Assert.Equal(difficulty, Do(() => Screen.Difficulty));
            Do(() =>
            {
                // A casual game shuffles the caverns.
                ICaverns caverns = Field<ICaverns>(Screen, "_caverns");
                Screen.Level = Enumerable.Range(0, caverns.Count).Single(level => caverns[level].Index == cavern);
            });
            Frames(2);
        }

        /// <summary>Puts Willy at the block, standing and at rest.</summary>
        internal void Place(int col, int row) => Do(() => Willy.BlockPosition = new BlockVector2(col, row));

        private static void PushKey(Keys key, bool down)
        {
            // A 56-byte raw SDL event: a type at offset 0, one value for down and the next for up,
            // a down flag at offset 12 and the keycode at offset 20; all other bytes stay zero.
            byte[] sdlEvent = new byte[56];
            BitConverter.GetBytes(down ? 0x300 : 0x301).CopyTo(sdlEvent, 0);
            sdlEvent[12] = (byte)(down ? 1 : 0);
            BitConverter.GetBytes(SdlKeycode(key)).CopyTo(sdlEvent, 20);
            SDL_PushEvent(sdlEvent);
        }

        /// <summary>
        /// Only these nine keys can be pushed; any other throws.
        /// </summary>
        private static int SdlKeycode(Keys key)
        {
            switch (key)
            {
                case Keys.Enter: return 13;
                case Keys.Space: return 32;
                case Keys.P: return 112;
                case Keys.PageUp: return 0x4000004B;
                case Keys.PageDown: return 0x4000004E;
                case Keys.Right: return 0x4000004F;
                case Keys.Left: return 0x40000050;
                case Keys.Down: return 0x40000051;
                case Keys.Up: return 0x40000052;
                default: throw new ArgumentOutOfRangeException(nameof(key));
            }
        }

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_PushEvent(byte[] sdlEvent);

        /// <summary>The component that runs queued steps first in each frame and reads the frame last.</summary>
        private sealed class Driver : DrawableGameComponent
        {
            /// <summary>
            /// Locked because Enqueue runs on test threads and Update on the game's thread.
            /// </summary>
            private readonly Queue<Action> _steps = new Queue<Action>();
            /// <summary>
            /// Non-null while Capture waits; volatile because Capture sets it on a test thread and
            /// Draw reads it on the game's thread.
            /// </summary>
            private volatile ManualResetEventSlim _captured;
            private Color[] _frame;

            public Driver(Game game) : base(game)
            {
                // First to update, so a step sees the frame before other components act on it;
                // last to draw, so the back buffer read holds everything else drawn.
                UpdateOrder = int.MinValue;
                DrawOrder = int.MaxValue;
            }

            public void Enqueue(Action step)
            {
                lock (_steps) _steps.Enqueue(step);
            }

            public override void Update(GameTime gameTime)
            {
                Action step;
                // One step per frame, so successive Do calls are at least a frame apart.
                lock (_steps) step = _steps.Count > 0 ? _steps.Dequeue() : null;
                step?.Invoke();
            }

            public Color[] Capture()
            {
                // Must be called from a test thread, not inside a step: the game's thread would
                // block its own Draw until the timeout.
                using (_captured = new ManualResetEventSlim())
                {
                    _captured.Wait(Timeout);
                    _captured = null;
                }
                return _frame;
            }

            public override void Draw(GameTime gameTime)
            {
                if (_captured != null && !_captured.IsSet)
                {
                    Color[] frame = new Color[GraphicsDevice.PresentationParameters.BackBufferWidth * GraphicsDevice.PresentationParameters.BackBufferHeight];
                    GraphicsDevice.GetBackBufferData(frame);
                    _frame = frame;
                    _captured.Set();
                }
            }
        }
    }
}
