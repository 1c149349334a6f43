// The host's other part: plays the user's actions, given as commands, on the scene that
// FrameScene builds. Commands come from the file named on the command line, else from standard
// input, one a line; each runs at least one frame.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each command line is turned into a change to a UI control or to simulated input, followed by at
/// least one frame.
/// </summary>
public class Player
{
    public Player()
    {
        // The builder is registered before the load so that the name Frame resolves, and one frame
        // runs before the first command is read.
        SceneManager.Register("Frame", FrameScene.Build);
        SceneManager.LoadScene("Frame");
        Frame();
    }

    public static void Main(string[] args)
    {
        Player player = new Player();
        // Reading stops when ReadLine returns null, which is the end of the file or of standard
        // input.
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        for (string line; (line = input.ReadLine()) != null;) player.Run(line);
    }

    public void Run(string line)
    {
        // Everything after a # is dropped and empty words removed, so blank and comment-only lines
        // return without running a frame.
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string[] args = words.Skip(1).ToArray();
        switch (words[0])
        {
            // The text is the rest of the line after the object name, rejoined with single spaces.
            case "type": Use<InputField>(args, (field, text) => field.text = text); break;
            case "click": Use<Button>(args, (button, _) => button.onClick.Invoke()); break;
            case "choose": Use<Dropdown>(args, Choose); break;
            // A toggle in a group always turns on, so toggling the same one twice leaves it on; a
            // toggle with no group flips.
            case "toggle": Use<Toggle>(args, (toggle, _) => toggle.isOn = toggle.group != null || !toggle.isOn); break;
            // The button is pressed in one frame and released in the next, so with the final frame
            // below a pick runs three frames.
            case "pick":
                if (!MoveTo(args)) break;
                Input.held[0] = Input.pressed[0] = true;
                Frame();
                Input.held[0] = false;
                Input.released[0] = true;
                Frame();
                break;
            case "hover":
                if (args.Length == 0) Input.mousePosition = Vector3.zero;
                else MoveTo(args);
                break;
            case "drag":
                // right gives 1, left gives 0 and any other word gives 2.
                int button = args[0] == "right" ? 1 : args[0] == "left" ? 0 : 2;
                float dx = float.Parse(args[1]), dy = float.Parse(args[2]);
                // A left drag pans with LeftControl, held from before the press as a user holds it.
                if (button == 0) Input.keys.Add(KeyCode.LeftControl);
                Input.held[button] = Input.pressed[button] = true;
                Frame();
                // The pointer moves by the full pixel offset while the axes get a tenth of it:
                // drag right 100 0 sets Mouse X to 10.
                Input.mousePosition += new Vector3(dx, dy, 0f);
                Input.axes["Mouse X"] = dx * 0.1f;
                Input.axes["Mouse Y"] = dy * 0.1f;
                Frame();
                Input.held[button] = false;
                Input.released[button] = true;
                Input.keys.Remove(KeyCode.LeftControl);
                break;
            case "scroll": Input.axes["Mouse ScrollWheel"] = float.Parse(args[0]); break;
            case "keys":
                // Key names go through Enum.Parse, so they must match KeyCode member names
                // exactly, as in keys Return.
                foreach (string key in args) Input.keysPressed.Add(Enum.Parse<KeyCode>(key));
                Input.keys.UnionWith(Input.keysPressed);
                Frame();
                Input.keys.Clear();
                // keys returns rather than breaks, so it runs only its own single frame, after
                // which the held keys are cleared.
                return;
            case "frame":
                // The loop runs N-1 frames and the shared frame at the end adds the last: frame 3
                // runs three, frame and frame 1 run one.
                for (int i = args.Length > 0 ? int.Parse(args[0]) : 1; i > 1; i--) Frame();
                break;
            case "show":
                if (args.Length == 0) foreach (GameObject g in PlayerLoop.Objects.Where(g => g.transform.parent == null)) Tree(g, "");
                else if (Find(args, out _) is GameObject g) Show(g);
                break;
            default:
                Console.WriteLine($"unknown command: {words[0]}");
                break;
        }
        // Every command that gets here, an unknown one included, ends with one more frame.
        Frame();
    }

    static void Frame()
    {
        PlayerLoop.RunFrame();
        Input.EndFrame();
    }

    /// <summary>
    /// The named control gets the rest of the line, unless it is hidden or not interactable. As
    /// in Unity's event system, an exception in the call is logged and play goes on.
    /// </summary>
    static void Use<T>(string[] args, Action<T, string> use) where T : Selectable
    {
        GameObject target = Find(args, out string rest);
        T control = target?.GetComponent<T>();
        // A wrong control type prints a message, while a hidden or non-interactable control is
        // skipped without one.
        if (target != null && control == null) Console.WriteLine($"{target.name} is no {typeof(T).Name}");
        else if (control != null && control.gameObject.activeInHierarchy && control.interactable)
        {
            try { use(control, rest); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    static void Choose(Dropdown dropdown, string option)
    {
        int index = dropdown.options.FindIndex(o => o.text == option);
        if (index < 0) Console.WriteLine($"{dropdown.name} has no option {option}");
        else dropdown.value = index;
    }

    static bool MoveTo(string[] args)
    {
        GameObject target = Find(args, out _);
        if (target != null) Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
        return target != null;
    }

    /// <summary>
    /// The object that the longest run of leading words names; the words after it are the rest.
    /// </summary>
    static GameObject Find(string[] words, out string rest)
    {
        // Longer prefixes are tried first: for Node X 3 it tries Node X 3, then Node X, which
        // matches and leaves 3 as the rest.
        for (int n = words.Length; n > 0; n--)
        {
            GameObject found = Find(string.Join(" ", words.Take(n)));
            rest = string.Join(" ", words.Skip(n));
            if (found != null) return found;
        }
        rest = "";
        Console.WriteLine($"no object named {string.Join(" ", words)}");
        return null;
    }

    /// <summary>
    /// The first object of that name, in the order they were made; "name[N]" is the N-th.
    /// </summary>
    public static GameObject Find(string name)
    {
        Match indexed = Regex.Match(name, @"^(.*)\[(\d+)\]$");
        // Node X[2] skips one match and returns the second; [0] gives a negative skip, which LINQ
        // treats as none, so it returns the first, like [1].
        int skip = indexed.Success ? int.Parse(indexed.Groups[2].Value) - 1 : 0;
        if (indexed.Success) name = indexed.Groups[1].Value;
        return PlayerLoop.Objects.Where(g => g.name == name).Skip(skip).FirstOrDefault();
    }

    static void Tree(GameObject g, string indent)
    {
        // The inactive mark comes from activeSelf, so children under an inactive parent show no
        // mark of their own.
        Console.WriteLine(indent + g.name + (g.activeSelf ? "" : " (inactive)"));
        for (int i = 0; i < g.transform.childCount; i++) Tree(g.transform.GetChild(i).gameObject, indent + "  ");
    }

    static void Show(GameObject g)
    {
        Console.WriteLine($"{g.name} [{g.tag}] {(g.activeInHierarchy ? "active" : "inactive")} at {g.transform.position}, rotation {g.transform.eulerAngles}");
        foreach (Component c in g.GetComponents<Component>().Where(c => !(c is Transform)))
            Console.WriteLine($"  {c.GetType().Name}: {State(c)}");
    }

    static string State(Component c)
    {
        switch (c)
        {
            case InputField field: return $"\"{field.text}\", interactable {field.interactable}";
            case Dropdown dropdown: return $"[{string.Join(", ", dropdown.options.Select(o => o.text))}] value {dropdown.value}, interactable {dropdown.interactable}";
            case Toggle toggle: return $"on {toggle.isOn}, interactable {toggle.interactable}";
            case Selectable selectable: return $"interactable {selectable.interactable}";
            case Text text: return $"\"{text.text}\"";
            case TextMesh text: return $"\"{text.text}\"";
            // LineRenderer must come before Renderer, which it derives from, or the general case
            // would catch it first.
            case LineRenderer line: return $"colour {line.material.color}, positions {string.Join(" ", Enumerable.Range(0, line.positionCount).Select(line.GetPosition))}";
            case Renderer renderer: return $"colour {renderer.material.color}, enabled {renderer.enabled}";
            // The triangle index count is divided by three to give triangles; a null mesh leaves
            // both counts empty.
            case MeshFilter filter: return $"{filter.mesh?.vertices.Length} vertices, {filter.mesh?.triangles.Length / 3} triangles";
            // Only scripts from outside the engine's own assembly are dumped as JSON; any other
            // component prints an empty state.
            case MonoBehaviour script when script.GetType().Assembly != typeof(MonoBehaviour).Assembly: return JsonUtility.ToJson(script);
            default: return "";
        }
    }
}
