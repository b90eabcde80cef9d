using System;

namespace Hive.Application
{
    /// <summary>
    /// Limits a profile field to the profile types named.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class AppProfileFilterAttribute : Attribute
    {
        public Type ProfileType { get; set; }
    }
}
