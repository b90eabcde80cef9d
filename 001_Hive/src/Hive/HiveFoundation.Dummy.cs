/*
 * Foundation variant for non-Android platforms: starting does nothing, and logging always reports
 * Off and ignores writes.
 */
using UnityEngine;

namespace Hive
{
    internal class HiveFoundation_Dummy : HiveFoundation
    {
        protected override void StartImpl() {}

        public override LogLevel LogLevel
        {
            get { return LogLevel.Off; }
            set { }
        }
    }
}
