/*
 * A coroutine handed to a runner that executes it later: the handle by which it is run, and by
 * which it is taken back before or while it runs.
 */
using System.Collections;

namespace Hive
{
    public class CoroutineExecutor
    {
        public CoroutineExecutor(IEnumerator routine)
        {
            Routine = routine;
        }

        public IEnumerator Routine { get; }
    }
}
