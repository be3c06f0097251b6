// Stand-in for Microsoft.Xna.Framework.Storage, the Xbox 360 storage device. The device is this machine's
// disk: a container is a folder named after it under the local application data folder (XDG_DATA_HOME).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected { get { return true; } }

        public StorageContainer OpenContainer(string TitleName)
        {
            return new StorageContainer(TitleName);
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path { get; private set; }

        public StorageContainer(string TitleName)
        {
            Path = System.IO.Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), TitleName);
            Directory.CreateDirectory(Path);
        }

        public void Dispose()
        {
        }
    }
}
