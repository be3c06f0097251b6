/*
 * Checks the menus against the fixture's real game: saved options and best times in its data
 * folder, the trial's limits and ads, help pages, exit, sound volume and the playlist. Several
 * tests switch Guide.IsTrialMode off to reach full-game features. Message boxes only reach
 * Console.Out here, so ConsoleOutput catches what a Press writes. The exit test reads Game's
 * private _shouldExit flag and clears it afterwards so the shared game keeps running, and the
 * playlist test waits on the real MediaPlayer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace PrineRen.Tests
{
    public class MenuTests : GameTest
    {
        public MenuTests(GameFixture Fixture) : base(Fixture)
        {
        }

        string SavedFile(string Name)
        {
            // The fixture points XDG_DATA_HOME at DataFolder, which .NET on Linux uses for
            // LocalApplicationData, and StorageContainer makes a folder named after the title
            // under it.
            return Path.Combine(Fixture.DataFolder, Texts.GameName, Name);
        }

        static string ConsoleOutput(Action Action)
        {
            // The finally puts the original writer back even if Action throws, so later console
            // output still goes where it did before.
            TextWriter Original = Console.Out;
            StringWriter Output = new StringWriter();
            Console.SetOut(Output);
            try
            {
                Action();
            }
            finally
            {
                Console.SetOut(Original);
            }
            return Output.ToString();
        }

        [Fact]
        public void AWonGameShowsTheTimeAndKeepsItAmongTheTenBestTimes()
        {
            // In the full game a win is timed and kept; the list starts full with ten times, from
            // 10 to 100 seconds.
            Guide.IsTrialMode = false;
            Globals.Options.AutomaticMovesEnabled = false;
            Globals.BestTimes = Enumerable.Range(1, 10).Select(I => new CBestTime { TimeTotalSeconds = I * 10, Gamertag = "Earlier" }).ToList();
            Arrange();
            Foundation(0, "C", 13);
            Foundation(1, "D", 13);
            Foundation(2, "H", 13);
            Foundation(3, "S", 12);
            Gameplay.Cells[0] = Card("S13");
            // The clock starts at 35 seconds and the win is recorded as 36. That time goes in
            // fourth, after 10, 20 and 30, and pushes 100 off the full list.
            Gameplay.TimeFrames = 35 * Fixture.Game.FramesPerSecond;
            Cursor.GoToCell(0);
            Press(Y);
            Wait();
            Assert.Equal(ECurrentMenu.Congratulations, Globals.Menu.CurrentMenu);
            Assert.Equal("0:00:36", Gameplay.GetTimeStringFromFrames(Gameplay.TimeFrames));
            Assert.True(Private<bool>(Globals.Menu, "CongratulationsMenuNewBestTime"));
            int[] Expected = { 10, 20, 30, 36, 40, 50, 60, 70, 80, 90 };
            Assert.Equal(Expected, Globals.BestTimes.Select(Time => Time.TimeTotalSeconds));
            // With nobody signed in, the new time is named Player One.
            Assert.Equal("Player One", Globals.BestTimes[3].Gamertag);
            // Clearing the list and loading it again shows the new times were written to disk.
            Globals.BestTimes = null;
            Globals.LoadBestTimes();
            Assert.Equal(Expected, Globals.BestTimes.Select(Time => Time.TimeTotalSeconds));

            // 95 seconds is slower than all ten kept times, so nothing is added and the call
            // returns false.
            Assert.False(Globals.AddBestTimeAndSave(95 * Fixture.Game.FramesPerSecond));
            Assert.Equal(10, Globals.BestTimes.Count);

            // A on Congratulations ends the game, so the main menu offers New Game again.
            Press(A);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
            Assert.Equal(EGameplayState.NoGame, Gameplay.GameplayState);
            Assert.Equal("New Game", GameFixture.MenuTexts()[0]);
        }

        [Fact]
        public void TheTrialStopsAfter20MovesAndOffersTheMarketplaceThatRefuses()
        {
            // Each move counts toward the trial limit even though Back undoes it; the move past
            // the limit opens the ad instead.
            Globals.Options.AutomaticMovesEnabled = false;
            Arrange("D5 S9 H8");
            Cursor.GoToPile(0);
            for (int Move = 0; Move < Constants.TrialMovementsLimit; Move++)
            {
                Press(X);
                Wait();
                Press(Back);
            }
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
            Press(X);
            Assert.Equal(ECurrentMenu.DemoAdForMovementLimit, Globals.Menu.CurrentMenu);
            // Buying is refused: the can't-buy message box text appears on the console and the ad
            // stays open.
            Assert.Contains(Texts.CantBuyMessageBox_Text, ConsoleOutput(() => Press(A)));
            Assert.Equal(ECurrentMenu.DemoAdForMovementLimit, Globals.Menu.CurrentMenu);
            // B leaves the ad for the main menu and ends the game.
            Press(B);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
            Assert.Equal(EGameplayState.NoGame, Gameplay.GameplayState);

            // In the trial, Down, Down, A on the main menu opens an ad rather than the best times;
            // after B, Down, A the purchase is refused again and the main menu is shown.
            Press(Down, Down, A);
            Assert.Equal(ECurrentMenu.DemoAdForHighScores, Globals.Menu.CurrentMenu);
            Press(B, Down);
            Assert.Contains(Texts.CantBuyMessageBox_Text, ConsoleOutput(() => Press(A)));
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);

            // Once the trial is off, the next frame closes the movement-limit ad and play goes on.
            Globals.Menu.LoadDemoAdForMovementLimitMenu();
            Guide.IsTrialMode = false;
            Frame(None);
            Assert.Equal(ECurrentMenu.None, Globals.Menu.CurrentMenu);
        }

        [Fact]
        public void OptionsAreChangedInTheMenuAndReadBackAtTheNextStart()
        {
            // Without Options.dat, LoadOptions has nothing to read, so the test starts from the
            // game's defaults.
            File.Delete(SavedFile("Options.dat"));
            Globals.LoadOptions();
            Press(Down, Down, Down, A);
            Assert.Equal(ECurrentMenu.Options, Globals.Menu.CurrentMenu);
            Press(A);
            Assert.Equal(ECurrentMenu.Background, Globals.Menu.CurrentMenu);
            Press(Left, Up, A);
            Assert.Equal(ECurrentMenu.Options, Globals.Menu.CurrentMenu);
            Assert.Equal("Background4", Globals.Options.BackgroundFileName);
            // The chosen name maps to the texture at Backgrounds[3, 0], and the option holds that
            // same object.
            Assert.Same(Textures.Backgrounds[3, 0].Texture, Globals.Options.BackgroundTexture);

            Press(Down, Left, Right, Right);
            Assert.Equal(Constants.TotalVolumeBars, Globals.Options.SoundVolumeBars);
            // One Left each leaves 29 bars for sound and music, and both volumes follow as the
            // base volume times 29 / 30.
            Press(Left, Down, Left);
            Assert.Equal(Constants.SoundEffectBaseVolume * 29 / 30, SoundEffect.MasterVolume, 5);
            Assert.Equal(Constants.MediaPlayerBaseVolume * 29 / 30, MediaPlayer.Volume, 5);

            Press(Down, A);
            // A on this line doesn't toggle automatic moves; Right turns them on, and the Left
            // that follows turns them back off.
            Assert.False(Globals.Options.AutomaticMovesEnabled);
            Press(Right);
            Assert.True(Globals.Options.AutomaticMovesEnabled);
            // The presses that follow leave cursor animation and vibration off, and the last A
            // returns to the main menu; the options are then read back from disk.
            Press(Left, Down, A, Down, Right, Down, A);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);

            // MasterVolume is set to 1 first, so only LoadOptions can bring it back to 29 / 30 of
            // the base.
            SoundEffect.MasterVolume = 1;
            Globals.LoadOptions();
            Assert.Equal("Background4", Globals.Options.BackgroundFileName);
            Assert.Same(Textures.Backgrounds[3, 0].Texture, Globals.Options.BackgroundTexture);
            Assert.Equal((29, 29), (Globals.Options.SoundVolumeBars, Globals.Options.MusicVolumeBars));
            Assert.Equal((false, false, false), (Globals.Options.AutomaticMovesEnabled, Globals.Options.CursorAnimationEnabled, Globals.Options.VibrationEnabled));
            Assert.Equal(Constants.SoundEffectBaseVolume * 29 / 30, SoundEffect.MasterVolume, 5);
        }

        [Fact]
        public void BestTimesListsTheSavedTimesInTheFullGame()
        {
            Guide.IsTrialMode = false;
            // The main menu is rebuilt because the constructor built it while the trial was still
            // on.
            Globals.Menu.LoadMainMenu();
            Globals.BestTimes = new List<CBestTime> { new CBestTime { TimeTotalSeconds = 75, Gamertag = "Player One" } };
            Globals.SaveBestTimes();
            Globals.LoadBestTimes();
            Assert.Equal(75, Globals.BestTimes.Single().TimeTotalSeconds);
            Press(Down, A);
            Assert.Equal(ECurrentMenu.BestTimes, Globals.Menu.CurrentMenu);
            Press(B);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);

            // A file that doesn't hold a list of times loads as an empty list, and saving over it
            // works again.
            File.WriteAllText(SavedFile("BestTimes.dat"), "not a list of times");
            Globals.LoadBestTimes();
            Assert.Empty(Globals.BestTimes);
            Globals.BestTimes.Add(new CBestTime { TimeTotalSeconds = 90, Gamertag = "Player One" });
            Globals.SaveBestTimes();
            Globals.LoadBestTimes();
            Assert.Equal(90, Globals.BestTimes.Single().TimeTotalSeconds);
        }

        [Fact]
        public void HelpPagesAndCreditsGoForwardAndBack()
        {
            // Help has two pages: A goes forward, B goes back, and A on the last page returns to
            // the main menu.
            Press(Down, Down, Down, Down, A);
            Assert.Equal(ECurrentMenu.HelpControls, Globals.Menu.CurrentMenu);
            Press(A);
            Assert.Equal(ECurrentMenu.HelpRules, Globals.Menu.CurrentMenu);
            Press(B);
            Assert.Equal(ECurrentMenu.HelpControls, Globals.Menu.CurrentMenu);
            Press(A, A);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
            // Credits are the sixth main-menu item, and B closes them.
            Press(Down, Down, Down, Down, Down, A);
            Assert.Equal(ECurrentMenu.Credits, Globals.Menu.CurrentMenu);
            Press(B);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
        }

        [Fact]
        public void ExitEndsTheGameAfterTheSelectSoundAndAsksFirstDuringAGame()
        {
            // The private _shouldExit flag of Game is read, so the test can see an exit was asked
            // for while the shared game goes on.
            FieldInfo ShouldExit = typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
            bool ExitsOnceTheSoundStops()
            {
                // The flag must still be clear right after the press and be set within 3 seconds
                // of frames run every 20 ms. It is cleared again so the shared game keeps running.
                bool AtOnce = (bool)ShouldExit.GetValue(Fixture.Game);
                Stopwatch Clock = Stopwatch.StartNew();
                while (!(bool)ShouldExit.GetValue(Fixture.Game) && Clock.ElapsedMilliseconds < 3000)
                {
                    Thread.Sleep(20);
                    Frame(None);
                }
                bool Exits = (bool)ShouldExit.GetValue(Fixture.Game);
                ShouldExit.SetValue(Fixture.Game, false);
                return !AtOnce && Exits;
            }

            // Up from the first main-menu item wraps to the last one, Exit.
            Press(Up, A);
            Assert.True(ExitsOnceTheSoundStops());

            // A new CGameMenu replaces the one the first exit went through.
            Globals.Menu = new CGameMenu();
            Arrange("S13");
            Press(Start, Up, A);
            Assert.Equal(ECurrentMenu.ExitConfirmation, Globals.Menu.CurrentMenu);
            Press(B);
            Assert.Equal(ECurrentMenu.Main, Globals.Menu.CurrentMenu);
            // Up, A asks again, and the second A confirms.
            Press(Up, A, A);
            Assert.True(ExitsOnceTheSoundStops());
        }

        [Fact]
        public void TheSongsPlayInTurn()
        {
            // Starting on the last song, the playlist must wrap to the first song within 10
            // seconds, checked every 50 ms.
            Songs.CurrentSongIndex = Songs.Playlist.Count - 1;
            MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
            Stopwatch Clock = Stopwatch.StartNew();
            while ((MediaPlayer.Queue.ActiveSong != Songs.Playlist[0] || MediaPlayer.State != MediaState.Playing)
                && Clock.ElapsedMilliseconds < 10000)
                Thread.Sleep(50);
            Assert.Same(Songs.Playlist[0], MediaPlayer.Queue.ActiveSong);
            Assert.Equal(0, Songs.CurrentSongIndex);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }
    }
}
