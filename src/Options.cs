/*
 * Player settings that Globals saves to and loads from Options.dat as XML, with field initializers
 * giving the defaults used when no file loads. Volumes are stored as bar counts, and the two
 * read-only factors turn them into the volume levels that LoadOptions applies.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;

namespace PrineRen
{
    [Serializable]
    public class COptions
    {
        /// <summary>
        /// A texture cannot be written to XML, so LoadOptions reloads it from BackgroundFileName.
        /// </summary>
        [XmlIgnore]
        public Texture2D BackgroundTexture;
        /// <summary>
        /// XmlSerializer skips read-only properties, so only the bar count is saved: 30 of 30 bars
        /// gives 0.5, and 15 gives 0.25.
        /// </summary>
        public float SoundVolumeFactor
        {
            get
            {
                return Constants.SoundEffectBaseVolume * 
                    ((float)SoundVolumeBars /
                    Constants.TotalVolumeBars);
            }
        }
        public float MusicVolumeFactor
        {
            get
            {
                // 0.2f times the bars is a float, so the division is not an integer one: 30 bars
                // gives 0.2, and 15 gives 0.1.
                return Constants.MediaPlayerBaseVolume *
                    MusicVolumeBars /
                    Constants.TotalVolumeBars;
            }
        }
        public bool VibrationEnabled = true;
        public bool CursorAnimationEnabled = true;
        public bool AutomaticMovesEnabled = true;
        public string BackgroundFileName = "Background10";
        public int SoundVolumeBars = Constants.TotalVolumeBars;
        public int MusicVolumeBars = Constants.TotalVolumeBars;
    }
}
