/*
 * An audio manager contract with just Mute and UnMute.
 */
namespace Hive.PellaVik
{
    public interface ILLAudioManager
    {
        void Mute();
        void UnMute();
    }
}
