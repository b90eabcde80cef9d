// Stand-in for the LL SDK's LLAudioManagerWrapper: muting the game's audio around ads does nothing here.
namespace Hive.PellaVik
{
    public class LLAudioManagerWrapper : ILLAudioManager
    {
        public void Mute()
        {
        }

        public void UnMute()
        {
        }
    }
}
