/*
 * Loads the six music tracks Song1 to Song6 into Playlist in that order and resets
 * CurrentSongIndex to the first track.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;

namespace PrineRen
{
    internal static class Songs
    {
        public static int CurrentSongIndex;
        public static List<Song> Playlist;

        public static void LoadContent(ContentManager contentManager)
        {
            CurrentSongIndex = 0;
            Playlist = new List<Song>();
            // The loop runs from 1 to 6 inclusive to match the content names.
            for (int i = 1; i <= 6; i++)
            {
                Playlist.Add(contentManager.Load<Song>("Song" + i.ToString()));
            }
        }

    }
}
