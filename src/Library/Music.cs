/*
 * Song content played through the single, global MediaPlayer. A static field tracks the song this
 * class last started. State queries and controls act only while that song is still the media
 * player's active song, so playback started elsewhere is left untouched. Setting Volume writes
 * both the base value and MediaPlayer.Volume, which applies to whatever the player is playing.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace MisaRia.Games.Library
{
    public class Music : AudioContentBase, IMusic
    {
        private static Song _nowPlaying;
        /// <summary>
        /// Loaded in the constructor through this item's own content manager rather than in
        /// LoadContent.
        /// </summary>
        private Song _song;

        public Music(Microsoft.Xna.Framework.Game game, string assetName)
            : this(game, assetName, AudioContentOptions.None)
        {
        }

        public Music(Microsoft.Xna.Framework.Game game, string assetName, AudioContentOptions options)
            : base(game, assetName, options)
        {
            _song = ContentManager.Load<Song>(assetName);
        }

        private static bool IsGameMusicQueued
        {
            // _nowPlaying is static and shared by every Music instance. The check therefore
            // answers the same for all of them, not just for the instance that started the song.
            get { return MediaPlayer.Queue.ActiveSong == _nowPlaying; }
        }

        public override bool IsPaused
        {
            get { return IsGameMusicQueued && MediaPlayer.State == MediaState.Paused; }
        }

        public override bool IsPlaying
        {
            get { return IsGameMusicQueued && MediaPlayer.State == MediaState.Playing; }
        }

        public override bool IsStopped
        {
            get { return IsGameMusicQueued && MediaPlayer.State == MediaState.Stopped; }
        }

        public override void Pause()
        {
            if (IsPlaying)
                MediaPlayer.Pause();
        }

        public override void Play()
        {
            if (IsGameMusicQueued)
                MediaPlayer.Play(_nowPlaying = _song);
        }

        public override void Resume()
        {
            if (IsPaused)
                MediaPlayer.Resume();
        }

        public override void Stop()
        {
            // The stopped song stays the tracked one, as it stays the media player's active song,
            // so the game's music can play again; whether playing, paused or stopped, it is stopped.
            if (IsGameMusicQueued)
            {
                MediaPlayer.Stop();
            }
        }

        public override float Volume
        {
            get { return base.Volume; }
            // One assignment sets both the stored volume and the player's global volume.
            set { MediaPlayer.Volume = base.Volume = value; }
        }
    }
}
