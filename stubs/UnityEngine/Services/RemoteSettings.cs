// Stand-in for Unity's RemoteSettings: no server here, so no update ever arrives.
namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;
    }
}
