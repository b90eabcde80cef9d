// Stand-in for the Java class org.hive.foundation.Log of the Hive Android plug-in: the plug-in's log
// level, kept in memory.
using UnityEngine;

namespace org.hive.foundation
{
    [JavaClass("org.hive.foundation.Log")]
    public static class Log
    {
        private static int _level;

        static Log()
        {
            PlayerLoop.Resetting += () => _level = 0;
        }

        public static int getLevel()
        {
            return _level;
        }

        public static void setLevel(int level)
        {
            _level = level;
        }
    }
}
