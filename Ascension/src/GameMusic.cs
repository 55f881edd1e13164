/*
 * Loads every song once through the ContentManager and plays them through the shared static
 * MediaPlayer, which plays one song at a time. loadGameMusic must run before any play method,
 * since the song fields stay null until then. Title and game-over music stop whatever is playing
 * first. A gameplay track is chosen at random, and the caller ends it with stopGamePlayTrack.
 */
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;

namespace Ascension
{
    public static class GameMusic
    {
        public static Song titleTrack, deadTrack;
        public static Song[] gameplayTracks;

        private static int currentTrack = 0;


        public static void loadGameMusic(ContentManager Content)
        {
            titleTrack = Content.Load<Song>("MUSIC/track1");
            deadTrack = Content.Load<Song>("MUSIC/Raindrops of a Dream");

            gameplayTracks = new Song[] {
                Content.Load<Song>("MUSIC/POL-armageddon-short"),
                Content.Load<Song>("MUSIC/POL-battle-march-short"),
                Content.Load<Song>("MUSIC/POL-chase-short"),
                Content.Load<Song>("MUSIC/POL-desperate-maneuver-short"),
                Content.Load<Song>("MUSIC/POL-hurry-up-short"),
                Content.Load<Song>("MUSIC/POL-last-duel-short"),
                Content.Load<Song>("MUSIC/POL-risky-plan-short")
            };

            // Set once for the player as a whole, so every song started afterwards loops,
            // including a gameplay track, until another play call or a stop.
            MediaPlayer.IsRepeating = true;
        }
        
        public static void playTitleMusic()
        {
            MediaPlayer.Stop();
            MediaPlayer.Play(titleTrack);
        }

        public static void playGameOver()
        {
            MediaPlayer.Stop();
            MediaPlayer.Play(deadTrack);
        }

        /// <summary>
        /// Picks among all entries of gameplayTracks through Game1.random. Unlike the title and
        /// game-over methods, it makes no Stop call first.
        /// </summary>
        public static void playGamePlayTrack()
        {
            MediaPlayer.Play(gameplayTracks[Game1.random.Next(0, gameplayTracks.Length)]);
        }

        public static void stopGamePlayTrack()
        {
            // Stops only while in the Playing state; a paused or already stopped player is left as
            // it is.
            if (MediaPlayer.State == MediaState.Playing)
            {
                MediaPlayer.Stop();
            }
        }
    }
}
