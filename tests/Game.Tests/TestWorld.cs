extern alias GameAssembly;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;
using GameCore = GameAssembly::Game;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A fresh start of the player for each test: a new data folder, the engine stand-in reset and
    /// the game's static state (singletons, flags) set back to how a new process has it.
    /// </summary>
    public abstract class TestWorld : IDisposable
    {
        private static readonly Assembly GameAssembly = typeof(Hive.HiveFoundation).Assembly;

        /// <summary>Errors and exceptions logged during the test.</summary>
        protected readonly List<string> Errors = new List<string>();

        protected TestWorld()
        {
            Debug.PrintToConsole = false;
            Application.logMessageReceived += OnLog;
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
            Restart();
        }

        protected static string DataPath
        {
            get { return Application.persistentDataPath; }
        }

        /// <summary>
        /// Ends the player and starts it again on the same data folder, as a new launch does.
        /// </summary>
        protected static void Restart()
        {
            PlayerLoop.Reset();
            ResetStatics();
        }

        /// <summary>
        /// The boot scene's core object without the app: an orthographic world camera and Game,
        /// whose Update steps the tweens.
        /// </summary>
        protected static void CreateCore()
        {
            var core = new GameObject("Core");
            core.SetActive(false);
            var camera = new GameObject("WorldCamera").AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 960f;
            camera.transform.position = new Vector3(0f, 0f, -10f);
            camera.transform.SetParent(core.transform, true);
            var game = core.AddComponent<GameCore>();
            game.WorldCamera = camera;
            game.DialogCamera = camera;
            core.SetActive(true);
        }

        /// <summary>
        /// Runs frames until the condition holds, failing after the given number of frames.
        /// </summary>
        protected void RunUntil(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
                PlayerLoop.Step();
            Assert.True(condition(), "condition not reached within " + maxFrames + " frames; logged: " + string.Join(" | ", Errors));
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type != LogType.Log && type != LogType.Warning)
                Errors.Add(condition + " " + stackTrace);
        }

        /// <summary>
        /// Runs a static class's initializer again, as its first use in a new process does.
        /// </summary>
        protected static void FirstUse(Type type)
        {
            RunInitializer(type);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            PlayerLoop.Reset();
        }

        private static void ResetStatics()
        {
            var types = GameAssembly.GetTypes().Concat(typeof(TestWorld).Assembly.GetTypes()).Where(t => !t.IsGenericTypeDefinition).ToList();
            var closed = new HashSet<Type>();
            foreach (var type in types)
                for (var b = type.BaseType; b != null; b = b.BaseType)
                    if (b.IsGenericType && !b.ContainsGenericParameters)
                        closed.Add(b);
            var all = types.Concat(closed).ToList();
            var withState = new List<Type>();
            foreach (var type in all)
            {
                bool mutable = false;
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsLiteral || field.IsInitOnly)
                        continue;
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    mutable = true;
                }
                if (mutable && type.TypeInitializer != null)
                    withState.Add(type);
            }
            // Only the initial values of mutable statics need restoring; a type holding nothing but
            // constants keeps its once-run initializer, as its side effects belong to first use.
            // ConstructorInfo.Invoke on a type initializer that has already run does nothing, so its
            // body is called directly.
            foreach (var type in withState)
            {
                try
                {
                    RunInitializer(type);
                }
                catch (Exception)
                {
                }
            }
        }

        private static void RunInitializer(Type type)
        {
            var rerun = new DynamicMethod("RerunTypeInitializer", null, Type.EmptyTypes, type.Module, true);
            var il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, type.TypeInitializer);
            il.Emit(OpCodes.Ret);
            ((Action)rerun.CreateDelegate(typeof(Action)))();
        }
    }
}
