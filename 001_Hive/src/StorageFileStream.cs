/*
 * A FileStream tied to a storage name. Create writes the temp variant, truncating any earlier one,
 * and activates it on Close; Open reads a chosen variant and does nothing extra on Close.
 */
using System.IO;

public class StorageFileStream : FileStream
{
    private string _filename;
    private bool _activateOnClose;

    private StorageFileStream(string path, FileMode mode, FileAccess access) : base(path, mode, access)
    {
    }

    public static StorageFileStream Create(string name)
    {
        string fullPath = Storage.GetFilePath(name, StorageScope.Temp);

        return new StorageFileStream(
            fullPath,
            FileMode.Create,
            FileAccess.Write)
        {
            _filename = name,
            _activateOnClose = true
        };
    }

    public static StorageFileStream Open(string name, StorageScope scope = StorageScope.Active)
    {
        string fullPath = Storage.GetFilePath(name, scope);

        return new StorageFileStream(
            fullPath,
            FileMode.Open,
            FileAccess.Read)
        {
            _filename = name,
            _activateOnClose = false
        };
    }

    public override void Close()
    {
        base.Close();
        if (_activateOnClose)
        {
            Storage.Activate(_filename);
            // Cleared after activating, so a second Close (for example from a disposing wrapper)
            // does not swap the files again.
            _activateOnClose = false;
        }
    }
}
