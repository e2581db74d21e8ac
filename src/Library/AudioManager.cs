using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace MisaRia.Games.Library
{
    /// <summary>
    /// Registers itself as the audio service and as a component on construction, so creating it
    /// once is enough to get updates.
    /// </summary>
    public class AudioManager : GameComponent, IAudioManager
    {
        private List<IAudioContent> _audioContent;
        private IGameManager _gameManager;
        /// <summary>
        /// Starts at None so the first update that sees any other mode runs the per-item pass.
        /// </summary>
        private GameMode _mode;

        public AudioManager(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
            _mode = GameMode.None;
            _audioContent = new List<IAudioContent>();
            game.Services.AddService(typeof(IAudioManager), this);
            game.Components.Add(this);
        }

        public void Add(IAudioContent audioContent)
        {
            _audioContent.Add(audioContent);
        }

        public IGameManager GameManager
        {
            get
            {
                if (_gameManager == null)
                {
                    // Resolved lazily on first update, so the game manager may be registered after
                    // this component.
                    _gameManager = (IGameManager)Game.Services.GetService(typeof(IGameManager));
                    AssertHelper.Assert(_gameManager != null);
                }
                return _gameManager;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Work happens only when the mode changes, not every frame.
            if (GameManager.Mode != _mode)
            {
                // Count is read once; items added during the loop are not visited.
                int count = _audioContent.Count;
                _mode = GameManager.Mode;
                for (int index = 0; index < count; index++)
                {
                    AudioContentOptions options = _audioContent[index].Options;
                    switch (_mode)
                    {
                    }
                }
            }
        }
    }
}
