/*
 * Checks through the shared game fixture that startup leaves a storage device, a 52-card deck, the
 * default background loaded, the expected main menu items and a per-variant data folder.
 */
using System.IO;
using Xunit;

namespace PrineRen.Tests
{
    /// <summary>
    /// Tests in the "Game" collection share one fixture and run one at a time rather than in
    /// parallel.
    /// </summary>
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture Fixture;

        public StartTests(GameFixture Fixture)
        {
            this.Fixture = Fixture;
        }

        [Fact]
        public void TheGameStartsOnTheMainMenuOfTheTrial()
        {
            Assert.NotNull(MyStorageDevice.Device);
            Assert.Equal(52, Gameplay.OriginalCards.Count);
            Assert.Equal("Background10", Globals.Options.BackgroundFileName);
            // Same, not Equal: the content manager caches loads by asset name, so this loaded
            // texture must be the instance the options already hold.
            Assert.Same(Fixture.Game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Background10"), Globals.Options.BackgroundTexture);
            Assert.Equal(ECurrentMenu.Main, Fixture.MenuAtStart);
            Assert.Equal(new[] { "New Game", "Unlock Full Game", "Best Times", "Options", "Help", "Credits", "Exit" }, Fixture.MenuItemsAtStart);
            Assert.True(Directory.Exists(Path.Combine(Fixture.DataFolder, "Classic FreeCell")));
        }
    }
}
