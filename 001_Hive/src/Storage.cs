/*
 * Keeps named files under the platform's internal storage path in three variants: the active file,
 * a backup with "_old" before the extension and a temp file with "_tmp". Writers go through
 * StorageFileStream.Create, which fills the temp file, and closing that stream calls Activate,
 * which turns the current active file into the backup and the temp file into the active one.
 * Loaders try the active file first and fall back to the backup when it is missing or fails to
 * parse, reporting each failure through optional callbacks. The whole-name Copy, Move and Delete
 * carry the backup along with the active file, while the scope overloads touch a single variant.
 */
using System;
using Hive;
using UnityEngine;

public static class Storage
{
    /// <summary>
    /// Maps a logical name to its variant file name and keeps any directory part. Example:
    /// "saves/profile.json" stays as it is for Active, becomes "saves/profile_old.json" for Backup
    /// and "saves/profile_tmp.json" for Temp. A name with no directory combines with an empty
    /// directory and stays bare.
    /// </summary>
    public static string GetFileName(string name, StorageScope scope = StorageScope.Active)
    {
        switch (scope)
        {
            case StorageScope.Active:
                return name;
            case StorageScope.Backup:
            {
                string dir = System.IO.Path.GetDirectoryName(name);
                string fn = System.IO.Path.GetFileNameWithoutExtension(name) + "_old" + System.IO.Path.GetExtension(name);
                return System.IO.Path.Combine(dir, fn);
            }
            case StorageScope.Temp:
            {
                string dir = System.IO.Path.GetDirectoryName(name);
                string fn = System.IO.Path.GetFileNameWithoutExtension(name) + "_tmp" + System.IO.Path.GetExtension(name);
                return System.IO.Path.Combine(dir, fn);
            }
            default:
                throw new NotSupportedException(
                    string.Format("StorageScope '{0}' is not supported.", scope.ToString())
                );
        }
    }

    public static string GetFilePath(string name, StorageScope scope = StorageScope.Active)
    {
        name = GetFileName(name, scope);
        // The result is relative to HiveFoundation.Instance.InternalStoragePath, so every other
        // method here resolves names against that one root.
        return System.IO.Path.Combine(HiveFoundation.Instance.InternalStoragePath, name);
    }

    public static bool FileExists(string name)
    {
        // A backup on its own counts as existing, because Load can still fall back to it when the
        // active file is gone.
        return
            System.IO.File.Exists(GetFilePath(name)) ||
            System.IO.File.Exists(GetFilePath(name, StorageScope.Backup));
    }

    public static bool FileExists(string name, StorageScope scope)
    {
        return System.IO.File.Exists(GetFilePath(name, scope));
    }

    public static void Copy(string srcName, string dstName, bool overwrite = false)
    {
        string srcFilename = GetFilePath(srcName);
        string dstFilename = GetFilePath(dstName);
        // File.Copy throws if the source active file is missing, or if the destination exists and
        // overwrite is false, and it does so before any backup is touched.
        System.IO.File.Copy(srcFilename, dstFilename, overwrite);
        srcFilename = GetFilePath(srcName, StorageScope.Backup);
        dstFilename = GetFilePath(dstName, StorageScope.Backup);

        // Mirrors the backup state. If the source has no backup, a stale destination backup is
        // removed so it can't later be loaded as a fallback for the copied data.
        if (System.IO.File.Exists(srcFilename))
        {
            System.IO.File.Copy(srcFilename, dstFilename, true);
        }
        else if (System.IO.File.Exists(dstFilename))
        {
            System.IO.File.Delete(dstFilename);
        }
    }

    public static void Copy(string srcName, StorageScope srcScope, string dstName, StorageScope dstScope, bool overwrite = false)
    {
        string srcFilename = GetFilePath(srcName, srcScope);
        string dstFilename = GetFilePath(dstName, dstScope);
        System.IO.File.Copy(srcFilename, dstFilename, overwrite);
    }

    public static void Move(string srcName, string dstName)
    {
        string srcFilename = GetFilePath(srcName);
        string dstFilename = GetFilePath(dstName);
        // File.Move throws if the destination active file already exists, so this overload needs a
        // free destination name.
        System.IO.File.Move(srcFilename, dstFilename);
        
        srcFilename = GetFilePath(srcName, StorageScope.Backup);
        dstFilename = GetFilePath(dstName, StorageScope.Backup);
        // The old destination backup is removed first so the source backup can move in. This also
        // means no backup unrelated to the moved data stays behind when the source has none.
        if (System.IO.File.Exists(dstFilename))
        {
            System.IO.File.Delete(dstFilename);
        }
        if (System.IO.File.Exists(srcFilename))
        {
            System.IO.File.Move(srcFilename, dstFilename);
        }
    }

    /// <summary>
    /// Moves one variant onto another and returns false instead of throwing in two cases: the
    /// source is missing, or the destination exists and overwrite is false.
    /// </summary>
    public static bool Move(string srcName, StorageScope srcScope, string dstName, StorageScope dstScope, bool overwrite = false)
    {
        string srcFilename = GetFilePath(srcName, srcScope);
        string dstFilename = GetFilePath(dstName, dstScope);
        if (!System.IO.File.Exists(srcFilename)) { return false; }

        if (System.IO.File.Exists(dstFilename))
        {
            if (!overwrite) { return false; }
            System.IO.File.Delete(dstFilename);
        }

        System.IO.File.Move(srcFilename, dstFilename);
        return true;
    }

    /// <summary>
    /// Removes the active file and its backup; the temp variant is left alone.
    /// </summary>
    public static void Delete(string name)
    {
        string filename = GetFilePath(name);
        string backupFilename = GetFilePath(name, StorageScope.Backup);

        if (System.IO.File.Exists(filename))
        {
            System.IO.File.Delete(filename);
        }
        if (System.IO.File.Exists(backupFilename))
        {
            System.IO.File.Delete(backupFilename);
        }
    }

    public static void Delete(string name, StorageScope scope)
    {
        string filename = GetFilePath(name, scope);

        if (System.IO.File.Exists(filename))
        {
            System.IO.File.Delete(filename);
        }
    }

    /// <summary>
    /// Order matters: the current active file must move to the backup slot before the temp file can
    /// take its place. If no temp file exists, the first move still runs and the data is left only
    /// in the backup, which Load then falls back to.
    /// </summary>
    public static void Activate(string name)
    {
        Move(name, StorageScope.Active, name, StorageScope.Backup, true);
        Move(name, StorageScope.Temp, name, StorageScope.Active, true);
    }

    /// <summary>
    /// The stream writes the temp file, and closing it activates that file.
    /// </summary>
    private static void Save(string name, Action<StorageFileStream> action)
    {
        StorageFileStream stream = StorageFileStream.Create(name);
        action(stream);
        stream.Close();
    }

    /// <summary>
    /// Combines the per-scope codes: 0 means loaded, 1 missing and 2 failed. The backup is tried
    /// only when the active load did not succeed, and the method returns true if the backup loads
    /// or is missing too. Example: a corrupted active file (2) with no backup (1) returns true,
    /// while a missing active file with a corrupted backup returns false. The action may already
    /// have run partly on a bad active file before the backup pass, so callers use the failure
    /// callbacks to undo partial results.
    /// </summary>
    private static bool Load(string name, Action<StorageFileStream> action, Action<Exception> onFailedToLoadActive = null, Action<Exception> onFailedToLoadBackup = null)
    {
        int result = Load(name, StorageScope.Active, action, onFailedToLoadActive);
        return result == 0 || Load(name, StorageScope.Backup, action, onFailedToLoadBackup) < 2;
    }

    private static int Load(string name, StorageScope scope, Action<StorageFileStream> action, Action<Exception> onError = null)
    {
        // Code 1 means the variant does not exist, and action is not invoked.
        if (!FileExists(name, scope)) { return 1; }
        StorageFileStream stream = null;

        try
        {
            stream = StorageFileStream.Open(name, scope);
            action.Invoke(stream);
            stream.Close();
            Debug.LogFormat("File '{0}' is loaded", name);
            return 0;
        }
        catch (NotSupportedException e)
        {
            // A NotSupportedException is not treated as corruption. The stream is closed and the
            // exception propagates out of both Load methods, so the backup is not tried.
            if (stream != null)
            {
                stream.Close();
            }

            throw e;
        }
        catch (Exception e)
        {
            // Any other exception marks this variant as corrupted: it is logged, onError is
            // invoked, and code 2 lets the caller try the next variant.
            Debug.LogErrorFormat("File '{0}' is corrupted. Take a look to the next message for more information", name);
            Debug.LogException(e);
            if (stream != null)
            {
                stream.Close();
            }

            if (onError != null)
            {
                onError(e);
            }

            return 2;
        }
    }

    public static void SaveBinary(string name, IBinarySerializable instance)
    {
        // A null instance deletes the stored file and its backup instead of writing anything.
        if (instance != null)
        {
            StorageFileStream stream = StorageFileStream.Create(name);
            // Disposing the BinaryWriter closes the underlying stream, and that close already runs
            // the activation. The flag reset in StorageFileStream.Close keeps the explicit Close
            // below from activating a second time.
            using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream))
            {
                instance.Serialize(writer);
            }
            stream.Close();
        }
        else
        {
            Delete(name);
        }
    }

    public static bool LoadBinary(string name, IBinarySerializable instance, Action<Exception> onFailedToLoadActive = null, Action<Exception> onFailedToLoadBackup = null)
    {
        return Load(name, stream =>
            {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream))
                {
                    instance.Deserialize(reader, -1);
                }
            },
            onFailedToLoadActive,
            onFailedToLoadBackup
        );
    }

    public static void SaveXml(string name, IXmlSerializable instance)
    {
        if (instance != null)
        {
            StorageFileStream stream = StorageFileStream.Create(name);
            // By default XmlWriter.Create does not close the stream when the writer is disposed,
            // so the explicit Close after the using block is what activates the temp file.
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(stream))
            {
                instance.Serialize(writer);
            }
            stream.Close();
        }
        else
        {
            Delete(name);
        }
    }

    public static bool LoadXml(string name, IXmlSerializable instance, Action<Exception> onFailedToLoadActive = null, Action<Exception> onFailedToLoadBackup = null)
    {
        return Load(name, stream =>
        {
            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(stream))
            {
                instance.Deserialize(reader, -1);
            }
        }, onFailedToLoadActive, onFailedToLoadBackup);
    }

    public static void SaveXmlDocument(string name, IXmlDocumentSerializable instance)
    {
        if (instance != null)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            instance.Serialize(doc);
            StorageFileStream stream = StorageFileStream.Create(name);
            doc.Save(stream);
            stream.Close();
        }
        else
        {
            Delete(name);
        }
    }

    public static bool LoadXmlDocument(string name, IXmlDocumentSerializable instance, Action<Exception> onFailedToLoadActive = null, Action<Exception> onFailedToLoadBackup = null)
    {
        return Load(name, stream =>
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(stream);
            stream.Close();
            instance.Deserialize(doc);
        }, onFailedToLoadActive, onFailedToLoadBackup);
    }

    /// <summary>
    /// Returns a new binary formatter whatever the arguments are. name is passed by reference but
    /// never changed, so callers keep using the name they passed in.
    /// </summary>
    private static Hive.Json.IJsonFormatter GetJsonFormatter(ref string name, bool fallbackToBin = false)
    {
        return new Hive.Json.JsonBinaryFormatter();
    }

    public static void SaveJson(string name, Hive.Json.JsonNode node, Hive.Json.IJsonFormatter formatter = null)
    {
        if (node != null)
        {
            if (formatter == null)
            {
                formatter = GetJsonFormatter(ref name);
            }
            StorageFileStream stream = StorageFileStream.Create(name);
            formatter.Serialize(stream, node);
            stream.Close();
        }
        else
        {
            Delete(name);
        }
    }

    /// <summary>
    /// Forwards to the formatter overload and discards whether loading succeeded.
    /// </summary>
    public static void LoadJson(string name, Hive.Json.JsonNode node, Action<Exception> onFailedToLoadActive = null, Action<Exception> onFailedToLoadBackup = null)
    {
        LoadJson(name, node, null, onFailedToLoadActive, onFailedToLoadBackup);
    }

    public static void LoadJson(string name, Hive.Json.JsonNode node, Hive.Json.IJsonFormatter formatter, Action<Exception> onFailedToLoadActive = null, Action<Exception> onFailedToLoadBackup = null)
    {
        if (node == null) { return; }
        if (formatter == null)
        {
            formatter = GetJsonFormatter(ref name, true);
        }

        // Deserialized content is merged into the caller's node with AddRange rather than
        // replacing it. Data from a partly read active file can therefore remain unless the
        // failure callbacks clear the node.
        Load(name, stream =>
        {
            Hive.Json.JsonNode data = formatter.Deserialize(stream);
            if (data != null)
            {
                node.AddRange(data);
            }
        }, onFailedToLoadActive, onFailedToLoadBackup);
    }

    public static Hive.Json.JsonNode LoadJson(string name)
    {
        return LoadJson(name, (Hive.Json.IJsonFormatter)null);
    }

    public static Hive.Json.JsonNode LoadJson(string name, Hive.Json.IJsonFormatter formatter)
    {
        Hive.Json.JsonNode node = null;
        if (formatter == null)
        {
            formatter = GetJsonFormatter(ref name, true);
        }
        
        // node is assigned only when Deserialize returns, so the result is null when no variant
        // could be read.
        Load(name, stream =>
            {
                node = formatter.Deserialize(stream);
            }, 
            e => { if (node != null) { node.Clear(); } }, 
            e => { if (node != null) { node.Clear(); } }
        );

        return node;
    }
}
