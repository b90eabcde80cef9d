/*
 * Severities ordered by value, from Passed at 1 to FatalError at 4.
 */
namespace Hive.Validation
{
    public enum ValidationResult
    {
        Passed = 1,
        Warning = 2,
        Error = 3,
        FatalError = 4
    }
}
