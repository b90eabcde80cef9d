using System;
using System.IO;
using UnityEngine;

namespace Hive.Media
{
    /// <summary>
    /// Encapsulates Android's (probably iOS in the future)
    /// video-recording feature implemented natively,
    /// producing mp4 (h.264) content.
    /// Provides texture input interface.
    /// Exposes IDisposable interface, and have a destructor.
    /// </summary>
    public abstract class NativeVideoRecorder : IDisposable
    {
        private bool           _disposed;
        private int            _frameWidth;
        private int            _frameHeight;

        /// <summary>
        /// Current state (always false on non-iOS non-Android platforms)
        /// </summary>
        public abstract bool Supported { get; }

        /// <summary>
        /// Signal native implementation to start recording.
        /// </summary>
        /// <param name="outputFilePath">Where to write result</param>
        /// <returns>true if successful; false otherwise.</returns>
        protected abstract bool StartRecordingImpl(string outputFilePath);

        /// <summary>
        /// Signal native implementation to finish recording.
        /// Native implementation may decide on actual file location,
        /// usually moves file and then calls callback
        /// </summary>
        /// <returns>true if successful; false otherwise.</returns>
        protected abstract bool StopRecordingImpl(StopRecordingCallback callback);

        /// <summary>
        /// Posts pixel data for native part.
        /// </summary>
        /// <param name="frameData">Pixel data.</param>
        /// <param name="framesCount">Frames to write this image.</param>
        /// <returns>true if successful; false otherwise.</returns>
        protected abstract bool AppendFrameImpl(Color32[] frameData, int framesCount, int framesPerSecond);

        public NativeVideoRecorder(int frameWidth, int frameHeight)
        {
            _frameWidth = frameWidth;
            _frameHeight = frameHeight;
            InProgress = false;
        }

        public static NativeVideoRecorder Create(int frameWidth, int frameHeight)
        {
            #if CNCL_PLATFORM_ANDROID
                return new NativeVideoRecorder_Android(frameWidth, frameHeight);
        #else
                return new NativeVideoRecorder_Dummy(frameWidth, frameHeight);
#endif
        }

        /// <summary>
        /// Just in case, use Dispose instead.
        /// </summary>
        ~NativeVideoRecorder()
        {
            Dispose(false);
        }

        /// <summary>
        /// Recorder may have native-allocated data and objects,
        /// you should call Dispose as soon as you finish working with recorder.
        /// Cannot be used after Dispose called.
        /// Destructor will automatically dispose object anyway, just in case.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Should be overriden in child class to free resources.
        /// Note that not all classes have managed resources to free.
        /// </summary>
        /// <param name="disposing">If true, called explicitly; otherwise -- from destructor.</param>
        protected virtual void Dispose(bool disposing)
        {
            _disposed = true;
        }

        public bool Disposed
        {
            get { return _disposed; }
        }

        /// <summary>
        /// Actual frame width.
        /// </summary>
        public int FrameWidth
        {
            get { return _frameWidth; }
        }

        /// <summary>
        /// Actual frame height.
        /// </summary>
        public int FrameHeight
        {
            get { return _frameHeight; }
        }

        /// <summary>
        /// True if recording in progress.
        /// </summary>
        public bool InProgress { get; private set; }

        protected virtual string GetDefaultPath()
        {
            var storage = HiveFoundation.Instance.InternalStoragePath;
            return Path.Combine(storage, "vcr_temp.mp4");
        }

        /// <summary>
        /// Start video recording. (min. one frame should be appended after that)
        /// </summary>
        /// <param name="outputFilePath">File to write video in.</param>
        /// <returns>True if recording started; false otherwise.</returns>
        public bool StartRecording(string outputFilePath = null)
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(NativeVideoRecorder));

            if (InProgress) {
                // Already recording, ignore
                return false;
            }

            if (string.IsNullOrEmpty(outputFilePath) ) {
                outputFilePath = GetDefaultPath();
            }

            return (InProgress = StartRecordingImpl(outputFilePath));
        }

        /// <summary>
        /// Stop video recording. Depending on platform may be synchronous or asynchronous.
        /// Callback aguments is actual file path.
        /// </summary>
        /// <param name="callback">Receives the resulting file path.</param>
        /// <returns>True if recording stopped; false otherwise.</returns>
        public bool StopRecording(StopRecordingCallback callback)
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(NativeVideoRecorder));

            if (!InProgress)
                return false;

            InProgress = false;
            return StopRecordingImpl(callback);
        }

        /// <summary>
        /// Write next video frame.
        /// Note that implementation is very inefficient, do not use for real-time applications.
        /// </summary>
        /// <param name="tex">Source texture</param>
        /// <returns>True if frame recorded, false otherwise.</returns>
        public bool AppendFrame(Texture2D tex, int framesCount, int framesPerSecond = 30)
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(NativeVideoRecorder));

            if (!InProgress)
                return false;

            var data = tex.GetPixels32();
            return AppendFrameImpl(data, framesCount, framesPerSecond);
        }

        protected virtual bool AppendPngFrameImpl(byte[] data, int framesCount, int framesPerSecond = 30)
        {
            return false;
        }


        public delegate void StopRecordingCallback(String outputFilePath);
    }
}
