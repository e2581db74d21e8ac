/*
 * Animates a program being typed on screen, one token at a time at random intervals, with a
 * blinking cursor and a centred footer message. Update advances _line and _index, and Draw renders
 * finished lines from the top and the line in progress near the bottom, both from those two
 * counters. Completed turns true once every line has been typed, and Reset starts the animation
 * over.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
    class SplashAnimation : ScreenComponentBase, ISplashAnimation
    {
        /// <summary>
        /// Random.Next excludes its upper bound, so the typing interval is picked from 8 to 31.
        /// </summary>
        private const int MinTypingKeyFrame = 8;
        private const int MaxTypingKeyFrame = 32;

        private const int CursorBlinkKeyFrame = 8;

        private const string CopyrightMessage = "~ 2009- Northwind Arcade";
        private const string Cursor = "_";

        private static readonly Color BackgroundColor = Color.Black;
        private static readonly Color FontColor = Color.White;

        /// <summary>
        /// Each inner array is one line, and each string in it is a chunk that appears in a single
        /// typing step.
        /// </summary>
        private static readonly string[][] Program =
        {
            new string[] { "1","0 ","PRINT ","\"","M","IN","E","R ","W","I","LL","Y"," IS"," A","CE","!"," \";" },
            new string[] { "2", "0 ", "GO TO", " 1", "0"},
            new string[] { "RUN"}
        };

        private Vector2 _copyrightPosition;
        private Vector2 _topPosition;
        private Vector2 _bottomPosition;

        IFixedFont _font;
        Random _random;
        int _line;
        int _index;
        bool _blink;

        public SplashAnimation(IScreen screen)
            : base(screen)
        {
            IScreenManager screenManager = Screen.Manager;

            _font = ContentRepository.GetContent<IFixedFont>("FixedFonts/SpectrumFont");

            // The seed comes from the run time, so the typing rhythm varies with when the screen
            // is built.
            _random = new Random((int)Screen.FrameManager.RunTime);

            screenManager.Translate(0, screenManager.Rows - 1, out _copyrightPosition);
            // Integer division drops half a character for an odd length, for example 24 characters
            // start 12 widths left of the centre.
            _copyrightPosition.X = screenManager.BlocksCenterX - (CopyrightMessage.Length / 2 * _font.CharWidth);

            screenManager.Translate(0, screenManager.Rows - 4, out _bottomPosition);
            screenManager.Translate(0, 0, out _topPosition);
        }

        public bool Completed
        {
            get { return _line == Program.Length; }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = Screen.SpriteBatch;

            // Finished lines stack downwards from the top position, one character height apart.
            for (int i=0; i < _line; i++)
            {
                string[] tokens = Program[i];
                Vector2 position = new Vector2(0, _font.CharHeight * i);

                for (int j = 0; j < tokens.Length; j++)
                {
                    position.X += _font.Draw(spriteBatch, tokens[j], _topPosition + position, FontColor).X;
                }
            }

            Vector2 delta = Vector2.Zero;

            // Tokens 0 through _index are drawn, so the first token of a new line shows as soon as
            // the line starts, for example "RUN" appears whole.
            if (_line < Program.Length)
            {
                for (int j = 0; j <= _index; j++)
                {
                    delta.X += _font.Draw(spriteBatch, Program[_line][j], _bottomPosition + delta, FontColor).X;
                }
            }

            // Delta ends at the end of the typed text, so the cursor follows it; after completion
            // delta stays zero.
            if (_blink)
            {
                _font.Draw(spriteBatch, Cursor, _bottomPosition + delta, FontColor);
            }

            _font.Draw(spriteBatch, CopyrightMessage, _copyrightPosition, FontColor);
        }

        public override void Update(GameTime gameTime)
        {
            // A new interval is drawn on each update, so the gap between key strokes is irregular.
            int typingKeyFrame = _random.Next(MinTypingKeyFrame, MaxTypingKeyFrame);

            if (IsKeyRunFrame(typingKeyFrame))
            {
                if (_line < Program.Length)
                {
                    if (++_index == Program[_line].Length)
                    {
                        _index = 0;
                        _line++;
                    }
                }
            }

            if (IsKeyRunFrame(CursorBlinkKeyFrame))
            {
                _blink = !_blink;
            }
        }

        public override void Reset()
        {
            base.Reset();

            _line = 0;
            _index = 0;
            // The random generator is kept, so a restarted animation keeps going with the same
            // number sequence.
            _blink = false;
        }
    }
}
