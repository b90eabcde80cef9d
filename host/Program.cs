// The start: does what Unity does for the boot scene and no more. It builds the scene's core
// object (the world and dialog cameras, the input source, Game, the dialog manager with its shade,
// and AppDelegate) and the scene's white mask and screen renderer, then runs the engine stand-in's
// player loop until Ctrl-C, Application.Quit or the --frames limit, and ends as Unity does.
using System;
using System.Reflection;
using System.Threading;
using Hive.RectGraphics;
using TouchScript.InputSources;
using UnityEngine;
using UnityEngine.UI;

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
    /// The boot scene's objects, their serialized fields set before they wake, as a scene load does:
    /// the core object, and the white mask and screen renderer that later screens find by Instance.
    /// </summary>
    public static void CreateBootScene()
    {
        var core = new GameObject("Core");
        core.SetActive(false);
        core.AddComponent<StandardInput>();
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

        // The mask waits hidden (clear white, renderer off) until a screen fades it in.
        var maskObject = new GameObject("WhiteMask");
        maskObject.SetActive(false);
        var maskColor = maskObject.AddComponent<ColorAnimator>();
        maskColor.Value = new Color(1f, 1f, 1f, 0f);
        var maskRenderer = maskObject.AddComponent<MeshRenderer>();
        maskRenderer.enabled = false;
        var mask = maskObject.AddComponent<WhiteMask>();
        SetField(mask, "_colorAnimator", maskColor);
        SetField(mask, "_renderer", maskRenderer);

        // The screen renderer draws the world camera into its image.
        var screenObject = new GameObject("ScreenRenderer");
        screenObject.SetActive(false);
        var screen = screenObject.AddComponent<ScreenRenderer>();
        SetField(screen, "_camera", worldCamera);
        SetField(screen, "_image", screenObject.AddComponent<RawImage>());

        core.SetActive(true);
        maskObject.SetActive(true);
        screenObject.SetActive(true);
    }

    private static void SetField(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
