using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the Unity player for the mainMenu scene and takes the user's UI actions, one a
/// line, from standard input. Scripts log to standard error.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Boot();
        Console.WriteLine($"window: {Screen.width}x{Screen.height}, {(Screen.fullScreen ? "full screen" : "windowed")}, {Screen.refreshRate} Hz");
        Console.Write(Show());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (line.Trim() == "") continue;
            Console.WriteLine("> " + line);
            try { Act(line); }
            catch (Exception e) { Console.WriteLine("! " + e.Message); }
            Console.Write(Show());
        }
    }

    /// <summary>What the player does at launch: the load-time methods, then the first scene and its first frames.</summary>
    public static void Boot()
    {
        UnityHost.RunLoadMethods(typeof(GameInitial).Assembly);
        UnityHost.scenes["mainMenu"] = MainMenuScene.Build;
        SceneManager.LoadScene("mainMenu");
        UnityHost.Step();
        UnityHost.Run(0.5f);
    }

    // An object is named by its name, or by a text that it or its children show (a room row by its room).
    static bool Named(GameObject g, string name) => g.name == name || Shows(g.transform, name);
    static bool Shows(Transform t, string s) => t.GetComponent<Text>()?.text == s || t.Cast<Transform>().Any(c => Shows(c, s));

    static GameObject Find(string name) => UnityHost.Scene().FirstOrDefault(g => g.name == name)
        ?? throw new ArgumentException("no active object " + name);

    /// <summary>One user action, then about half a second of frames.</summary>
    public static void Act(string line)
    {
        var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest(int i) => string.Join(" ", w.Skip(i));
        float seconds = 0.5f;
        switch (w[0])
        {
            case "click":
                // Only a button on screen is pressed: the shown object named after the method, or the row's shown EnterButton.
                var scene = UnityHost.Scene();
                bool shown = scene.Any(b => b.name == w[1]);
                var target = scene.Where(g => w.Length < 3 ? shown : Named(g, rest(2)) && g.transform.Find("EnterButton")?.gameObject.activeSelf == true)
                    .SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.enabled)
                    .Select(b => (b, m: b.GetType().GetMethod(w[1], Type.EmptyTypes))).FirstOrDefault(x => x.m != null);
                if (target.m == null) throw new ArgumentException("no active button " + rest(1));
                UnityHost.Invoke(target.b, target.m, new object[0]);
                break;
            case "type": Find(w[1]).GetComponent<InputField>().text = rest(2); break;
            case "pick": Find(w[1]).GetComponent<Dropdown>().value = int.Parse(w[2]); break;
            case "key": UnityHost.Press(Enum.Parse<KeyCode>(w[1], true)); break;
            case "wait": seconds = float.Parse(w[1]); break;
            case "room": PhotonCloud.ListRoom(w[1], w[2], int.Parse(w[3]), int.Parse(w[4]), int.Parse(w[5])); break;
            case "enter": PhotonCloud.Enter(rest(1)); break;
            case "leave": PhotonCloud.Leave(int.Parse(w[1])); break;
            case "rpc":
                PhotonCloud.Receive(Find(w[1]).GetComponent<PhotonView>(), w[2], w.Skip(3).Select(a => int.TryParse(a, out var n) ? n : (object)a).ToArray());
                break;
            default: throw new ArgumentException("unknown action " + w[0]);
        }
        UnityHost.Run(seconds);
    }

    /// <summary>The screen: the scene, then each active object's path with its Text or its Image colour.</summary>
    public static string Show()
    {
        var sb = new StringBuilder($"-- scene {SceneManager.GetActiveScene().name}\n");
        foreach (var g in UnityHost.Scene())
        {
            string path = g.name;
            for (var t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            var text = g.GetComponent<Text>();
            var image = g.GetComponent<Image>();
            sb.AppendLine(text != null && text.enabled ? $"{path}: \"{text.text}\"" : image != null ? $"{path}: {image.color}" : path);
        }
        return sb.ToString();
    }
}
