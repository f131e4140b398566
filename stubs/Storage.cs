// Stand-in for XNA's Microsoft.Xna.Framework.Storage (saved-game devices), which MonoGame does not
// have. One device: a real folder under the user's data folder ($XDG_DATA_HOME or ~/.local/share).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected { get { return true; } }

        /// <summary>Opens (creating it when new) the folder of the named container.</summary>
        public StorageContainer OpenContainer(string titleName)
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create);
            return new StorageContainer(Directory.CreateDirectory(System.IO.Path.Combine(root, titleName)).FullName);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path) { Path = path; }

        public string Path { get; }

        public void Dispose() { }
    }
}
