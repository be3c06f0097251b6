using System;
using System.IO;
using Xunit;

namespace PrineRen.Tests
{
    // One real MyGame for all the tests: started once in a window under Xvfb, with its options and best
    // times in a temporary XDG_DATA_HOME, and run frame by frame until its storage device is in.
    public class GameFixture : IDisposable
    {
        public readonly MyGame Game;
        public readonly ECurrentMenu MenuAtStart;
        public readonly string[] MenuItemsAtStart;
        /// <summary>
        /// Created during field initialisation, before the constructor body runs, so the folder
        /// exists before XDG_DATA_HOME points at it.
        /// </summary>
        public readonly string DataFolder = Directory.CreateTempSubdirectory().FullName;

        public GameFixture()
        {
            // This must be set before MyGame is created so that options and best times are read
            // from and written to the temporary folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            Game = new MyGame();
            // Options stay null until the storage device is in. This gives up after 600 frames.
            for (int Frame = 0; Frame < 600 && Globals.Options == null; Frame++)
                Game.RunOneFrame();
            MenuAtStart = Globals.Menu.CurrentMenu;
            MenuItemsAtStart = MenuTexts();
        }

        public static string[] MenuTexts()
        {
            // Reads CGameMenu's private MenuItems list. Renaming that field or changing its type
            // breaks this cast.
            var Items = (System.Collections.Generic.List<SMenuItem>)typeof(CGameMenu)
                .GetField("MenuItems", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(Globals.Menu);
            return Items.ConvertAll(Item => Item.Text).ToArray();
        }

        public void Dispose()
        {
            Game.Dispose();
            Directory.Delete(DataFolder, true);
        }
    }

    /// <summary>
    /// Tests in one xUnit collection share this fixture and never run in parallel, which the static
    /// game state requires.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
