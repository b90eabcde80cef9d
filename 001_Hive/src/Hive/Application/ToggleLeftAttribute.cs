using System;
using UnityEngine;

namespace Hive.Application
{
    /// <summary>
    /// Shows a bool setting as a toggle with its label on the right.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ToggleLeftAttribute : PropertyAttribute
    {
        public ToggleLeftAttribute()
        {
        }

        public ToggleLeftAttribute(string label)
        {
            Label = label;
        }

        public string Label { get; private set; }
    }
}
