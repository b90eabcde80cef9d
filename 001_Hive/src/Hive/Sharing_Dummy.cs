/*
 * Fallback Sharing implementation with no real support. Dialogs and every asset operation answer
 * NotSupported synchronously, while gallery permission is reported as granted.
 */
namespace Hive {
	internal class Sharing_Dummy : Sharing {
		public Sharing_Dummy() {
			// nothing
		}

		/// <summary>
		/// Reports sharing as unsupported to the Sharing base class.
		/// </summary>
		protected override bool SupportedImpl {
			get {
				return false;
			}
		}

		protected override void ShowDialogImpl(string text, byte[] imageData, ShareDialogOptions options, SharingResultDelegate callback) {
			if(callback != null)
				callback(SharingResult.NotSupported);
		}

		protected override void ShowDialogImpl(string text, string filePath, ShareDialogOptions options, SharingResultDelegate callback) {
			if(callback != null)
				callback(SharingResult.NotSupported);
		}

		/// <summary>
		/// Permission is always granted and requests answer Granted immediately, so permission
		/// flows continue to the asset call, which then fails with NotSupported.
		/// </summary>
		protected override bool HasPermissionToGalleryImpl() {
			return true;
		}

		protected override void RequestPermissionToGalleryImpl(GalleryPermissionDelegate callback) {
			if(callback != null)
				callback(GalleryPermissionStatus.Granted);
		}

		/// <summary>
		/// Image data, path and album are ignored, and a new inert asset is returned.
		/// </summary>
		protected override ISharingAsset CreateSharingImageImpl(byte[] imageData, string album) {
			return new SharingAsset();
		}

		protected override ISharingAsset CreateSharingVideoImpl(string path, string album) {
			return new SharingAsset();
		}

		/// <summary>
		/// Keeps Caption and Text as plain properties; every action invokes the callback
		/// synchronously with NotSupported, and a null callback is skipped.
		/// </summary>
		private class SharingAsset : ISharingAsset {
		    public SharingAsset() {
				// nothing
			}

			public string Caption {
				get;
				set;
			}

			public string Text {
				get;
				set;
			}

			public void Share(ShareDialogOptions options, SharingResultDelegate callback = null) {
				if(callback != null)
					callback(SharingResult.NotSupported);
			}

			public void Share(SharingResultDelegate callback = null) {
				if(callback != null)
					callback(SharingResult.NotSupported);
			}

			/// <summary>
			/// Inside SharingAssetsBatch, this ends the batch at its first non-null asset with
			/// NotSupported.
			/// </summary>
			public void SaveToGallery(SharingResultDelegate callback = null) {
				if(callback != null)
					callback(SharingResult.NotSupported);
			}

			public void ShareToInstagram(bool openAppStore, SharingResultDelegate callback = null) {
				if(callback != null)
					callback(SharingResult.NotSupported);
			}

			public void ShareToInstagram(SharingResultDelegate callback = null) {
				if(callback != null)
					callback(SharingResult.NotSupported);
			}
		}
	}
}
