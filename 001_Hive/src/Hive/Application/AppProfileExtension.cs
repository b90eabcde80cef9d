using System;

namespace Hive.Application
{
    /// <summary>
    /// Settings section of an app profile.
    /// </summary>
    [Serializable]
    public abstract class AppProfileExtension
    {
        /// <summary>
        /// Whether the section may be turned off for a profile.
        /// </summary>
        public virtual bool CanDisable
        {
            get { return false; }
        }
    }
}
