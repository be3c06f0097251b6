// Stand-in for Microsoft.Xna.Framework.GamerServices, the Xbox 360 Guide with its sign-in and marketplace,
// which exist only on the console. It is not rebuilt: nobody is signed in, the game is an unpaid trial,
// message boxes are written to the console and there is no marketplace to buy from.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game Game) : base(Game)
        {
        }
    }

    public enum MessageBoxIcon
    {
        Error
    }

    public static class Guide
    {
        public static bool IsVisible { get { return false; } }

        // The game is not paid for; only a test's own call switches it to the full game.
        public static bool IsTrialMode { get; internal set; } = true;

        public static IAsyncResult BeginShowMessageBox(string Title, string Text, IEnumerable<string> Buttons,
            int FocusButton, MessageBoxIcon Icon, AsyncCallback Callback, object State)
        {
            Console.WriteLine(Title + ": " + Text);
            return Task.FromResult<int?>(FocusButton);
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(int SizeInBytes, int DirectoryCount,
            AsyncCallback Callback, object State)
        {
            return Task.FromResult(new StorageDevice());
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult Result)
        {
            return ((Task<StorageDevice>)Result).Result;
        }

        public static void ShowMarketplace(PlayerIndex PlayerIndex)
        {
            throw new InvalidOperationException("There is no marketplace on this machine.");
        }
    }

    public class SignedInGamer
    {
        public string Gamertag;
    }

    public class SignedInGamerCollection
    {
        // Nobody is signed in.
        public SignedInGamer this[PlayerIndex PlayerIndex] { get { return null; } }
    }

    public static class Gamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }
}
