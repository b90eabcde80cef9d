/*
 * Builds the menu's voxel previews one at a time: added coroutines run in order, each after the
 * one before has ended. A removed coroutine is dropped from the queue, or stopped when running,
 * and the queue goes on with the next. The queue lives on its own object across scenes.
 */
using System.Collections;
using System.Collections.Generic;
using Hive;
using UnityEngine;

namespace PixelArt.D3
{
    public class VoxelModelLoadingQueue : MonoBehaviour
    {
        private static VoxelModelLoadingQueue _instance;

        private readonly List<CoroutineExecutor> _queue = new List<CoroutineExecutor>();
        private CoroutineExecutor _current;
        private Coroutine _running;

        public static VoxelModelLoadingQueue Instance
        {
            get
            {
                if (!_instance)
                {
                    var host = new GameObject("VoxelModelLoadingQueue");
                    DontDestroyOnLoad(host);
                    _instance = host.AddComponent<VoxelModelLoadingQueue>();
                }
                return _instance;
            }
        }

        public CoroutineExecutor AddCoroutine(IEnumerator routine)
        {
            var executor = new CoroutineExecutor(routine);
            _queue.Add(executor);
            if (_running == null)
                _running = StartCoroutine(Run());
            return executor;
        }

        public void RemoveCoroutine(CoroutineExecutor executor)
        {
            if (executor != _current)
            {
                _queue.Remove(executor);
                return;
            }
            StopCoroutine(_running);
            _current = null;
            _running = _queue.Count > 0 ? StartCoroutine(Run()) : null;
        }

        private IEnumerator Run()
        {
            while (_queue.Count > 0)
            {
                _current = _queue[0];
                _queue.RemoveAt(0);
                yield return _current.Routine;
            }
            _current = null;
            _running = null;
        }
    }
}
