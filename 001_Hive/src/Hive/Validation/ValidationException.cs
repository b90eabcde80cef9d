using System;

namespace Hive.Validation
{
    /// <summary>
    /// Thrown when validation ends with a fatal error.
    /// </summary>
    public class ValidationException : Exception
    {
        public ValidationException() : base("Validation failed with a fatal error")
        {
        }
    }
}
