// The start: a console program that does the Unity player's part. It loads scenes from its scene
// table, runs the engine stand-in's frame loop and feeds input from a script (standard input or a
// file). Its only game knowledge is the scene table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Player
{
    public const string FirstScene = "GoMainScene";

    /// <summary>For each scene: which of the project's MonoBehaviours sit on which named objects.</summary>
    public static readonly Dictionary<string, Dictionary<string, string[]>> Scenes = new Dictionary<string, Dictionary<string, string[]>>
    {
        { FirstScene, new Dictionary<string, string[]> {
            { "GoMainScene", new[] { "scGoMainScene" } },
            { "c_net", new[] { "c_synchronize", "c_dontdestroy" } } } },
        { "LoadingScene", new Dictionary<string, string[]> {
            { "Loading", new[] { "scLoading" } } } },
        { "MainScene", new Dictionary<string, string[]> {
            { "Popup", new[] { "scPopup" } },
            { "MainScene", new[] { "scMainScene", "scNewLevelUpdate", "scVersionCheck" } } } },
        // The lobby starts before its popup layer: scPopup.Start reads the state scLobby.Start has
        // set (a title entry would otherwise leave the loading overlay up); Draw*popup guard for it.
        { "LobbyScene", new Dictionary<string, string[]> {
            { "Lobby", new[] { "scLobby" } },
            { "Popup", new[] { "scPopup" } } } },
        { "GameScene2", new Dictionary<string, string[]> {
            { "Popup", new[] { "scPopup", "scCheat" } },
            { "tk2dCamera", new[] { "Game" } } } },
    };

    static readonly System.Reflection.Assembly Game = typeof(scGoMainScene).Assembly;

    public static bool BuildScene(string scene)
    {
        if (!Scenes.TryGetValue(scene, out Dictionary<string, string[]> objects)) return false;
        List<GameObject> made = new List<GameObject>();
        foreach (KeyValuePair<string, string[]> o in objects)
        {
            GameObject go = new GameObject(o.Key);
            go.SetActive(false);
            foreach (string type in o.Value) go.AddComponent(Game.GetType(type, true));
            made.Add(go);
        }
        foreach (GameObject go in made)
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Wire(mb, made);
        foreach (GameObject go in made) go.SetActive(true);
        return true;
    }

    // The scene's serialized references: each [SerializeField] left empty points at the scene's
    // object of that name (a blank one where it is art), or at the scene's component of that type.
    static void Wire(MonoBehaviour mb, List<GameObject> scene)
    {
        foreach (System.Reflection.FieldInfo f in mb.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
        {
            if (!f.IsDefined(typeof(SerializeField), false) || f.GetValue(mb) as UnityEngine.Object != null) continue;
            if (f.FieldType == typeof(GameObject)) f.SetValue(mb, GameObject.Find(f.Name));
            else if (typeof(Component).IsAssignableFrom(f.FieldType))
            {
                Component c = f.FieldType.Assembly != Game ? null : scene.SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(x => f.FieldType.IsInstanceOfType(x)) ?? (Component)UnityEngine.Object.FindObjectOfType(f.FieldType);
                f.SetValue(mb, c ?? GameObject.Find(f.Name).GetComponent(f.FieldType) ?? GameObject.Find(f.Name).AddComponent(f.FieldType));
            }
        }
    }

    /// <summary>Loads the first scene and does the publisher SDK's part there.</summary>
    public static void Start()
    {
        Engine.SceneBuilder = BuildScene;
        Engine.InitializeOnLoad(Game);
        Engine.LoadNow(FirstScene, false);
        Engine.Step();
        scGoMainScene go = GameObject.Find("GoMainScene").GetComponent<scGoMainScene>();
        go.COPPACheckComplete();
        go.goMain();
    }

    public static void Frames(int n) { for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Step(); }

    /// <summary>Runs one script line; false once the program has quit.</summary>
    public static bool Run(string line, TextWriter output)
    {
        string[] a = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return !Engine.QuitRequested;
        float F(int i) { return float.Parse(a[i], System.Globalization.CultureInfo.InvariantCulture); }
        switch (a[0])
        {
            case "scene": Engine.LoadNow(a[1], false); break;
            case "frames": Frames(int.Parse(a[1])); break;
            case "wait": Frames((int)Math.Ceiling(F(1) / Engine.FrameTime - 1e-3)); break;
            case "sleep": System.Threading.Thread.Sleep((int)(F(1) * 1000)); Frames(1); break;
            case "tap":
                Input.mousePosition = new Vector3(F(1), F(2), 0);
                Input.buttonsDown.Add(0);
                Input.buttonsUp.Add(0);
                Input.touchList.Add(new Touch { position = new Vector2(F(1), F(2)), phase = TouchPhase.Began });
                Frames(1);
                break;
            case "drag":
                Drag(new Vector2(F(1), F(2)), new Vector2(F(3), F(4)), a.Length > 5 ? int.Parse(a[5]) : 10);
                break;
            case "key": Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); Frames(1); break;
            case "click": Click(a[1], a[2], a.Length > 3 ? a[3] : a[2]); Frames(1); break;
            case "pause": Engine.SendToAll("OnApplicationPause", true); break;
            case "resume": Engine.SendToAll("OnApplicationPause", false); Frames(1); break;
            case "screen": Screenshot(output); break;
            case "bugreport": BugReport(output); break;
            case "quit": Engine.QuitRequested = true; break;
            default: output.WriteLine("unknown command: " + line); break;
        }
        return !Engine.QuitRequested;
    }

    // A finger put down at one point, moved over a number of frames and lifted at the other.
    static void Drag(Vector2 from, Vector2 to, int steps)
    {
        Vector2 last = from;
        for (int i = 0; i <= steps + 1; i++)
        {
            float t = Math.Min(1f, i / (float)steps);
            Vector2 p = from + (to - from) * t;
            TouchPhase phase = i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved;
            Input.touchList.Add(new Touch { position = p, deltaPosition = p - last, phase = phase });
            Input.mousePosition = p;
            if (i == 0) Input.buttonsDown.Add(0);
            if (phase == TouchPhase.Ended) Input.buttonsUp.Add(0);
            last = p;
            Frames(1);
        }
    }

    /// <summary>What an NGUI button does: sends the method to the target object, with the button object.</summary>
    public static void Click(string target, string method, string button)
    {
        GameObject to = GameObject.Find(target);
        GameObject from = GameObject.Find(button);
        // A hidden object cannot be clicked (Find sees only active objects).
        if (to == null || from == null) { Debug.LogError("click: " + (to == null ? target : button) + " is not shown"); return; }
        from.tag = button;
        to.SendMessage(method, from, SendMessageOptions.RequireReceiver);
    }

    /// <summary>SRDebugger's bug report sheet: it captures a screenshot at the end of the frame.</summary>
    static void BugReport(TextWriter output)
    {
        GameObject sheet = new GameObject("SRDebugger BugReport");
        sheet.AddComponent<MonoBehaviour>().StartCoroutine(SRDebugger.Internal.BugReportScreenshotUtil.ScreenshotCaptureCo());
        Frames(1);
        UnityEngine.Object.Destroy(sheet);
        output.WriteLine("[bugreport] screenshot " + SRDebugger.Internal.BugReportScreenshotUtil.ScreenshotData?.Length + " bytes");
    }

    /// <summary>Prints what is shown: each active label's text, each sprite's name and each texture's material.</summary>
    public static void Screenshot(TextWriter output)
    {
        output.WriteLine("--- screen (" + Engine.LoadedScene + ") ---");
        foreach (string line in Screen())
            output.WriteLine(line);
        output.WriteLine("---");
    }

    public static IEnumerable<string> Screen()
    {
        foreach (GameObject go in Engine.ShownPrefabs) yield return "prefab " + Path(go.transform);
        foreach (Component c in UnityEngine.Object.FindObjectsOfType(typeof(Component)).Cast<Component>())
        {
            string shown = Shown(c);
            if (!string.IsNullOrEmpty(shown)) yield return c.GetType().Name + " " + Path(c.transform) + ": " + shown;
        }
    }

    static string Shown(Component c)
    {
        string member = c.GetType().Name == "UILabel" ? "text" : c.GetType().Name == "UISprite" ? "spriteName" : c is tk2dBaseSprite ? "spriteName" : c is UITexture ? "material" : null;
        if (member == null || (c is Behaviour b && !b.enabled)) return null;
        Type t = c.GetType();
        object v = t.GetProperty(member)?.GetValue(c) ?? t.GetField(member)?.GetValue(c);
        return v is UnityEngine.Object o ? o.name : v?.ToString();
    }

    static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

    public static int Main(string[] args)
    {
        TextReader script = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Start();
        string line;
        while ((line = script.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Run(line, Console.Out)) break;
        }
        Console.WriteLine("[player] end");
        return 0;
    }
}
