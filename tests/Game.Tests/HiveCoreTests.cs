/*
 * Exercises the Hive framework inside a simulated Unity test world: host bootstrapping and plugin
 * ordering, session pause and resume events, AOP advice delivery, storage files across simulated
 * restarts, a JSON serializer, prefab singletons, the delayed scheduler, async scenarios and tween
 * simulators. The types above the test class are fixtures. A ping join point with a definition
 * that unpacks its single argument, aspects that record or re-raise pings, a plugin that logs and
 * hands control on, and a storage-file singleton with known defaults. Tests drive time with
 * PlayerLoop and RunUntil, and use Restart followed by a fresh BuildAndRun to check what survives
 * an app restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Hive;
using Hive.AopParadigm;
using Hive.Async.Scenarios;
using Hive.Async.Scenarios.Impl;
using Hive.IO.StorageFiles;
using Hive.IO.Storages;
using Hive.IO.Storages.InMemoryKeyValue;
using Hive.IO.Storages.PlatformFileSystem;
using Hive.IO.Storages.PlayerPrefs;
using Hive.Serializers;
using Hive.Simulators;
using Hive.Singletons;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Join point the AOP tests raise advice on; only aspects implementing it are listeners for
    /// ProcessAdvice&lt;ITestPingJP&gt;.
    /// </summary>
    public interface ITestPingJP : IAopJoinPoint
    {
        void OnPing(string value);
    }

    public class TestPingJPD : JoinPointDefinition<ITestPingJP>
    {
        /// <summary>
        /// Maps the untyped advice arguments onto the typed call, so args[0] is the single value
        /// passed to ProcessAdvice and must be a string or null for the cast to succeed.
        /// </summary>
        protected override void invokeListener(ITestPingJP listener, object[] args)
        {
            listener.OnPing((string)args[0]);
        }
    }

    public class PingAspect : IAopAspect, ITestPingJP
    {
        /// <summary>
        /// Collects every ping in arrival order; the tests compare it to exact sequences to check
        /// replay and queue order.
        /// </summary>
        public readonly List<string> Received = new List<string>();

        public PingAspect(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public void OnRegister()
        {
        }

        public void OnPing(string value)
        {
            Received.Add(value);
        }
    }

    public class EchoAspect : IAopAspect, ITestPingJP
    {
        public string Id { get { return "echo"; } }

        public void OnRegister()
        {
        }

        /// <summary>
        /// Handling "early" raises a fresh "echo" advice from inside a handler, which lets a test
        /// check that advice raised during the bootstrap replay is delivered as well.
        /// </summary>
        public void OnPing(string value)
        {
            if (value == "early")
                AOP.ProcessAdvice<ITestPingJP>("echo");
        }
    }

    /// <summary>
    /// Has no ping join point; registered next to the ping aspects to show the others still get
    /// every replayed and live advice.
    /// </summary>
    public class SilentAspect : IAopAspect
    {
        public string Id { get { return "silent"; } }

        public void OnRegister()
        {
        }
    }

    /// <summary>
    /// Logs "configure" and "run" entries into a shared list so a test can check the host's call
    /// order across plugins.
    /// </summary>
    public class RecordingPlugin : IHivePlugin
    {
        private readonly List<string> _log;
        private readonly float _handOnDelay;

        public RecordingPlugin(string name, List<string> log, float handOnDelay = 0f)
        {
            Name = name;
            _log = log;
            _handOnDelay = handOnDelay;
        }

        public string Name { get; private set; }

        public void Configure()
        {
            _log.Add("configure " + Name);
        }

        public void Run(IHostRunningContext context)
        {
            _log.Add("run " + Name);
            // A positive delay defers RunNext through the scheduler, so later plugins and the
            // launch wait that many seconds of player-loop time; zero or a negative delay hands on
            // at once.
            if (_handOnDelay > 0f)
                HiveFoundation.Instance.Scheduler.AddActionDelayedTask(context.RunNext, _handOnDelay);
            else
                context.RunNext();
        }
    }

    public class TestSave : StorageFileSingleton<TestSave>
    {
        public int Score;
        public List<string> Names = new List<string>();

        /// <summary>
        /// Score 7 is the marker for freshly reset data, so a test can tell a default instance from
        /// one loaded from storage.
        /// </summary>
        public override void ResetToDefault()
        {
            Score = 7;
            Names.Clear();
        }
    }

    /// <summary>
    /// Supplies a fixed prefab path to the prefab singleton below.
    /// </summary>
    public class TestPrefabPath : IPrefabPath
    {
        public string GetPrefabPath()
        {
            return "TestPrefab";
        }
    }

    public class TestPrefabSingleton : UnityPrefabSingleton<TestPrefabSingleton, TestPrefabPath>
    {
    }

    public class HiveCoreTests : TestWorld
    {
        /// <summary>
        /// The first plugin delays 0.5 s, so right after BuildAndRun both plugins are configured
        /// but only the first has run; one simulated second later the second runs and Launch fires
        /// last.
        /// </summary>
        [Fact]
        public void HostConfiguresEveryPluginThenRunsThemInOrderAndLaunchesOnceTheLastHandsOn()
        {
            var log = new List<string>();
            HiveFoundation.Instance.Launch += () => log.Add("launch");
            HiveFoundation.CreateHost()
                .AddPlugin(new RecordingPlugin("first", log, 0.5f))
                .AddPlugin(new RecordingPlugin("second", log))
                .BuildAndRun();

            Assert.Equal(new[] { "configure first", "configure second", "run first" }, log);
            PlayerLoop.RunSeconds(1f);
            Assert.Equal(new[] { "configure first", "configure second", "run first", "run second", "launch" }, log);
            Assert.True(HiveFoundation.Instance.Started);
        }

        [Fact]
        public void PauseSavesTheStorageFilesAndAPauseOverFiveMinutesStartsANewSession()
        {
            var sessions = new List<string>();
            // Session events are logged in order so the test can check exactly when a resume turns
            // into a new session.
            HiveFoundation.Instance.SeanceStart += () => sessions.Add("start");
            HiveFoundation.Instance.SeancePause += () => sessions.Add("pause");
            HiveFoundation.Instance.SeanceResume += () => sessions.Add("resume");
            HiveFoundation.CreateHost().BuildAndRun();
            TestSave.Instance.Score = 9;

            // The first pause and resume is short, giving start, pause, resume.
            PlayerLoop.SetPaused(true);
            PlayerLoop.SetPaused(false);
            PlayerLoop.SetPaused(true);
            // Backdates the private last-pause time by six minutes, beyond the five-minute limit
            // in the test name, so the next resume reports "start" instead of "resume".
            typeof(HiveFoundation).GetField("_lastSeancePauseTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(HiveFoundation.Instance, (DateTime?)DateTime.UtcNow.AddMinutes(-6));
            PlayerLoop.SetPaused(false);
            Assert.Equal(new[] { "start", "pause", "resume", "pause", "start" }, sessions);

            // Score 9 was never saved explicitly; reading it back after a restart shows the pause
            // itself saved the storage files.
            Restart();
            HiveFoundation.CreateHost().BuildAndRun();
            Assert.Equal(9, TestSave.Instance.Score);
        }

        [Fact]
        public void AdviceRaisedBeforeTheHostIsBuiltIsReplayedToEveryAspectOfItsJoinPoint()
        {
            var a = new PingAspect("a");
            var b = new PingAspect("b");
            // Raised before any host or join point exists, so it has to be held and replayed once
            // the host registers the join point and aspects.
            AOP.ProcessAdvice<ITestPingJP>("early");

            HiveFoundation.CreateHost()
                .AddAopJoinPoints(new TestPingJPD())
                .AddAopAspects(a, b, new SilentAspect())
                .BuildAndRun();
            AOP.ProcessAdvice<ITestPingJP>("late");

            // "early" comes from the replay during BuildAndRun, and "late" is delivered live
            // afterwards.
            Assert.Equal(new[] { "early", "late" }, a.Received);
            Assert.Equal(new[] { "early", "late" }, b.Received);
        }

        [Fact]
        public void DeferredAspectGetsItsAdvicesQueuedAndReplayedInOrder()
        {
            var deferred = new PingAspect("deferred");
            var direct = new PingAspect("direct");
            HiveFoundation.CreateHost()
                .AddAopJoinPoints(new TestPingJPD())
                .AddAopAspects(deferred, direct)
                .BuildAndRun();

            // While deferred, this aspect's advice is queued, and the direct aspect still gets
            // each advice at once.
            AOP.SetDeferredModeState(deferred, true);
            AOP.ProcessAdvice<ITestPingJP>("1");
            AOP.ProcessAdvice<ITestPingJP>("2");
            Assert.Empty(deferred.Received);
            Assert.Equal(new[] { "1", "2" }, direct.Received);

            // Turning deferral off replays the queue in raise order and leaves the aspect out of
            // deferred mode.
            AOP.SetDeferredModeState(deferred, false);
            Assert.Equal(new[] { "1", "2" }, deferred.Received);
            Assert.False(AOP.IsDeferredMode(deferred));
        }

        [Fact]
        public void AdviceRaisedByAHandlerDuringTheBootstrapReplayIsReplayedToo()
        {
            var a = new PingAspect("a");
            AOP.ProcessAdvice<ITestPingJP>("early");

            HiveFoundation.CreateHost()
                .AddAopJoinPoints(new TestPingJPD())
                .AddAopAspects(new EchoAspect(), a)
                .BuildAndRun();

            // The "echo" advice that EchoAspect raises while handling the replayed "early" reaches
            // a too, after "early".
            Assert.Equal(new[] { "early", "echo" }, a.Received);
        }

        [Fact]
        public void RemovingQueuedAdvicesByAPredicateKeepsTheRestAndTheDeferral()
        {
            var deferred = new PingAspect("deferred");
            HiveFoundation.CreateHost()
                .AddAopJoinPoints(new TestPingJPD())
                .AddAopAspects(deferred)
                .BuildAndRun();

            AOP.SetDeferredModeState(deferred, true);
            AOP.ProcessAdvice<ITestPingJP>("1");
            AOP.ProcessAdvice<ITestPingJP>("2");
            // Drops only the queued advice whose first argument is "1"; the aspect stays deferred,
            // so "3" is queued behind "2".
            AopManager.Instance.RemoveUnprocessedAdvices(deferred, a => (string)a.Args[0] == "1");
            Assert.True(AOP.IsDeferredMode(deferred));
            AOP.ProcessAdvice<ITestPingJP>("3");

            AOP.SetDeferredModeState(deferred, false);
            Assert.Equal(new[] { "2", "3" }, deferred.Received);
        }

        [Fact]
        public void StorageFileSingletonSurvivesARestartThroughItsBsonFile()
        {
            HiveFoundation.CreateHost().BuildAndRun();
            Assert.Equal(7, TestSave.Instance.Score);
            TestSave.Instance.Score = 42;
            TestSave.Instance.Names.Add("cat");
            // Two saves in a row; after the restart the last one (43) is what loads, and the Names
            // list round-trips with it.
            TestSave.Instance.Save();
            TestSave.Instance.Score = 43;
            TestSave.Instance.Save();

            Restart();
            HiveFoundation.CreateHost().BuildAndRun();
            Assert.Equal(43, TestSave.Instance.Score);
            Assert.Equal(new[] { "cat" }, TestSave.Instance.Names);
        }

        [Fact]
        public void FileStorageFallsBackToTheBackupWhenTheCurrentFileIsGone()
        {
            HiveFoundation.CreateHost().BuildAndRun();
            TestSave.Instance.Score = 1;
            TestSave.Instance.Save();
            TestSave.Instance.Score = 2;
            TestSave.Instance.Save();
            // After the second save the current file holds Score 2 and a "_bak" copy beside it
            // holds the previous save (Score 1).
            var current = Directory.GetFiles(DataPath, "TestSave_FileId.bson", SearchOption.AllDirectories).Single();
            Assert.True(File.Exists(current.Replace(".bson", "_bak.bson")));
            // With the current file gone, the load after the restart falls back to the backup,
            // giving Score 1.
            File.Delete(current);

            Restart();
            HiveFoundation.CreateHost().BuildAndRun();
            Assert.Equal(1, TestSave.Instance.Score);

            // With every file deleted, nothing can be loaded, so the next start resets to the
            // default Score 7.
            StorageFilesDataManager.Instance.UnloadAndDeleteAllFiles();
            Restart();
            HiveFoundation.CreateHost().BuildAndRun();
            Assert.Equal(7, TestSave.Instance.Score);
        }

        [Fact]
        public void PlayerPrefsStorageKeepsDataAcrossARestartAndInMemoryStorageDoesNot()
        {
            // Both definitions store the same type, so the only difference the test sees is the
            // storage: prefs survive the restart, while the in-memory store returns null
            // afterwards.
            var prefs = new PlayerPrefsStorageFileDefinition("prefs_save", typeof(TestSave));
            var memory = new InMemoryKeyValueStorageFileDefinition("memory_save", typeof(TestSave));
            HiveFoundation.CreateHost().AddStorageFileDefinitions(prefs, memory).BuildAndRun();
            Assert.True(StoragesManager.Instance.SaveFile(prefs, new TestSave { Score = 5 }));
            Assert.True(StoragesManager.Instance.SaveFile(memory, new TestSave { Score = 6 }));
            Assert.Equal(6, ((TestSave)StoragesManager.Instance.LoadFile(memory)).Score);

            Restart();
            HiveFoundation.CreateHost().BuildAndRun();
            Assert.Equal(5, ((TestSave)StoragesManager.Instance.LoadFile(prefs)).Score);
            Assert.Null(StoragesManager.Instance.LoadFile(memory));
        }

        [Fact]
        public void FileStorageReadsBackAListSavedAsTheWholeFile()
        {
            // The whole file is a List<string> rather than a singleton object, showing storage
            // files are not limited to singleton types.
            var names = new PlatformFileSystemStorageFileDefinition("names", typeof(List<string>));
            HiveFoundation.CreateHost().AddStorageFileDefinitions(names).BuildAndRun();
            Assert.True(StoragesManager.Instance.SaveFile(names, new List<string> { "cat", "dog" }));
            Assert.Equal(new[] { "cat", "dog" }, (List<string>)StoragesManager.Instance.LoadFile(names));
        }

        [Fact]
        public void TextureSavedToStorageLoadsBackIntoTheGivenTexture()
        {
            HiveFoundation.CreateHost().BuildAndRun();
            var saved = new Texture2D(4, 2);
            saved.SetPixel(1, 1, Color.red);
            // Saved under a relative storage path; loading into a 2x2 texture must resize it to
            // the stored 4x2 and keep the red pixel.
            Assert.True(saved.SavePngFromStorage("Backgrounds/picture.png"));

            var texture = new Texture2D(2, 2);
            texture.LoadFromStorage("Backgrounds/picture.png");
            Assert.Equal(4, texture.width);
            Assert.Equal(Color.red, texture.GetPixel(1, 1));
        }

        [Fact]
        public void JsonSerializerWritesWithTheSettingsItReadsWith()
        {
            // The same settings serve both directions; with TypeNameHandling.Auto the object-typed
            // dictionary value carries its type name, so it reads back as a Point2 rather than a
            // generic JSON object.
            var serializer = new NewtonsoftJsonSerializer(new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
            var text = serializer.Serialize(new Dictionary<string, object> { { "cell", new Point2(1, 2) } });
            var read = (Dictionary<string, object>)serializer.Deserialize(text, typeof(Dictionary<string, object>));
            Assert.Equal(new Point2(1, 2), read["cell"]);
        }

        [Fact]
        public void PrefabSingletonFoundInTheSceneOutlivesASceneChange()
        {
            // An instance already placed in the scene is returned by Instance without loading the
            // prefab, and it is still the same object after another scene loads.
            var placed = new GameObject("Placed").AddComponent<TestPrefabSingleton>();
            Assert.Same(placed, TestPrefabSingleton.Instance);
            UnityEngine.SceneManagement.SceneManager.RegisterScene("Next", scene => { });
            UnityEngine.SceneManagement.SceneManager.LoadScene("Next");
            RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetSceneByName("Next").isLoaded);
            Assert.Same(placed, TestPrefabSingleton.Instance);
        }

        [Fact]
        public void DelayedSchedulerTaskRunsOnTheFrameItsDelayEnds()
        {
            // -1 marks "never ran".
            int ranOnFrame = -1;
            HiveFoundation.Instance.Scheduler.AddActionDelayedTask(() => ranOnFrame = Time.frameCount, 0.5f);
            // At 0.125 s per frame, the 0.5 s delay ends after 0.5 / 0.125 = 4 frames, so the task
            // runs on frame 4.
            PlayerLoop.Run(10, 0.125f);
            Assert.Equal(4, ranOnFrame);
        }

        [Fact]
        public void ScenarioPlaysItsItemsInOrderAndCallsBackOnCompletion()
        {
            var target = new GameObject("target").transform;
            var log = new List<string>();
            bool? stopped = null;
            // Logs on frame 0, waits 0.5 s, moves x from 0 to 3 over 0.5 s, then logs the final x,
            // so the run needs at least one simulated second; the callback gets false for a normal
            // finish.
            var scenario = new AsyncScenario(new List<IAsyncScenarioItem>
            {
                new ActionScenarioItem(() => log.Add("action " + Time.frameCount)),
                new TimeWaiterScenarioItem(0.5f),
                new MoveTweenScenarioItem(target, new Vector3(3f, 0f, 0f), 0.5f, EaseType.QuadOut),
                new ActionScenarioItem(() => log.Add("moved to " + target.position.x))
            }, s => stopped = s);

            scenario.Play();
            RunUntil(scenario.IsComplete);

            Assert.Equal(new[] { "action 0", "moved to 3" }, log);
            Assert.False(stopped);
            Assert.True(Time.time >= 1f);
        }

        [Fact]
        public void ScenarioStoppedByItsOwnItemCallsBackOnceWithTrue()
        {
            var calls = new List<bool>();
            AsyncScenario scenario = null;
            // The scenario variable is captured by the first item before it is assigned; that item
            // stops the scenario at once, and five frames later the callback has still fired only
            // once, with true.
            scenario = new AsyncScenario(new List<IAsyncScenarioItem>
            {
                new ActionScenarioItem(() => scenario.Stop()),
                new TimeWaiterScenarioItem(0.5f)
            }, calls.Add);

            scenario.Play();
            PlayerLoop.Run(5, 0.125f);

            Assert.Equal(new[] { true }, calls);
        }

        [Fact]
        public void SimulatorEasesTheValueIntoItsTarget()
        {
            var target = new GameObject("target").transform;
            target.localScale = Vector3.one;
            // Linear ease of localScale from 1 to 3 over 2 s: at 1 s the value is 1 + (3 - 1) *
            // 0.5 = 2; at 2 s the duration is reached, so the scale lands exactly on 3.
            var simulator = new Vector3TweenSimulator(target, "Vector3_TransformLocalScale", new Vector3(3f, 3f, 3f), 2f,
                new EaseSimulateFunction(EaseFunctionPerformer.Ease[EaseType.Linear]), TweenEndValueType.To);

            simulator.Simulate(1f);
            Assert.Equal(2f, target.localScale.x, 3);
            simulator.Simulate(2f);
            Assert.Equal(new Vector3(3f, 3f, 3f), target.localScale);
        }
    }
}
