/*
 * Holds game-wide state (the game instance, options, the best-times list and the menu) and helpers
 * used across the game. The block helpers convert between the 40-pixel block grid and pixel
 * coordinates. The storage helpers write and read XML files in the game's container on
 * MyStorageDevice.Device, and the Save and Load wrappers turn any failure into a silent no-op or
 * into default values. LoadOptions and LoadBestTimes fill Options and BestTimes, and
 * AddBestTimeAndSave inserts each new time in ascending order and caps the list size.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace PrineRen
{
    static public class Globals
    {
        public static MyGame GameInstance;
        public static COptions Options;
        public static List<CBestTime> BestTimes;
        public static CGameMenu Menu;

        /// <summary>
        /// Lets only one save run at a time, so two writes never overlap on the same container;
        /// DeserializeFromFile does not take this lock.
        /// </summary>
        static object SerializeToFileLock = new object();

        public static bool IsTrial
        {
            get
            {
                return Guide.IsTrialMode;
            }
        }

        /// <summary>
        /// Block (3, 2) maps to pixel (120, 80), the block's top-left corner.
        /// </summary>
        public static Vector2 Block2Pixel(int BlockX, int BlockY)
        {
            return new Vector2()
            {
                X = BlockX * Constants.BlockSize,
                Y = BlockY * Constants.BlockSize,
            };
        }

        /// <summary>
        /// Fractional blocks give positions between grid cells; 1.5 blocks gives 60 pixels.
        /// </summary>
        public static Vector2 Block2PixelFloat(float BlockX, float BlockY)
        {
            return new Vector2()
            {
                X = BlockX * Constants.BlockSize,
                Y = BlockY * Constants.BlockSize
            };
        }

        /// <summary>
        /// The rectangle covers exactly one block: block (1, 1) gives x 40, y 40, width 40, height
        /// 40.
        /// </summary>
        public static Rectangle Block2Rectangle(int BlockX, int BlockY)
        {
            return new Rectangle()
            {
                X = BlockX * Constants.BlockSize,
                Y = BlockY * Constants.BlockSize,
                Width = Constants.BlockSize,
                Height = Constants.BlockSize,
            };
        }

        public static int Block2PixelX(int BlockX)
        {
            return BlockX * Constants.BlockSize;
        }

        public static int Block2PixelY(int BlockY)
        {
            return BlockY * Constants.BlockSize;
        }

        /// <summary>
        /// Integer division truncates: pixels 0 to 39 give block 0 and pixel 79 gives block 1,
        /// while negative pixels round toward zero, so -1 also gives block 0.
        /// </summary>
        public static int Pixel2BlockX(int PixelX)
        {
            return PixelX / Constants.BlockSize;
        }

        public static int Pixel2BlockY(int PixelY)
        {
            return PixelY / Constants.BlockSize;
        }

        public static void SerializeToFile(string FileName, object ObjectToSerialize)
        {
            lock (SerializeToFileLock)
            {
                // With no device selected, the save is skipped without an error, and the in-memory
                // data stays unsaved.
                if (MyStorageDevice.Device == null)
                {
                    return;
                }
                // ResetElapsedTime tells the XNA game loop not to try to catch up on the time this
                // blocking storage access takes.
                Globals.GameInstance.ResetElapsedTime();
                using (StorageContainer StorageContainer =
                    MyStorageDevice.Device.OpenContainer(Texts.GameName))
                {
                    // Combining with the container path keeps the file inside the container opened
                    // under Texts.GameName.
                    FileName = Path.Combine(StorageContainer.Path, FileName);
                    // File.Create truncates any existing file, so each save fully replaces the
                    // previous one.
                    using (FileStream FileStream = File.Create(FileName))
                    {
                        // The serializer is built for the runtime type, so a List<CBestTime> is
                        // written as that list.
                        XmlSerializer XmlSerializer =
                            new XmlSerializer(ObjectToSerialize.GetType());
                        XmlSerializer.Serialize(FileStream, ObjectToSerialize);
                    }
                }
            }
        }

        public static void DeserializeFromFile<T>(string FileName,
            out T ObjectToDeserialize)
        {
            Globals.GameInstance.ResetElapsedTime();
            // Unlike saving, a missing device throws here, and the Load methods' catch blocks then
            // substitute defaults.
            if (MyStorageDevice.Device == null)
            {
                throw new Exception();
            }
            else
            {
                using (StorageContainer StorageContainer =
                    MyStorageDevice.Device.OpenContainer(Texts.GameName))
                {
                    FileName = Path.Combine(StorageContainer.Path, FileName);
                    // A missing file or malformed XML also throws out of here to the caller.
                    using (FileStream FileStream = File.OpenRead(FileName))
                    using (XmlReader XmlReader = XmlReader.Create(FileStream))
                    {
                        XmlSerializer XmlSerializer = new XmlSerializer(typeof(T));
                        ObjectToDeserialize =
                            (T)XmlSerializer.Deserialize(XmlReader);
                    }
                }
            }
        }

        public static void SaveBestTimes()
        {
            // Any failure, a disconnected device included, is swallowed, so the game carries on
            // with the in-memory list.
            try
            {
                SerializeToFile("BestTimes.dat", BestTimes);
            }
            catch
            {
            }
        }

        public static void SaveOptions()
        {
            try
            {
                SerializeToFile("Options.dat", Options);
            }
            catch
            {
            }
        }

        public static void LoadOptions()
        {
            try
            {
                // On any read failure, including no device or no saved file yet, the catch falls
                // back to COptions defaults.
                DeserializeFromFile<COptions>("Options.dat", out Options);
            }
            catch
            {
                Options = new COptions();
            }

            // The texture is not part of the XML, so it is reloaded by name, and this line and the
            // volume lines run for both saved and default options.
            Options.BackgroundTexture =
                GameInstance.Content.Load<Texture2D>(Options.BackgroundFileName);
            // 15 of 30 sound bars gives a master volume of 0.25.
            SoundEffect.MasterVolume = Options.SoundVolumeFactor;
            MediaPlayer.Volume = Options.MusicVolumeFactor;
        }

        public static void LoadBestTimes()
        {
            try
            {
                DeserializeFromFile<List<CBestTime>>("BestTimes.dat", out BestTimes);
            }
            catch
            {
                BestTimes = new List<CBestTime>();
            }
        }

        /// <summary>
        /// Returns true when the time enters the list. A new time goes before the first strictly
        /// slower entry, so an equal time already stored stays ahead of it.
        /// </summary>
        public static bool AddBestTimeAndSave(int timeFrames)
        {
            CBestTime bestTime = new CBestTime();
            try
            {
                // If no profile is signed in on that pad, the lookup fails and the catch uses
                // "Player" plus the enum name, for example "Player Two".
                bestTime.Gamertag = Gamer.SignedInGamers[Input.LastUsedPlayerIndex].Gamertag;
            }
            catch
            {
                bestTime.Gamertag = "Player " + Input.LastUsedPlayerIndex.ToString();
            }
            // Integer division drops partial seconds: if FramesPerSecond is 60, 3725 frames gives
            // 62 seconds.
            bestTime.TimeTotalSeconds = timeFrames / GameInstance.FramesPerSecond;
            for (int BestTimeIndex = 0; BestTimeIndex < BestTimes.Count; BestTimeIndex++)
            {
                if (bestTime.TimeTotalSeconds < BestTimes[BestTimeIndex].TimeTotalSeconds)
                {
                    BestTimes.Insert(BestTimeIndex, bestTime);
                    // Inserting into a full list of 10 makes 11 entries, so the last and slowest
                    // one is removed.
                    if (BestTimes.Count > Constants.MaxBestTimesCount)
                    {
                        BestTimes.RemoveAt(BestTimes.Count - 1);
                    }
                    SaveBestTimes();
                    return true;
                }
            }
            // A time slower than every stored one is still appended while fewer than
            // MaxBestTimesCount entries exist, so an empty list always takes it.
            if (BestTimes.Count < Constants.MaxBestTimesCount)
            {
                BestTimes.Add(bestTime);
                SaveBestTimes();
                return true;
            }
            return false;
        }
    }
}
