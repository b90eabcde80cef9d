// The start: does what Unity does for the boot scene and no more. It builds the scene's core
// object (the world and dialog cameras, Game, the dialog manager with its shade, and AppDelegate),
// then runs the engine stand-in's player loop until Ctrl-C, Application.Quit or the --frames
// limit, and ends as Unity does.
using System;
using System.Threading;
using UnityEngine;

public static class Program
{
    private const float FrameTime = 1f / 60f;

    public static int Main(string[] args)
    {
        int frames = -1;
        for (int i = 0; i < args.Length - 1; i++)
            if (args[i] == "--frames")
                frames = int.Parse(args[i + 1]);

        Console.WriteLine("Data folder: " + Application.persistentDataPath);
        bool interrupted = false;
        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            interrupted = true;
        };

        CreateBootScene();
        for (int frame = 0; !interrupted && !PlayerLoop.QuitRequested && (frames < 0 || frame < frames); frame++)
        {
            PlayerLoop.Step(FrameTime);
            if (frames < 0)
                Thread.Sleep((int)(FrameTime * 1000));
        }
        PlayerLoop.Quit();
        Console.WriteLine("Stopped after " + Time.frameCount + " frames");
        return 0;
    }

    /// <summary>
    /// The boot scene's core object, its serialized fields set before it wakes, as a scene load does.
    /// </summary>
    public static void CreateBootScene()
    {
        var core = new GameObject("Core");
        core.SetActive(false);
        var worldCamera = new GameObject("WorldCamera").AddComponent<Camera>();
        worldCamera.tag = "MainCamera";
        worldCamera.orthographic = true;
        worldCamera.transform.SetParent(core.transform, false);
        var dialogCamera = new GameObject("DialogCamera").AddComponent<Camera>();
        dialogCamera.orthographic = true;
        dialogCamera.transform.SetParent(core.transform, false);
        var game = core.AddComponent<Game>();
        game.WorldCamera = worldCamera;
        game.DialogCamera = dialogCamera;
        var shade = new GameObject("DialogShade").AddComponent<Hive.DialogShade>();
        shade.transform.SetParent(core.transform, false);
        core.AddComponent<Hive.DialogManager>().Shade = shade;
        core.AddComponent<AppDelegate>();
        core.SetActive(true);
    }
}
