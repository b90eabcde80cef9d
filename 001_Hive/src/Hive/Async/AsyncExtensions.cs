/*
 * Starts a coroutine on the given MonoBehaviour that yields once per frame until every non-null
 * operation reports IsComplete. Null entries and a null list count as done, and because
 * StartCoroutine runs the first step at once, a set with nothing pending finishes within the call.
 * Yielding the returned Coroutine from another coroutine waits for all operations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hive.Async {
    /// <summary>
    /// Async extensions.
    /// </summary>
    public static class AsyncExtensions {
        /// <summary>
        /// Wait operations list by MonoBehaviour extension.
        /// </summary>
        /// <returns>Coroutine</returns>
        /// <param name="behaviour">Behaviour instance.</param>
        /// <param name="operations">Operations.</param>
        public static Coroutine WaitOperations(this MonoBehaviour behaviour, params IAsyncOperation[] operations) {
            // The params array is passed on as an IList, which arrays implement.
            return behaviour.StartCoroutine(waitSyncOperations(behaviour, operations));
        }

        /// <summary>
        /// Wait operations list by MonoBehaviour extension.
        /// </summary>
        /// <returns>Coroutine</returns>
        /// <param name="behaviour">Behaviour instance.</param>
        /// <param name="operations">Operations.</param>
        public static Coroutine WaitOperations(this MonoBehaviour behaviour,IList<IAsyncOperation> operations) {
            return behaviour.StartCoroutine(waitSyncOperations(behaviour, operations));
        }

        #region Private Members
        private static IEnumerator waitSyncOperations(MonoBehaviour behavior, IList<IAsyncOperation> operations) {
            // Completion is polled, so a finished operation is noticed at the next frame's check.
            while(isOperationsInProgress(behavior, operations)) {
                yield return null;
            }
        }

        /// <summary>
        /// Returns true at the first non-null incomplete operation; for [null, done, pending] it
        /// skips index 0, passes index 1 and returns true at index 2.
        /// </summary>
        private static bool isOperationsInProgress(MonoBehaviour behavior, IList<IAsyncOperation> operations) {
            bool inProgress = false;
            if(null != operations) {
                for(int i = 0; i < operations.Count; i++) {
                    var operation = operations[i];
                    if(null == operation) {
                        continue;
                    }
                    if(operations[i] != null && !operations[i].IsComplete()) {
                        inProgress = true;
                        break;
                    }
                }
            }
            return inProgress;
        }
        #endregion

    }
}
