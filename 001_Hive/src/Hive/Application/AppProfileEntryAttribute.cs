using System;

namespace Hive.Application
{
    /// <summary>
    /// Names a concrete app profile type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AppProfileEntryAttribute : Attribute
    {
        public AppProfileEntryAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
