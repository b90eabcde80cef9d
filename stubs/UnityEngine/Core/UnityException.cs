// Stand-in for Unity's UnityException: the exception the engine's own checks throw.
namespace UnityEngine
{
    public partial class UnityException : System.Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
