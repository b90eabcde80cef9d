/*
 * Share and gallery front end. Static methods lazily create one platform implementation, either
 * Android or a variant for other platforms, convert textures to PNG bytes, and forward to abstract
 * Impl methods. The Android implementation calls static methods of a Java share-dialog class. It
 * wraps C# callbacks in AndroidJavaProxy objects whose onComplete methods receive integer codes,
 * which are cast to C# enums. Image and video assets remember the gallery id after a successful
 * save, so later saves report success without saving again.
 */
using System;
using System.IO;

using UnityEngine;
using UnityEngine.Events;

namespace Hive
{
    /// <summary>
    /// Sharing
    /// </summary>
    public abstract class Sharing
    {
        protected abstract bool SupportedImpl { get; }
        protected abstract void ShowDialogImpl(string text, byte[] imageData, ShareDialogOptions options, SharingResultDelegate callback);
        protected abstract void ShowDialogImpl(string text, string filePath, ShareDialogOptions options, SharingResultDelegate callback);
        protected abstract bool HasPermissionToGalleryImpl();
        protected abstract void RequestPermissionToGalleryImpl(GalleryPermissionDelegate callback);
        protected abstract ISharingAsset CreateSharingImageImpl(byte[] imageData, string album);
        protected abstract ISharingAsset CreateSharingVideoImpl(string path, string album);

        /// <summary>
        /// The first access throws if the foundation has not started. After creation the platform
        /// choice and the start check are not repeated.
        /// </summary>
        internal static Sharing Instance
        {
            get
            {
                if (_instance == null)
                {
                    HiveFoundation.AssertStarted();
                    if (UnityEngine.Application.platform == RuntimePlatform.Android)
                        _instance = new Sharing_Android();
                    else
                        _instance = new Sharing_Dummy();
                }
                return _instance;
            }
        }

        /// <summary>
        /// A null texture, or a texture whose encoding throws, yields null after logging. Callers
        /// treat null as "no image".
        /// </summary>
        protected static byte[] TextureToPng(Texture2D tex)
        {
            if (tex == null)
                return null;

            byte[] imageData = null;
            try
            {
                imageData = tex.EncodeToPNG();
            }
            catch (Exception exc)
            {
                Debug.LogException(exc);
            }
            return imageData;
        }

        #region Static access

        /// <summary>
        /// Determines whether sharing supported or not
        /// </summary>
        public static bool Supported { get { return Instance.SupportedImpl; } }

        /// <summary>
        /// Shows sharing dialog with a text OR a image
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="texture">Texture</param>
        /// <param name="options">Dialog options</param>
        /// <param name="callback">Result handler</param>
        public static void ShowDialog(string text, Texture2D texture = null, ShareDialogOptions options = ShareDialogOptions.None, SharingResultDelegate callback = null)
        {
            var imageData = TextureToPng(texture);
            // The dialog is skipped only when both text and image are missing; either one alone is
            // enough.
            if (string.IsNullOrEmpty(text) && imageData == null)
                return;

            Instance.ShowDialogImpl(text, imageData, options, callback);
        }

        /// <summary>
        /// Shows sharing dialog with a text OR a file (image/video)
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="filePath">File path</param>
        /// <param name="options">Dialog options</param>
        /// <param name="callback">Result handler</param>
        public static void ShowDialog(string text, string filePath, ShareDialogOptions options = ShareDialogOptions.None, SharingResultDelegate callback = null)
        {
            // Only emptiness is checked; a file path is passed on without checking that the file
            // exists.
            if (string.IsNullOrEmpty(text) && string.IsNullOrEmpty(filePath))
                return;

            Instance.ShowDialogImpl(text, filePath, options, callback);
        }

        /// <summary>
        /// Determines whether app already has permission to save image/video to the Gallery
        /// </summary>
        public static bool HasPermissionToGallery()
        {
            return Instance.HasPermissionToGalleryImpl();
        }

        /// <summary>
        /// Async request permission to save image/video to the Gallery
        /// </summary>
        public static void RequestPermissionToGallery(GalleryPermissionDelegate callback = null)
        {
            Instance.RequestPermissionToGalleryImpl(callback);
        }

        /// <summary>
        /// Creates an image asset
        /// </summary>
        /// <param name="texture">Image</param>
        /// <param name="album">Album name (will be used by Android and iOS only, null to skip)</param>
        /// <returns>ISharingAsset instance</returns>
        /// <seealso cref="ISharingAsset"/>
        public static ISharingAsset CreateSharingImage(Texture2D texture, string album = null)
        {
            var imageData = TextureToPng(texture);
            // Null image data from a failed encode is passed on as is.
            return Instance.CreateSharingImageImpl(imageData, album);
        }

        /// <summary>
        /// Creates an video asset
        /// </summary>
        /// <param name="path">Video file absolute path</param>
        /// <param name="album">Album name (will be used by Android and iOS only, null to skip)</param>
        /// <returns>ISharingAsset instance</returns>
        /// <seealso cref="ISharingAsset"/>
        public static ISharingAsset CreateSharingVideo(string path, string album)
        {
            return Instance.CreateSharingVideoImpl(path, album);
        }
        #endregion

        private static Sharing _instance = null;
    }

    internal class Sharing_Android : Sharing
    {
        /// <summary>
        /// The Java class handle is created when this type is first initialised, and all the static
        /// calls below share it.
        /// </summary>
        private static AndroidJavaClass _class = new AndroidJavaClass("org.hive.foundation.dialogs.ShareDialog");

        private class SharingResultDelegateProxy : AndroidJavaProxy
        {
            private readonly SharingResultDelegate _callback;

            /// <summary>
            /// The Java side calls onComplete by name, so the method name and signature must match
            /// the Java interface. The integer result is cast to SharingResult, so both sides must
            /// number results the same way.
            /// </summary>
            public SharingResultDelegateProxy(SharingResultDelegate callback) : base("org.hive.foundation.callbacks.AndroidCallbackProxy1")
            {
                _callback = callback;
            }

            void onComplete(int result)
            {
                if (_callback != null)
                    _callback((SharingResult)result);
            }
        }

        private class GalleryPermissionDelegateProxy : AndroidJavaProxy
        {
            private readonly GalleryPermissionDelegate _callback;

            public GalleryPermissionDelegateProxy(GalleryPermissionDelegate callback) : base("org.hive.foundation.dialogs.GalleryPermissionsCallback")
            {
                _callback = callback;
            }

            void onComplete(int permissionStatus)
            {
                if (_callback != null)
                    _callback((GalleryPermissionStatus) permissionStatus);
            }
        }

        /// <summary>
        /// Gallery saves report the saved asset's id as well as the result.
        /// </summary>
        internal delegate void GalleryResultDelegate(SharingResult result, string assetId);
        private class GalleryResultDelegateProxy : AndroidJavaProxy
        {
            private readonly GalleryResultDelegate _callback;

            public GalleryResultDelegateProxy(GalleryResultDelegate callback) : base("org.hive.foundation.dialogs.GalleryCallback")
            {
                _callback = callback;
            }

            void onComplete(int result, string uri)
            {
                if (_callback != null)
                    _callback((SharingResult)result, uri);
            }
        }

        private class SharingImageAsset : ISharingAsset
        {
            public string Caption { get; set; }
            public string Text { get; set; }

            public SharingImageAsset(byte[] imageData, string album)
            {
                _imageData = imageData;
                _album = album;
            }

            /// <summary>
            /// The options are not used on this path; caption, text and image bytes go to Java.
            /// </summary>
            public void Share(ShareDialogOptions options, SharingResultDelegate callback = null)
            {
                ShowDialog(Caption, Text, _imageData, result =>
                {
                    if (callback != null)
                        callback(result);
                });
            }

            public void Share(SharingResultDelegate callback = null)
            {
                Share(ShareDialogOptions.None, callback);
            }

            public void SaveToGallery(SharingResultDelegate callback = null)
            {
                // After one successful save, later calls report Ok at once without saving again. A
                // failed save leaves the id null, so the next call retries.
                if (_galleryUri != null)
                {
                    if (callback != null)
                        callback(SharingResult.Ok);

                    return;
                }

                // A null output path is passed, and the Java side decides where the file goes.
                SaveImageToGallery(_imageData, _album, null, (result, assetId) => 
                {
                    if (result == SharingResult.Ok)
                        _galleryUri = assetId;

                    if (callback != null)
                        callback(result);
                });
            }

            public void ShareToInstagram(bool openAppStore, SharingResultDelegate callback = null)
            {
                // The Instagram share is synchronous and returns whether it worked. Any failure is
                // reported to the callback as NotSupported, after the store page is opened if
                // requested.
                var isShared = ShareImageToInstagram(_imageData);
                if (openAppStore && !isShared)
                    OpenInstagramAppInGooglePlay();

                if (callback != null)
                    callback(isShared ? SharingResult.Ok : SharingResult.NotSupported);
            }

            public void ShareToInstagram(SharingResultDelegate callback = null)
            {
                ShareToInstagram(false, callback);
            }

            private readonly string _album;
            private readonly byte[] _imageData;

            private string _galleryUri;
        }

        private class SharingVideoAsset : ISharingAsset
        {
            public string Caption { get; set; }
            public string Text { get; set; }

            public SharingVideoAsset(string path, string album)
            {
                _path = path;
                _album = album;
            }

            public void Share(ShareDialogOptions options, SharingResultDelegate callback = null)
            {
                ShowDialog(Caption, Text, _path, "video/*", callback);
            }

            public void Share(SharingResultDelegate callback = null)
            {
                Share(ShareDialogOptions.None, callback);
            }

            public void SaveToGallery(SharingResultDelegate callback = null)
            {
                if (_galleryUri != null)
                {
                    if (callback != null)
                        callback(SharingResult.Ok);

                    return;
                }

                SaveVideoToGallery(_path, _album, (result, assetId) =>
                {
                    if (result == SharingResult.Ok)
                        _galleryUri = assetId;

                    if (callback != null)
                        callback(result);
                });
            }

            public void ShareToInstagram(bool openAppStore, SharingResultDelegate callback = null)
            {
                var isShared = ShareVideoToInstagram(_path);
                if (openAppStore && !isShared)
                    OpenInstagramAppInGooglePlay();

                if (callback != null)
                    callback(isShared ? SharingResult.Ok : SharingResult.NotSupported);
            }

            public void ShareToInstagram(SharingResultDelegate callback = null)
            {
                ShareToInstagram(false, callback);
            }

            private readonly string _album;
            private readonly string _path;

            private string _galleryUri;
        }

        private static string GetDataType(string path)
        {
            // Path.GetExtension gives "" for a path without an extension and null for a null path.
            // Both fall to the default case.
            var extension = Path.GetExtension(path);
            if (extension != null)
                extension = extension.TrimStart('.');
            switch (extension)
            {
                case "txt":
                    return "text/plain";
                case "png":
                    return "image/png";
                case "jpg":
                case "jpeg":
                    return "image/jpeg";
                case "avi":
                case "mp4":
                    return "video/mp4";
                default:
                    Debug.LogFormat("Failed to determine MIME type associated with '{0}' file extension.", extension);
                    break;
            }

            return "*/*";
        }

        #region Import
        internal static void ShowDialog(string caption, string text, byte[] imageData, SharingResultDelegate callback)
        {
            // A new proxy is created for each call and holds the callback until Java invokes it.
            _class.CallStatic("shareTextAndImageData", caption, text, imageData, new SharingResultDelegateProxy(callback));
        }

        internal static void ShowDialog(string caption, string text, string path, string contentType, SharingResultDelegate callback)
        {
            _class.CallStatic("shareTextAndFileAtPath", caption, text, path, contentType, new SharingResultDelegateProxy(callback));
        }

        internal static void SaveImageToGallery(byte[] imageData, string album, string outputPath, GalleryResultDelegate callback)
        {
            _class.CallStatic("saveImageDataToGallery", imageData, album, outputPath, new GalleryResultDelegateProxy(callback));
        }

        internal static void SaveVideoToGallery(string path, string album, GalleryResultDelegate callback)
        {
            _class.CallStatic("saveVideoFileToGallery", path, album, new GalleryResultDelegateProxy(callback));
        }

        internal static bool ShareImageToInstagram(byte[] imageData)
        {
            return _class.CallStatic<bool>("shareImageDataToInstagram", imageData);
        }

        internal static bool ShareVideoToInstagram(string path)
        {
            return _class.CallStatic<bool>("shareVideoFileToInstagram", path);
        }

        internal static void OpenInstagramAppInGooglePlay()
        {
            var app = AppProfile.Instance;
            // This builds the store page URL for the Instagram package id through the app profile
            // and opens it in the browser or store.
            UnityEngine.Application.OpenURL(app.GetApplicationPageUrl(AppUrlType.PlatformDefault, "com.instagram.android"));
        }
        #endregion

        protected override bool SupportedImpl { get { return true; } }

        protected override bool HasPermissionToGalleryImpl()
        {
            // The permission check is synchronous; RequestPermissionToGalleryImpl is the
            // asynchronous path.
            return _class.CallStatic<bool>("checkPermissions");
        }

        protected override void RequestPermissionToGalleryImpl(GalleryPermissionDelegate callback)
        {
            _class.CallStatic("requestPermissions", new GalleryPermissionDelegateProxy(callback));
        }

        protected override void ShowDialogImpl(string text, byte[] imageData, ShareDialogOptions options, SharingResultDelegate callback)
        {
            // The free-form dialog has no caption, and the options are not passed to Java.
            ShowDialog(null, text, imageData, callback);
        }

        protected override void ShowDialogImpl(string text, string filePath, ShareDialogOptions options, SharingResultDelegate callback)
        {
            ShowDialog(null, text, filePath, GetDataType(filePath), callback);
        }

        protected override ISharingAsset CreateSharingImageImpl(byte[] imageData, string album)
        {
            return new SharingImageAsset(imageData, album);
        }

        protected override ISharingAsset CreateSharingVideoImpl(string path, string album)
        {
            return new SharingVideoAsset(path, album);
        }
    }
}
