/*
 * Fallback that Create returns outside Android builds. Supported is false and every native step
 * returns false, so the base StartRecording never sets InProgress, and append and stop then return
 * false as well.
 */
namespace Hive.Media
{
    /// <summary>
    /// We running on platforms where recording not supported
    /// </summary>
    internal class NativeVideoRecorder_Dummy : NativeVideoRecorder
    {
        public NativeVideoRecorder_Dummy(int frameWidth, int frameHeight)
            : base(frameWidth, frameHeight)
        {
        }

        public override bool Supported
        {
            get { return false; }
        }

        protected override bool StartRecordingImpl(string outputFilePath)
        {
            return false;
        }

        protected override bool StopRecordingImpl(StopRecordingCallback callback)
        {
            return false;
        }

        protected override bool AppendFrameImpl(UnityEngine.Color32[] frameData, int framesCount, int framesPerSecond )
        {
            return false;
        }
    }
}
