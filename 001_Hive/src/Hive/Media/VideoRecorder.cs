/*
 * Renders the attached camera on demand into an off-screen render texture, copies each frame into
 * a CPU-side texture and feeds it to a platform recorder. StartRecording creates the recorder and,
 * only if it starts, creates the render target and capture texture and points the camera at that
 * target. AppendFrame enables the camera just long enough to render once, reads the pixels back
 * and restores the previously active render texture. StopRecording hands a wrapped callback to the
 * recorder, and that wrapper runs Clear, which disposes the recorder, destroys both textures and
 * detaches the camera, before the caller's callback runs. Between frames the camera stays
 * disabled, so it renders only when a frame is appended.
 */
using UnityEngine;

namespace Hive.Media
{
    /// <summary>
    /// Complex video recorder.
    /// Captures Unity rendering into mp4/h.264 video file.
    /// It delivers temporary file path, copies are the developer's responsibility.
    /// No support for scaling and stretching.
    /// Platform-independent: camera rendered always, but only supported platforms produce video.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class VideoRecorder : MonoBehaviour
    {
        private Camera              _frameSource;
        private NativeVideoRecorder _recorder;
        private RenderTexture       _rt;
        private Texture2D           _captureTexture;
        private Rect                _captureRect;

        [SerializeField]
        private int           _frameWidth = 512;
        [SerializeField]
        private int           _frameHeight = 512;

        public VideoRecorder()
        {
        }

        /// <summary>
        /// Looked up once and cached; RequireComponent ensures a Camera is present.
        /// </summary>
        private Camera FrameSource
        {
            get
            {
                if (_frameSource == null) {
                    _frameSource = GetComponent<Camera>();
                }
                return _frameSource;
            }
        }

        /// <summary>
        /// Also runs after a failed start, and it leaves the camera disabled whatever its earlier
        /// state.
        /// </summary>
        private void Clear()
        {
            FrameSource.targetTexture = null;
            FrameSource.enabled = false;

            if (_recorder != null) {
                _recorder.Dispose();
                _recorder = null;
            }
            if (_rt != null) {
                Destroy(_rt);
                _rt = null;
            }
            if (_captureTexture != null) {
                Destroy(_captureTexture);
                _captureTexture = null;
            }
        }

        private void OnDestroy()
        {
            Clear();
        }

        public bool InProgress
        {
            get
            {
                // False before the first start and after Clear has set the recorder to null.
                return _recorder != null && _recorder.InProgress;
            }
        }

        /// <summary>
        /// Start video recording.
        /// </summary>
        /// <param name="path">Full path to output file; null for default location.</param>
        /// <returns>True if operation succeeded; false otherwise.</returns>
        public bool StartRecording(string path = null)
        {
            if (InProgress) {
                return false;
            }

            _recorder = NativeVideoRecorder.Create(_frameWidth, _frameHeight);

            var result = _recorder.StartRecording(path);
            if ( result ) {
                // The render texture is created only after the native start succeeded; a depth
                // argument of 0 means it has no depth buffer.
                _rt = new RenderTexture(_frameWidth, _frameHeight, 0);
                _rt.useMipMap = false;
                // RGB24 at the same size as the frame, so no scaling happens and the data lines up
                // with the three-byte packing.
                _captureTexture = new Texture2D(_frameWidth, _frameHeight, TextureFormat.RGB24, false);
                _captureRect = new Rect(0,0, _frameWidth, _frameHeight);
                FrameSource.targetTexture = _rt;
            } else {
                // On failure, which is every time with the non-Android recorder, all state is torn
                // down again.
                Clear();
            }

            return result;
        }

        public bool StopRecording(NativeVideoRecorder.StopRecordingCallback callback)
        {
            if (!InProgress) {
                return false;
            }

            // Resources are released only when the recorder invokes this wrapper, which the
            // Android recorder does only after a successful stop.
            return _recorder.StopRecording(
                (outputFilePath) => 
            {
                Clear();
                if ( callback != null )
                    callback(outputFilePath);
            });
        }

        public bool AppendFrame(int framesCount = 1, int framesPerSecond = 30)
        {
            if (!InProgress)
            {
                return false;
            }

            // Remembered so the caller's render target is restored after the capture.
            var activeRT = RenderTexture.active;
            RenderTexture.active = _rt;
            FrameSource.enabled = true;

            var success = true;
            try {
                // Any exception during rendering is swallowed and reported as a false return.
                FrameSource.Render();
            } catch {
                success = false;
            }

            if ( success ) {
                // ReadPixels copies from RenderTexture.active, which is _rt here. Apply is not
                // needed because the recorder reads the CPU-side pixels through GetPixels32.
                _captureTexture.ReadPixels(_captureRect, 0, 0, false);
                success = _recorder.AppendFrame(_captureTexture, framesCount, framesPerSecond);
            }

            // Restored whether or not the frame succeeded.
            RenderTexture.active = activeRT;
            FrameSource.enabled = false;

            return success;
        }
    }
}
