/*
 * Runs a coroutine to its end at once, on the caller's stack: nested enumerators are run in place
 * and every other yield (a frame, a wait) passes without waiting.
 */
using System.Collections;
using System.Collections.Generic;

namespace Hive
{
    public static class CoroutineHelper
    {
        public static void ExecuteCoroutineSynchronously(IEnumerator routine)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                if (!top.MoveNext())
                    stack.Pop();
                else if (top.Current is IEnumerator nested)
                    stack.Push(nested);
            }
        }
    }
}
