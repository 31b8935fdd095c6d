// Stand-in for Microsoft.Xna.Framework.Storage, which no served package holds: a container is a
// real folder, named after it, under the user's local data folder.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected { get { return true; } }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(titleName);
        }
    }

    public class StorageContainer : IDisposable
    {
        public StorageContainer(string titleName)
        {
            Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), titleName);
            Directory.CreateDirectory(Path);
        }

        public string Path { get; private set; }

        /// <summary>
        /// Files are written straight into the folder, so there is nothing left to commit.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
