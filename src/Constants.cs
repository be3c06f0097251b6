/*
 * Fixed numbers shared across the game: screen and block sizes, card layout positions, volume
 * scaling, list limits, animation steps and input repeat timings. All are compile-time constants,
 * so a change needs a rebuild of every class that reads them.
 */
using System;

namespace PrineRen
{
    class Constants
    {
        public const int TrialMovementsLimit = 20;

        /// <summary>
        /// Combined with the minor number into the version text built by Texts.LoadEnglish: 1 and 0
        /// give "Version 1.0".
        /// </summary>
        public const int GameVersionMajor = 1;

        public const int GameVersionMinor = 0;

        /// <summary>
        /// At 40 pixels per block, the 1280x720 screen is 32 blocks wide and 18 blocks high.
        /// </summary>
        public const int ScreenWidth = 1280;

        public const int ScreenHeight = 720;

        public const int BlockSize = 40;

        public const int VerticalSafeArea = 60;

        /// <summary>
        /// Volume options are stored as a bar count, and COptions divides by this value to turn the
        /// count into a fraction; it is also the default bar count.
        /// </summary>
        public const int TotalVolumeBars = 30;

        public const float SoundEffectBaseVolume = 0.5f;

        public const float MediaPlayerBaseVolume = 0.2f;

        /// <summary>
        /// AddBestTimeAndSave drops the slowest entry once the list grows past this many.
        /// </summary>
        public const int MaxBestTimesCount = 10;

        public const int ScoreboardX = 325;

        public const int CardWidth = 92;

        public const int CardHeight = 124;

        public const int CardSeparation = 24;

        public const int PileSeparation = 40;

        public const int CellSeparation = 30;

        public const int FoundationSeparation = 30;

        public const int FirstCardRank = 1;

        /// <summary>
        /// With ranks running from 1 to 13, an ace is 1 and a king is 13.
        /// </summary>
        public const int LastCardRank = 13;

        public const int LastPileIndex = 7;

        public const int LastFoundationIndex = 3;

        public const int LastCellIndex = 3;

        public const int StockX = 594;

        public const int StockY = 536;

        public const int CellsY = 60;

        public const int FoundationsY = 60;

        public const int PilesX = 132;

        public const int PilesY = 204;

        public const int WasteX = 264;

        public const int WasteY = 60;

        /// <summary>
        /// A step of pi/20 radians takes 40 steps to turn a full circle.
        /// </summary>
        public const double AnimationAngleVelocity = Math.PI / 20.0;

        public const double CursorAnimationRadius = 5;

        public const double MenuAnimationRadius = 2;

        public const int WaitToRepeatKeyLongPause = 25;

        public const int WaitToRepeatKeyShortPause = 10;

        public const int MenuWaitToRepeatKeyLongPause = 25;

        public const int MenuWaitToRepeatKeyMediumPause = 10;

        public const int MenuWaitToRepeatKeyShortPause = 5;

        public const int AutoMovingIntervalFrames = 30;

        public const int ShowAcesMinFrames = 30;
    }
}
