/*
 * Saves several sharing assets to the gallery in sequence, where each asset's result callback
 * starts the next one. The first non-Ok result ends the batch, and the caller's callback receives
 * a single overall result.
 */
namespace Hive {
    public class SharingAssetsBatch {
        private readonly ISharingAsset[] _assets;
        private int _processedAssets;
        private SharingResultDelegate _callback;

        /// <summary>
        /// A value of -1 means idle, and any other value means a batch is in progress.
        /// </summary>
        private int _assetIndex = -1;

        public SharingAssetsBatch(params ISharingAsset[] assets) {
            _assets = assets;
        }

        public void SaveToGallery(SharingResultDelegate callback = null) {
            // A second call during a running batch fails at once and leaves the pending callback
            // untouched.
            if (_assetIndex >= 0) {
                if (callback != null)
                    callback(SharingResult.Failed);

                return;
            }

            if (_assets == null || _assets.Length == 0) {
                if (callback != null)
                    callback(SharingResult.EmptyRequest);

                return;
            }

            _assetIndex = -1;
            _processedAssets = 0;
            _callback = callback;

            SaveToGalleryNextAsset();
        }

        private void SaveToGalleryNextAsset() {
            _assetIndex++;
            if (_assetIndex >= _assets.Length) {
                Complete(SharingResult.Ok);
            } else {
                var asset = _assets[_assetIndex];
                // Null entries are skipped and are not counted as processed.
                if (asset != null)
                    asset.SaveToGallery(OnSaveToGalleryResult);
                else
                    SaveToGalleryNextAsset();
            }
        }

        private void OnSaveToGalleryResult(SharingResult result) {
            _processedAssets++;
            
            // Example with three assets where the second reports Failed: two are counted as
            // processed, the third never starts, and the callback gets Failed.
            if (result == SharingResult.Ok)
                SaveToGalleryNextAsset();
            else
                Complete(result);
        }

        private void Complete(SharingResult result) {
            _assetIndex = -1;
            
            // If every entry was null, nothing was processed, so the result becomes EmptyRequest
            // instead of Ok.
            if (_processedAssets == 0)
                result = SharingResult.EmptyRequest;

            _processedAssets = 0;

            if (_callback != null) {
                // The state is reset and the callback cleared before it is invoked, so the
                // callback can start a new batch without being reused.
                var callback = _callback;
                _callback = null;
                callback(result);
            }
        }
    }
}
