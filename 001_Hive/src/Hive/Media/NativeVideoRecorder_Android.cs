/*
 * Forwards recording to a Java helper class through static calls. Start allocates a packed RGB
 * buffer of width × height × 3 bytes and passes the path, size and encoder settings to the helper.
 * Each appended frame is flipped vertically and packed into that buffer before it is sent. Stop
 * drops the buffer, asks the helper to finish and, on success, fetches the path the helper chose
 * and hands it to the callback. The buffer exists only between start and stop, so frames can only
 * be appended in that window, which the base class's InProgress check enforces.
 */
using UnityEngine;

namespace Hive.Media
{
    /// <summary>
    /// Android-specific API implementation.
    /// Requires HCF Foundation 2.0+
    /// </summary>
    internal class NativeVideoRecorder_Android : NativeVideoRecorder
    {
        static AndroidJavaClass _class = new AndroidJavaClass("org.hive.foundation.video.VideoRecorderHelper");

        private const int _bitrate = -1;
        private const int _iframeInterval = -1;
        protected byte[]      _frameData;
        
        public NativeVideoRecorder_Android(int frameWidth, int frameHeight)
            : base(frameWidth, frameHeight)
        {
        }

        public override bool Supported
        {
            get { return true; }
        }

        /// <summary>
        /// The base StartRecording passes this null on to startRecording whenever the caller gives
        /// no path.
        /// </summary>
        protected override string GetDefaultPath()
        {
            return null; // Let native code to choose ownstorage location.
        }

        protected override bool StartRecordingImpl(string outputFilePath)
        {
            // Three bytes per pixel with no alpha, so 512×512 needs 786,432 bytes; the buffer is
            // allocated again on every start.
            _frameData = new byte[FrameWidth * FrameHeight * 3];

            // The frame rate sent at start is always 30, while each appended frame carries its own
            // framesPerSecond.
            return _class.CallStatic<bool>(
                "startRecording",
                outputFilePath, 
                FrameWidth, 
                FrameHeight,
                _bitrate,
                30,
                _iframeInterval);
        }

        protected override bool AppendFrameImpl(Color32[] frameData, int framesCount, int framesPerSecond)
        {
            int index = 0;
            var w = FrameWidth;
            var h = FrameHeight;

            // We have to flip image and exclude unpredictable bytes
            for ( int y = h-1; y >= 0; y-- )
            {
                for ( int x = 0; x < w; x++ )
                {
                    Color32 pixel = frameData[y * w + x];
                    _frameData[index++] = pixel.r;
                    _frameData[index++] = pixel.g;
                    _frameData[index++] = pixel.b;
                    // Alpha not written.
                }
            }

            return _class.CallStatic<bool>(
                "addFrameWithRawImageData",
                _frameData, 
                FrameWidth, 
                FrameHeight, 
                framesCount, 
                framesPerSecond);
        }
        
        protected override bool StopRecordingImpl(StopRecordingCallback callback)
        {
            // The buffer is released even if the native stop fails, and the next start reallocates
            // it.
            _frameData = null;
            var result = _class.CallStatic<bool>("stopRecording");
            // The helper is asked for the path only on success, and only then is the callback
            // invoked.
            if ( result && callback != null ) {
                var outputPath = _class.CallStatic<string>("getLastOutputPath");
                callback(outputPath);
            }
            return result;
        }

    }
}
