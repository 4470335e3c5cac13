// Part of the host, the stand-in for the Unity player: takes its settings from the command line,
// builds the start scene, runs frames in real time and turns typed lines into input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// Default server address and port. Setup overwrites them before StartScene.Build copies them
    /// into SFSConnect, so changing them after the scene is built no longer reaches the connection.
    /// </summary>
    public static string Address = "127.0.0.1";
    public static int Port = 9933;
    // Base address of the history web service.
    public static string Web = "http://127.0.0.1:8029";

    /// <summary>
    /// Find searches the loaded scenes in this order, so when two scenes hold a match, the scene
    /// listed earlier wins.
    /// </summary>
    static string[] sceneNames = { "Start", "Game90", "GameAB", "GameS2W", "GameJJ" };
    /// <summary>
    /// Started once, at class initialization; Frame and the wait command both measure real time
    /// from it.
    /// </summary>
    static Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Clock seconds at the end of the last frame. It starts at zero, so the first step also covers
    /// the time Setup took.
    /// </summary>
    static double lastFrame;

    public static void Setup(string[] args)
    {
        // Options are read as name/value pairs, and an unknown name still swallows the next word.
        // For "--x --port 9000", "--port" becomes the value of "--x" and "9000" is ignored; a
        // trailing word without a value is dropped.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--host":
                    Address = args[i + 1];
                    break;
                case "--port":
                    // int.Parse accepts only an integer here; any other text throws before any
                    // scene exists.
                    Port = int.Parse(args[i + 1]);
                    break;
                case "--web":
                    Web = args[i + 1];
                    break;
                case "--prefs":
                    // Set before any scene is built, so everything built afterwards uses this
                    // file.
                    PlayerPrefs.filePath = args[i + 1];
                    break;
            }
        }

        // The game scenes are only handed to Engine along with their builders, and only Start is
        // built now. Its builder reads Address and Port, which is why the options loop has to come
        // first.
        Engine.RegisterScene("Game90", Game90Scene.Build);
        Engine.RegisterScene("GameAB", GameABScene.Build);
        Engine.RegisterScene("GameS2W", GameS2WScene.Build);
        Engine.RegisterScene("GameJJ", GameJJScene.Build);
        Engine.BuildScene("Start", StartScene.Build);
    }

    public static void Main(string[] args)
    {
        Setup(args);

        // Shared between the reader thread and the frame loop; every access takes its lock.
        Queue<string> lines = new Queue<string>();
        // Console.ReadLine blocks, so reading runs on its own thread while frames keep running.
        Thread reader = new Thread(delegate ()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lock (lines)
                {
                    lines.Enqueue(line);
                }
            }
            // End of input, as with a piped script, becomes a "quit", so the loop ends once the
            // script is done.
            lock (lines)
            {
                lines.Enqueue("quit");
            }
        });
        // As a background thread, the reader does not keep the process alive after Main returns
        // while ReadLine is still waiting.
        reader.IsBackground = true;
        reader.Start();

        while (true)
        {
            string line = null;
            // At most one command is taken per pass, so a burst of lines is spread over
            // consecutive frames.
            lock (lines)
            {
                if (lines.Count > 0)
                {
                    line = lines.Dequeue();
                }
            }

            if (line != null)
            {
                // With piped input the command is echoed, so the output reads as a transcript of
                // commands and answers.
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line);
                }
                if (line.Trim() == "quit")
                {
                    break;
                }
                string output = Do(line);
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
            }

            // Runs whether or not a line arrived, so the scene keeps advancing while no input
            // comes.
            Frame();
        }

        // As the player does on quit: the connection is closed.
        Aptitude.SFSConnect.Instance.OnApplicationQuit();
    }

    // One frame at about 50 frames a second, stepped by the real time gone since the last one.
    static void Frame()
    {
        // The sleep only paces the loop; the step uses the measured time, so a 20 ms sleep that
        // actually took 23 ms steps 0.023 seconds.
        Thread.Sleep(20);
        double now = clock.Elapsed.TotalSeconds;
        Engine.Step((float)(now - lastFrame));
        lastFrame = now;
    }

    public static string Do(string line)
    {
        // The split makes at most three parts, so the third keeps the rest of the line: "type
        // UsernameField hello world" gives "type", "UsernameField" and "hello world".
        string[] words = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }

        string arg = words.Length > 1 ? words[1] : null;
        GameObject target = null;
        // Only these three commands name an object. "show" with no second word leaves target null
        // and lists the whole screen.
        if (arg != null && (words[0] == "type" || words[0] == "click" || words[0] == "show"))
        {
            target = Find(arg);
            if (target == null)
            {
                return "no object " + arg;
            }
        }

        switch (words[0])
        {
            case "type":
                InputField field = target.GetComponent<InputField>();
                if (field == null)
                {
                    return arg + " is no input field";
                }
                // With no text given, the field is set to empty, which clears it.
                field.text = words.Length > 2 ? words[2] : string.Empty;
                return string.Empty;

            case "click":
                return Click(target, words.Length > 2 && words[2] == "right");

            case "key":
                KeyCode key;
                // The name is matched ignoring case; an unknown name gives an error line and no
                // key press.
                if (arg == null || !Enum.TryParse<KeyCode>(arg, true, out key))
                {
                    return "no key " + arg;
                }
                Input.PressKey(key);
                return string.Empty;

            case "wait":
                float seconds;
                // Parsed with the invariant culture, so "0.5" means half a second on any machine
                // locale.
                if (arg == null || !float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                {
                    return "wait <seconds>";
                }
                // Frames run until the real time is up, about 50 per second, so "wait 1" gives
                // roughly fifty steps and zero or a negative value runs none. Lines typed in the
                // meantime stay queued until it returns.
                double end = clock.Elapsed.TotalSeconds + seconds;
                while (clock.Elapsed.TotalSeconds < end)
                {
                    Frame();
                }
                return string.Empty;

            case "show":
                return Show(target);
        }

        // Any unknown first word gets this usage line.
        return "commands: type <object> <text> | click <object> [right] | key <KeyCode> | wait <seconds> | show [object] | quit";
    }

    // As a pointer click: every click handler of the object gets it (a Button runs onClick, a Toggle flips).
    // "click <object> right" clicks with the right button.
    static string Click(GameObject target, bool right)
    {
        Selectable selectable = target.GetComponent<Selectable>();
        // Inactive objects and disabled controls are refused before anything is selected or
        // clicked.
        if (!target.activeInHierarchy || (selectable != null && !selectable.interactable))
        {
            return target.name + " is not clickable now";
        }

        // A pointer press selects what it lands on.
        if (selectable != null && EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(target);
        }

        bool clicked = false;
        // Every handler on the object gets its own event data. The result is an error only when no
        // component handles clicks.
        foreach (Component component in target.GetComponents<Component>())
        {
            IPointerClickHandler handler = component as IPointerClickHandler;
            if (handler != null)
            {
                PointerEventData pointer = new PointerEventData(EventSystem.current);
                if (right)
                {
                    pointer.button = PointerEventData.InputButton.Right;
                }
                handler.OnPointerClick(pointer);
                clicked = true;
            }
        }
        return clicked ? string.Empty : "nothing clickable on " + target.name;
    }

    // The active panels (under the Canvas and under the game) and the active texts, inputs and toggles,
    // those of the game two levels deep; "show <object>" shows everything below that object.
    static string Show(GameObject target)
    {
        StringBuilder sb = new StringBuilder();
        if (target != null)
        {
            // A named object is shown with no depth limit.
            ShowTree(target.transform, target.name, sb, int.MaxValue);
        }
        else
        {
            Transform canvas = UIManager.Instance.transform;
            GameObject game = UIManager.Instance.game;
            // The names come from activeSelf, while the walk below goes by activeInHierarchy.
            sb.AppendLine("panels:" + ActiveChildren(canvas));
            if (game != null && game.activeInHierarchy)
            {
                sb.AppendLine("game " + game.name + ":" + ActiveChildren(game.transform));
            }
            foreach (Transform child in canvas)
            {
                // Depth 2 limits the game to itself, its children and its grandchildren; every
                // other panel is walked in full.
                ShowTree(child, canvas.name + "/" + child.name, sb, child.gameObject == game ? 2 : int.MaxValue);
            }
        }
        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null)
        {
            sb.AppendLine("selected: " + EventSystem.current.currentSelectedGameObject.name);
        }
        // TrimEnd drops the last newline, so an empty screen gives an empty string and Main prints
        // nothing.
        return sb.ToString().TrimEnd();
    }

    static string ActiveChildren(Transform t)
    {
        // Each name gets a leading space so callers can append the result straight after a colon;
        // with no active children the result is "".
        string names = string.Empty;
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf)
            {
                names += " " + child.name;
            }
        }
        return names;
    }

    // depth: how many levels further down to look.
    static void ShowTree(Transform t, string path, StringBuilder sb, int depth)
    {
        // An inactive object hides its whole subtree. Depth counts down by one per level and stops
        // below zero, so int.MaxValue only ever counts down.
        if (!t.gameObject.activeInHierarchy || depth < 0)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        // Only enabled, non-empty texts are listed; an object with both a text and an input field
        // gives two lines.
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
        {
            sb.AppendLine(path + ": " + text.text);
        }
        InputField field = t.GetComponent<InputField>();
        if (field != null)
        {
            sb.AppendLine(path + " [input" + (field.interactable ? "" : ", disabled") + "]: " + field.text);
        }
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null)
        {
            sb.AppendLine(path + (toggle.isOn ? " [x]" : " [ ]"));
        }
        foreach (Transform child in t)
        {
            ShowTree(child, path + "/" + child.name, sb, depth - 1);
        }
    }

    // A name or a path "a/b/c": among active objects first, then among the inactive objects of the loaded scenes.
    public static GameObject Find(string nameOrPath)
    {
        // Tried first; the scenes are walked only when it finds nothing.
        GameObject found = GameObject.Find(nameOrPath);
        if (found != null)
        {
            return found;
        }
        // Pass 0 takes active objects only and pass 1 takes everything, so an active match in any
        // scene beats an inactive one in an earlier scene.
        for (int pass = 0; pass < 2; pass++)
        {
            foreach (string sceneName in sceneNames)
            {
                Scene scene = SceneManager.GetSceneByName(sceneName);
                if (!scene.isLoaded)
                {
                    continue;
                }
                foreach (GameObject root in scene.GetRootGameObjects())
                {
                    // The first match in depth-first order wins.
                    found = FindBelow(root.transform, root.name, nameOrPath, pass == 0);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
        }
        return null;
    }

    static GameObject FindBelow(Transform t, string path, string nameOrPath, bool activeOnly)
    {
        // In the active-only pass, an inactive branch is skipped entirely.
        if (activeOnly && !t.gameObject.activeInHierarchy)
        {
            return null;
        }
        // Only whole trailing segments match: "Login/UsernameField" matches
        // "Canvas/FrontPanel/Login/UsernameField", but "Field" does not match "UsernameField",
        // because the slash is required.
        if (path == nameOrPath || path.EndsWith("/" + nameOrPath))
        {
            return t.gameObject;
        }
        // The object itself is checked before its children, so a parent wins over a child with the
        // same name.
        foreach (Transform child in t)
        {
            GameObject found = FindBelow(child, path + "/" + child.name, nameOrPath, activeOnly);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
