/*
 * Accumulates validation messages in a list handed out directly to callers, and reports on them in
 * two ways. The overall result is recomputed on every read as the highest severity present, and a
 * console dump makes one log call per message.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hive.Validation
{
    /// <summary>
    /// Collects validation messages; the result is the highest severity among them.
    /// </summary>
    public class ValidationContext : IValidationContext
    {
        private readonly List<IValidationMessage> _messages = new List<IValidationMessage>();

        public List<IValidationMessage> Messages
        {
            get { return _messages; }
        }

        public ValidationResult ValidationResult
        {
            get
            {
                // Starts at Passed, so an empty context reports Passed; the > comparison relies on
                // the enum's order, where a higher value means more severe.
                var result = ValidationResult.Passed;
                foreach (var message in _messages)
                {
                    if (message.ValidationResult > result)
                        result = message.ValidationResult;
                }
                return result;
            }
        }

        public void AddMessage(IValidationMessage msg)
        {
            _messages.Add(msg);
        }

        public void PrintToUnityLog()
        {
            foreach (var message in _messages)
            {
                switch (message.ValidationResult)
                {
                    case ValidationResult.Passed:
                        Debug.Log(message.Text);
                        break;
                    case ValidationResult.Warning:
                        Debug.LogWarning(message.Text);
                        break;
                    // Any severity other than Passed or Warning is logged as an error.
                    default:
                        Debug.LogError(message.Text);
                        break;
                }
            }
        }
    }
}
