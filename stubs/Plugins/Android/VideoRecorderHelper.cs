// Stand-in for the Java class org.hive.foundation.video.VideoRecorderHelper of the Hive Android
// plug-in: there is no video encoder here, so the frames it is given are written as they are into
// the output file (not an MP4: per call a 16-byte header of width, height, frame count and frame
// rate as little-endian ints, then the packed RGB bytes). Without a path it picks
// Videos/video_NNN.mp4 under the internal storage folder. A recording with no frame fails on stop.
using System.IO;
using UnityEngine;

namespace org.hive.foundation.video
{
    [JavaClass("org.hive.foundation.video.VideoRecorderHelper")]
    public static class VideoRecorderHelper
    {
        private static BinaryWriter _output;
        private static string _path;
        private static int _frames;
        private static string _lastOutputPath;

        static VideoRecorderHelper()
        {
            PlayerLoop.Resetting += () =>
            {
                _output?.Dispose();
                _output = null;
                _path = _lastOutputPath = null;
            };
        }

        public static bool startRecording(string outputFilePath, int width, int height, int bitrate, int frameRate, int iframeInterval)
        {
            if (_output != null || width <= 0 || height <= 0)
                return false;
            _path = string.IsNullOrEmpty(outputFilePath) ? Foundation.NewFile(Path.Combine(Foundation.getInternalStoragePath(), "Videos"), "video", ".mp4") : outputFilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
            _output = new BinaryWriter(File.Create(_path));
            _frames = 0;
            return true;
        }

        public static bool addFrameWithRawImageData(byte[] data, int width, int height, int framesCount, int framesPerSecond)
        {
            if (_output == null || data == null || data.Length < width * height * 3 || framesCount <= 0)
                return false;
            _output.Write(width);
            _output.Write(height);
            _output.Write(framesCount);
            _output.Write(framesPerSecond);
            _output.Write(data, 0, width * height * 3);
            _frames += framesCount;
            return true;
        }

        public static bool stopRecording()
        {
            if (_output == null)
                return false;
            _output.Dispose();
            _output = null;
            bool ok = _frames > 0;
            if (!ok)
                File.Delete(_path);
            _lastOutputPath = ok ? _path : null;
            return ok;
        }

        public static string getLastOutputPath()
        {
            return _lastOutputPath;
        }
    }
}
