// Stand-in for Unity's GUIUtility: the system clipboard is a text kept in memory.
namespace UnityEngine
{
    public partial class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }
}
