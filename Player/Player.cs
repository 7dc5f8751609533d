/*
 * Drives the game's scripts from text commands. Start clears the runtime, hands it Scenes.Build as
 * the scene builder and loads the first scene, and Main then passes each input line to Run. Run
 * splits a line into a command, an object name or path, and the rest, performs it through Do, and
 * advances one frame after every command, failed ones included. Do reaches objects through Find
 * and FindScript, which walk the live hierarchy via Objects, newest root first, and describes the
 * scene with Show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The start: loads SceneCheckUpdate, then takes a user's commands, one a line, running one frame after each.
public static class Player
{
    public static void Main()
    {
        // Start runs before the first line is read, so the first command already sees
        // SceneCheckUpdate built and one frame past.
        Start();
        string line;
        // Input ends at end of stream or at a line that is just quit, surrounding spaces ignored.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(Run(line));
        }
    }

    public static void Start()
    {
        // Reset also drops objects kept by DontDestroyOnLoad, so a second Start begins from an
        // empty hierarchy.
        Runtime.Reset();
        // BuildScene must be set before Load, which calls it to make the scene's objects.
        Runtime.BuildScene = Scenes.Build;
        Runtime.Load("SceneCheckUpdate");
        Runtime.Frame();
    }

    public static string Run(string line)
    {
        // At most three pieces: "type ipfUNameL my name" gives type, ipfUNameL and "my name", the
        // rest keeping its spaces.
        string[] words = line.Trim().Split(' ', 3);
        string output = "";
        try
        {
            output = Do(words[0], words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : "");
        }
        catch (Exception e)
        {
            // Exceptions from a method run by the call command arrive wrapped in
            // TargetInvocationException, so the inner one's message is shown.
            output = "error: " + (e is TargetInvocationException ? e.InnerException : e).Message + "\n";
        }
        // Update, coroutines, pending destruction and any scene change the command requested all
        // take effect in this frame, before the output is returned.
        Runtime.Frame();
        return output;
    }

    private static string Do(string command, string name, string rest)
    {
        switch (command)
        {
            case "show":
                StringBuilder text = new StringBuilder();
                foreach (GameObject root in Runtime.Roots) Show(root, 0, "", text);
                return text.ToString();
            case "type":
                // type, toggle and choose do not check whether the object is active; only click
                // does.
                Find(name).GetComponent<InputField>().text = rest;
                return "";
            case "click":
                GameObject button = Find(name);
                if (!button.activeInHierarchy) return name + " is not active\n";
                button.GetComponent<Button>().onClick.Invoke();
                return "";
            case "toggle":
                // Any word other than on, or none at all, turns the toggle off.
                Find(name).GetComponent<Toggle>().isOn = rest == "on";
                return "";
            case "choose":
                Find(name).GetComponent<Dropdown>().value = int.Parse(rest);
                return "";
            case "call":
                string[] parts = name.Split('.');
                MonoBehaviour script = FindScript(parts[0]);
                // Only public methods are found; a name without a dot fails on parts[1] and comes
                // back as an error line.
                MethodInfo method = script.GetType().GetMethod(parts[1]);
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = new object[parameters.Length];
                // Only a single parameter is filled from the rest; with two or more parameters
                // every argument stays null.
                if (parameters.Length == 1) args[0] = Argument(parameters[0].ParameterType, rest);
                method.Invoke(script, args);
                return "";
            case "drag":
                GameObject dragged = Find(name);
                // The pointer ends rest units to the right of the object's own position, so "drag
                // Slider 30" on an object at 10,0 ends at 40,0; no begin-drag event is sent.
                PointerEventData data = new PointerEventData { pressPosition = dragged.transform.position };
                data.position = data.pressPosition + new Vector2(float.Parse(rest, CultureInfo.InvariantCulture), 0);
                foreach (IDragHandler handler in dragged.GetComponents<IDragHandler>()) handler.OnDrag(data);
                foreach (IEndDragHandler handler in dragged.GetComponents<IEndDragHandler>()) handler.OnEndDrag(data);
                return "";
            case "wait":
                // Run adds one frame after this, so wait 1 gives round(10) = 10, nine frames here
                // and ten in all, one second at 0.1 s a frame; wait 0.1 or less adds none here.
                for (int i = 1; i < Math.Round(double.Parse(name, CultureInfo.InvariantCulture) / 0.1); i++) Runtime.Frame();
                return "";
            default:
                return "unknown command: " + command + "\n";
        }
    }

    private static object Argument(Type type, string value)
    {
        if (type == typeof(string)) return value;
        // Any other type looks the value up as an object, then passes the GameObject itself or its
        // component of that type.
        GameObject go = Find(value);
        return type == typeof(GameObject) ? go : go.GetComponent(type);
    }

    /// <summary>An object by name, newest scene first, or by a path whose later parts are names or child indexes.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        // The first part matches an exact name anywhere in the live hierarchy, so an object in a
        // newer root's tree wins over a same-named one in an older tree.
        GameObject found = Objects().FirstOrDefault(o => o.name == parts[0]);
        for (int i = 1; i < parts.Length && found != null; i++)
        {
            // A numeric part is a child index that counts inactive children too, matching Show's
            // labels, so panelNotice/0 reaches txtNotice; a named part is searched depth first
            // through found's whole subtree, found itself included.
            found = int.TryParse(parts[i], out int index) ? found.transform.GetChild(index).gameObject : Objects(found).FirstOrDefault(o => o.name == parts[i]);
        }
        // A missing object becomes an error line through Run, never a null result.
        if (found == null) throw new ArgumentException("no object " + path);
        return found;
    }

    public static MonoBehaviour FindScript(string type)
    {
        foreach (GameObject go in Objects())
        {
            // Matches the short class name only, taking the first script in Objects order.
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>()) if (script.GetType().Name == type) return script;
        }
        throw new ArgumentException("no script " + type);
    }

    // Every live object, the newest roots first, each before its children.
    private static IEnumerable<GameObject> Objects()
    {
        // Roots are appended as they are made, so walking backwards visits the latest first.
        for (int i = Runtime.Roots.Count - 1; i >= 0; i--)
        {
            foreach (GameObject go in Objects(Runtime.Roots[i])) yield return go;
        }
    }

    private static IEnumerable<GameObject> Objects(GameObject go)
    {
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            foreach (GameObject child in Objects(go.transform.GetChild(i).gameObject)) yield return child;
        }
    }

    // One line an active object, indented under its parent and led by its child index, then what it shows and where it stands if not at 0,0.
    private static void Show(GameObject go, int depth, string label, StringBuilder text)
    {
        // An inactive object and its whole subtree are left out, yet its index still counts among
        // its siblings' labels.
        if (!go.activeSelf) return;
        text.Append(new string(' ', 2 * depth) + label + go.name);
        foreach (Behaviour c in go.GetComponents<Behaviour>())
        {
            // A disabled component adds nothing, but the object's line is still printed.
            if (!c.enabled) continue;
            if (c is Text t) text.Append(" \"" + t.text.Replace("\n", "\\n") + "\"");
            if (c is InputField f) text.Append(" input \"" + f.text + "\"");
            if (c is Toggle g) text.Append(" toggle " + (g.isOn ? "on" : "off"));
            if (c is Dropdown d) text.Append(" dropdown [" + string.Join("|", d.options.ConvertAll(o => o.text)) + "] " + d.value);
            if (c is Slider s) text.Append(" slider " + s.value.ToString(CultureInfo.InvariantCulture));
            if (c is Image m) text.Append(" image" + (m.sprite == null ? "" : " " + m.sprite.name));
            if (c is Button) text.Append(" button");
            if (c is AudioSource a) text.Append(a.isPlaying ? " playing" : " stopped");
        }
        // Rotation and position are added only when not zero, and only z and x,y of them.
        if (go.transform.eulerAngles.z != 0) text.Append(" turned " + go.transform.eulerAngles.z);
        Vector3 at = go.transform.position;
        if (at.x != 0 || at.y != 0) text.Append(" at " + at.x.ToString(CultureInfo.InvariantCulture) + "," + at.y.ToString(CultureInfo.InvariantCulture));
        text.AppendLine();
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1, i + ":", text);
    }
}
