// The host: it does what the Unity player does for this game and no more:
// registers the two scenes of the build settings and the prefab content that the code indexes,
// loads scene 0, runs the frames, and reads typed commands on standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class PlayHost
{
    /// <summary>
    /// Shown in the ready line and in the reply to an unknown command, so a new case in Run needs
    /// its name added here too.
    /// </summary>
    const string Commands = "tap PATH, hold PATH SECONDS, wait SECONDS, show [PATH], pause [SECONDS], quit";

    // 语言开关的顺序：UI_SettingPlane.OnlanguageToggleChange
    static readonly string[] LanguageToggles = { "EN", "CN", "FR", "JP", "DE", "KR", "NED", "AR", "RU" };

    /// <summary>
    /// Main calls this before Boot. It sets the prefs file and only registers callbacks: two scene
    /// builders keyed by build index, and two hooks that receive a prefab object to fill in.
    /// </summary>
    public static void Setup(string prefsFile)
    {
        PlayerPrefs.FilePath = prefsFile;
        SceneManager.RegisterScene(0, BuildLoadingScene);
        SceneManager.RegisterScene(1, BuildGameScene);
        // The main factory prefab gets three generated BuffView children under MultipleList and
        // has three parts switched off; if Find returns null here, a NullReferenceException
        // follows.
        Resources.RegisterPrefab("Prefabs/UI/UIMainFactory", prefab =>
        {
            Transform list = prefab.transform.Find("MultipleList");
            for (int i = 0; i < 3; i++)
            {
                NewChild(list, "BuffView" + i).AddComponent<UI_BuffView>();
            }
            // 预制体里一开始隐藏的部分：随机buff图标、等级模式栏、仪表盘的第二个窗口
            foreach (string hidden in new[] { "RandomEventSP", "UITop/UILevelUp", "Dashboard/Window2" })
            {
                prefab.transform.Find(hidden).gameObject.SetActive(false);
            }
        });
        Resources.RegisterPrefab("Prefabs/UI/UI_Setting", prefab =>
        {
            Transform area = prefab.transform.Find("Panel_Language/SelectArea");
            ToggleGroup group = area.gameObject.AddComponent<ToggleGroup>();
            foreach (string lang in LanguageToggles)
            {
                // Each language gets a child named after it, in the array's order, and all nine
                // join the one ToggleGroup created above.
                NewChild(area, lang).AddComponent<Toggle>().group = group;
            }
        });
    }

    /// <summary>Loads scene 0 and runs frames until the game scene stands.</summary>
    public static void Boot()
    {
        SceneManager.LoadScene(0);
        // Steps one frame at a time until GameController._instance is non-null, for at most 1000
        // frames; if it stays null, Boot still returns without error.
        for (int i = 0; i < 1000 && GameController._instance == null; i++)
        {
            Engine.RunFrames(1);
        }
        // Five more frames after the controller appears, so the game has run a few frames before
        // the first command.
        Engine.RunFrames(5);
    }

    static GameObject NewChild(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    // Like Unity loading a scene: each object is created inactive, gets its components and serialized fields, then is activated.
    static void BuildLoadingScene()
    {
        GameObject loading = new GameObject("LoadingScene");
        loading.SetActive(false);
        LoadingScene scene = loading.AddComponent<LoadingScene>();
        scene.mySlider = loading.transform.Find("Slider").GetComponent<Slider>();
        scene.Image = loading.transform.Find("Image").GetComponent<Image>();
        scene.m_LerpCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(3, 1));

        GameObject sdk = new GameObject("SDKSupervisorDemo");
        sdk.SetActive(false);
        sdk.AddComponent<DBManager>();
        sdk.AddComponent<SDKSupervisorDemo>();

        GameObject pool = new GameObject("PoolManager");
        pool.SetActive(false);
        pool.AddComponent<PoolManager>();

        // The order of these calls sets the order in which the objects wake: the SDK object first,
        // then the pool, the loading screen last.
        sdk.SetActive(true);
        pool.SetActive(true);
        loading.SetActive(true);
    }

    static void BuildGameScene()
    {
        GameObject map = new GameObject("MapRoot");
        map.SetActive(false);
        MapRoot mapRoot = map.AddComponent<MapRoot>();
        ProjectOutPosList outs = map.transform.Find("ProjectOutPosList").GetComponent<ProjectOutPosList>();
        // The twelve output points alternate sides and step up by one: OutPut0 at (-3, 12, 0),
        // OutPut1 at (3, 13, 0), OutPut5 at (3, 17, 0).
        outs.OutPutPos = new Transform[12];
        for (int i = 0; i < outs.OutPutPos.Length; i++)
        {
            outs.OutPutPos[i] = NewChild(outs.transform, "OutPut" + i).transform;
            outs.OutPutPos[i].localPosition = new Vector3(i % 2 == 0 ? -3f : 3f, 12f + i, 0f);
        }

        GameObject controller = new GameObject("GameController");
        controller.SetActive(false);
        GameController game = controller.AddComponent<GameController>();
        controller.AddComponent<Purchaser>();
        controller.AddComponent<WebRequestMonitor>();
        controller.AddComponent<AudioSource>();
        // Assigned while both objects are inactive, so the controller holds the map before either
        // wakes.
        game._mapRoot = mapRoot;

        map.SetActive(true);
        controller.SetActive(true);
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public static string Run(string line)
    {
        // An empty or blank line gives no words and an empty result, which Main does not print.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }
        // 路径里可以有空格（如 "Scroll View"）：命令后面的部分都是路径，hold 的最后一个词是秒数
        string arg = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : null;
        if (words[0] == "hold" && words.Length > 2)
        {
            // With more than two words the last one is taken as SECONDS: 'hold A/B C 2' leaves the
            // path 'A/B C'. A path with a space must therefore be followed by seconds.
            arg = arg.Substring(0, arg.Length - words[words.Length - 1].Length).Trim();
        }
        switch (words[0])
        {
            case "tap":
            case "hold":
            {
                GameObject target = arg == null ? null : GameObject.Find(arg);
                if (target == null)
                {
                    return "no such active object: " + arg;
                }
                if (words[0] == "tap")
                {
                    EventSystem.Tap(target);
                    Engine.RunFrames(1);
                    return "tapped " + arg;
                }
                float seconds = 1f;
                if (words.Length > 2 && !Seconds(words[words.Length - 1], ref seconds))
                {
                    return "not a number: " + words[words.Length - 1];
                }
                EventSystem.PointerDown(target);
                // Game time runs with the pointer still down, which is what lets held buttons
                // repeat; then comes the release and one frame.
                Engine.RunSeconds(seconds);
                EventSystem.PointerUp(target);
                Engine.RunFrames(1);
                return "held " + arg + " for " + seconds + " s";
            }
            case "wait":
            {
                float seconds = 1f;
                if (!Seconds(arg, ref seconds))
                {
                    return "not a number: " + arg;
                }
                Engine.RunSeconds(seconds);
                return "waited " + seconds + " s";
            }
            case "show":
                return Show(arg);
            case "pause":
            {
                // 像Unity播放器：切到后台，真实时间过去 SECONDS 秒，再回到前台
                float seconds = 0f;
                // 'pause' alone pauses zero seconds, while 'wait' alone above waits one.
                if (!Seconds(arg, ref seconds))
                {
                    return "not a number: " + arg;
                }
                Engine.Broadcast("OnApplicationPause", true);
                Engine.Broadcast("OnApplicationFocus", false);
                // Thread.Sleep blocks this thread, so no frames run while real time passes; the
                // game sees the gap only through the clock.
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(seconds));
                Engine.Broadcast("OnApplicationPause", false);
                Engine.Broadcast("OnApplicationFocus", true);
                Engine.RunFrames(1);
                return "paused " + seconds + " s and resumed";
            }
            case "quit":
                // Run returns right after the broadcast; Main stops reading only when the whole
                // trimmed line is quit.
                Engine.Broadcast("OnApplicationQuit");
                return "quit";
            default:
                return "unknown command: " + words[0] + " (" + Commands + ")";
        }
    }

    /// <summary>Reads SECONDS; no word keeps the default.</summary>
    static bool Seconds(string word, ref float seconds)
    {
        // Parses with the invariant culture and NumberStyles.Float, so '1.5' gives 1.5 on any
        // machine while '1,5' fails. On failure the caller returns an error, so the zero that
        // TryParse wrote is never used.
        return word == null || float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
    }

    static string Show(string path)
    {
        GameObject[] tops;
        if (path == null)
        {
            tops = Engine.Roots.Where(r => r.activeSelf).ToArray();
        }
        else
        {
            GameObject found = GameObject.Find(path);
            if (found == null)
            {
                return "no such active object: " + path;
            }
            tops = new[] { found };
        }
        StringBuilder sb = new StringBuilder();
        foreach (GameObject top in tops)
        {
            foreach (Text text in top.GetComponentsInChildren<Text>())
            {
                sb.AppendLine(PathOf(text.transform) + ": " + text.text);
            }
        }
        // TrimEnd removes the newline left by the last AppendLine. With no texts and no path, the
        // reply starts with ': active', because a null string concatenates as empty.
        return sb.Length == 0 ? path + ": active, no text" : sb.ToString().TrimEnd();
    }

    static string PathOf(Transform t)
    {
        // Root name first, joined by '/': a Text under UITop under UIMainFactory gives
        // 'UIMainFactory/UITop/Text', the same form the tests pass to GameObject.Find.
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    public static void Main(string[] args)
    {
        Setup(args.Length > 0 ? args[0] : "playerprefs.json");
        Boot();
        Console.WriteLine("ready: " + Commands);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Run(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
            // 'quit' followed by more words still broadcasts OnApplicationQuit through Run, but
            // the loop keeps reading.
            if (line.Trim() == "quit")
            {
                break;
            }
        }
    }
}
