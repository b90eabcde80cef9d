// Stand-in for the Java class org.hive.foundation.dialogs.ShareDialog of the Hive Android plug-in:
// no share sheet, gallery or Instagram here. Whatever is shared or saved is written into the Shared
// folder under Application.persistentDataPath (gallery saves into Shared/<album>), and the result
// goes to the callback proxy at once: onComplete(result) for a share, onComplete(result, path) for a
// gallery save (results as Hive's SharingResult: 1 Ok, 3 Failed, 101 EmptyRequest). The gallery
// permission is kept in memory: not granted until requested, then granted.
using System.IO;
using UnityEngine;

namespace org.hive.foundation.dialogs
{
    [JavaClass("org.hive.foundation.dialogs.ShareDialog")]
    public static class ShareDialog
    {
        private const int Ok = 1;
        private const int Failed = 3;
        private const int EmptyRequest = 101;
        private const int PermissionGranted = 1;
        private static bool _permissionGranted;

        static ShareDialog()
        {
            PlayerLoop.Resetting += () => _permissionGranted = false;
        }

        private static string SharedFolder
        {
            get { return Foundation.DataFolder("Shared"); }
        }

        public static void shareTextAndImageData(string caption, string text, byte[] imageData, AndroidJavaProxy callback)
        {
            var file = imageData == null ? null : WriteImage(imageData, SharedFolder, null);
            Complete(callback, Share(caption, text, file, imageData == null));
        }

        public static void shareTextAndFileAtPath(string caption, string text, string path, string contentType, AndroidJavaProxy callback)
        {
            var file = path == null ? null : CopyFile(path, SharedFolder);
            Complete(callback, path != null && file == null ? Failed : Share(caption, text, file, path == null));
        }

        public static void saveImageDataToGallery(byte[] imageData, string album, string outputPath, AndroidJavaProxy callback)
        {
            var file = imageData == null ? null : WriteImage(imageData, GalleryFolder(album), outputPath);
            callback?.Invoke("onComplete", new object[] { file != null ? Ok : Failed, file });
        }

        public static void saveVideoFileToGallery(string path, string album, AndroidJavaProxy callback)
        {
            var file = CopyFile(path, GalleryFolder(album));
            callback?.Invoke("onComplete", new object[] { file != null ? Ok : Failed, file });
        }

        public static bool shareImageDataToInstagram(byte[] imageData)
        {
            return imageData != null && Share(null, "Instagram", WriteImage(imageData, SharedFolder, null), false) == Ok;
        }

        public static bool shareVideoFileToInstagram(string path)
        {
            var file = CopyFile(path, SharedFolder);
            return file != null && Share(null, "Instagram", file, false) == Ok;
        }

        public static bool checkPermissions()
        {
            return _permissionGranted;
        }

        public static void requestPermissions(AndroidJavaProxy callback)
        {
            // On Android a permission request shows the system prompt, the user may deny it, and
            // the answer arrives later; this stub shows no prompt, always grants, and calls back
            // before returning.
            _permissionGranted = true;
            callback?.Invoke("onComplete", new object[] { PermissionGranted });
        }

        private static int Share(string caption, string text, string file, bool textOnly)
        {
            if (textOnly && string.IsNullOrEmpty(text))
                return EmptyRequest;
            var uri = file == null ? "" : " content://" + Foundation.FileProviderAuthorities + "/" + Path.GetFileName(file);
            Debug.Log("ShareDialog: shared " + (caption == null ? "" : caption + ": ") + text + uri);
            return Ok;
        }

        private static void Complete(AndroidJavaProxy callback, int result)
        {
            callback?.Invoke("onComplete", new object[] { result });
        }

        private static string GalleryFolder(string album)
        {
            return string.IsNullOrEmpty(album) ? SharedFolder : Foundation.DataFolder(Path.Combine("Shared", album));
        }

        private static string WriteImage(byte[] imageData, string folder, string outputPath)
        {
            var path = string.IsNullOrEmpty(outputPath) ? Foundation.NewFile(folder, "image", IsJpeg(imageData) ? ".jpg" : ".png") : outputPath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, imageData);
            return path;
        }

        private static bool IsJpeg(byte[] data)
        {
            return data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8;
        }

        private static string CopyFile(string path, string folder)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            var target = Foundation.NewFile(folder, Path.GetFileNameWithoutExtension(path), Path.GetExtension(path));
            File.Copy(path, target);
            return target;
        }
    }
}
