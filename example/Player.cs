// The player's commands, shared by the player program and the tests:
//   tap NAME                   a tap on the scene object of that name
//   wait SECONDS               lets that much simulated time pass
//   press Type.Method [ARG]    an NGUI button's call on the scene's component of that type
//   set PATH VALUE             an inspector value from the scene's GameManager
//   get PATH                   prints that value
//   pause / resume             OnApplicationPause(true / false)
//   # ...                      a comment
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using StandIn;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Drives loaded scenes through Host from text commands. Between commands it keeps two pieces of
/// state: the optional server address given to each new scene, and the last dialogue text it
/// printed.
/// </summary>
public class Player
{
    /// <summary>
    /// When null, the URLs a scene brings are left unchanged.
    /// </summary>
    readonly string server;
    string shown_text = "";

    /// <summary>
    /// Because Load is registered as Host.SceneLoader, every scene load builds its manager here,
    /// including the first one.
    /// </summary>
    public Player(string server = null)
    {
        this.server = server;
        Host.SceneLoader = Load;
    }

    /// <summary>StageNN is run by ManagerNN, Ending by ResultManager, another scene by its &lt;Name&gt;Manager, else by GameManager.</summary>
    void Load(string scene)
    {
        var game = typeof(GameManager).Assembly;
        Type type = null;
        // "Stage03" looks up a type named "Manager03" in the game's assembly; a missing type gives
        // null and falls through to the next rule.
        if (scene.StartsWith("Stage")) type = game.GetType("Manager" + scene.Substring(5));
        if (scene == "Ending") type = typeof(ResultManager);
        type = type ?? game.GetType(scene + "Manager") ?? typeof(GameManager);
        // The cast requires whichever type was chosen to derive from GameManager.
        var manager = (GameManager)Host.CreateRoot(type);
        // The text downloader and the clear reporter of the new manager's UI both get the same
        // server address.
        if (server != null) {
            manager.ui.text_dl.url = server;
            manager.ui.clear.url = server;
        }
        // Cleared so the first line of the new scene is printed even if it matches the old scene's
        // last line.
        shown_text = "";
    }

    public void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        Console.WriteLine("> " + line);
        // The split keeps at most three words, and the third holds the rest of the line with its
        // spaces, so "set path some text" passes "some text" as one value.
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0]) {
            case "tap":
                // The name is everything after "tap ", so "tap Door A" taps an object called "Door
                // A".
                Host.Tap(line.Substring(4).Trim());
                break;
            case "wait":
                // Invariant culture, so "0.5" is read the same under any locale.
                Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "press":
                Press(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "set":
                Set(words[1], words[2]);
                break;
            case "get":
                Console.WriteLine(words[1] + " = " + Show(Resolve(words[1], out _, out _)));
                break;
            case "pause":
                Host.Pause(true);
                Host.Frame();
                break;
            case "resume":
                Host.Pause(false);
                Host.Frame();
                break;
            default:
                throw new ArgumentException("unknown command: " + words[0]);
        }
        // Reached only when the command did not throw; an exception skips the dialogue check for
        // that line.
        ShowText();
    }

    // Prints the dialogue line whenever the text frame shows a new one.
    void ShowText()
    {
        var manager = Manager();
        var label = manager == null ? null : manager.ui.text.text_labels;
        if (label == null || label.text == shown_text) return;
        // An empty text is remembered but not printed, so a sequence "A", "", "A" prints "A"
        // twice.
        shown_text = label.text;
        if (shown_text.Length > 0) Console.WriteLine("text: " + shown_text.Replace("\n", " / "));
    }

    static GameManager Manager() { return (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager)); }

    /// <summary>
    /// Returns the first component, in Host.Objects order, whose own type or any base type has this
    /// simple name, so "GameManager" also matches TitleManager. ToArray copies the object list
    /// before the scan starts.
    /// </summary>
    static Component Find(string type_name)
    {
        foreach (var go in Host.Objects.ToArray()) {
            foreach (var c in go.GetComponents(typeof(Component))) {
                for (var t = c.GetType(); t != null; t = t.BaseType) {
                    if (t.Name == type_name) return c;
                }
            }
        }
        throw new ArgumentException("no " + type_name + " in the scene");
    }

    void Press(string call, string arg)
    {
        // The type is the text before the last dot: "UI_Hint.TabChange" looks for a UI_Hint
        // component and its TabChange method.
        int dot = call.LastIndexOf('.');
        var target = Find(call.Substring(0, dot));
        string name = call.Substring(dot + 1);
        // GetMethods without flags sees only public methods. The first one with that name and with
        // zero parameters (no argument) or exactly one (an argument) is used.
        var method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (arg == null ? 0 : 1))
            ?? throw new ArgumentException("no " + call + (arg == null ? "()" : "(arg)"));
        object[] args = arg == null ? new object[0] : new[] { Convert(arg, method.GetParameters()[0].ParameterType, name) };
        object result;
        try {
            result = method.Invoke(target, args);
        } catch (TargetInvocationException e) {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }
        // A method that returns IEnumerator, such as UI_Clear.ClearShow, runs as a coroutine on
        // the target, which must then be a MonoBehaviour.
        if (result is IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
        Host.Frame();
    }

    /* *** paths: fields and properties from the GameManager, with [n] for an entry *** */
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>
    /// Walks a dotted path from the scene's GameManager, such as "ui.hint.hint_label". Each part is
    /// a field or property of the previous value, and "objects[2]" takes entry 2 of an IList
    /// member. On return, owner and member belong to the last part, and owner is null if that part
    /// was indexed.
    /// </summary>
    object Resolve(string path, out object owner, out MemberInfo member)
    {
        object value = Manager() ?? throw new InvalidOperationException("no GameManager in the scene");
        owner = null;
        member = null;
        foreach (string part in path.Split('.')) {
            string name = part;
            int index = -1;
            // An index is recognised only at the end of a part, and the text between the brackets
            // must parse as an int.
            if (part.EndsWith("]")) {
                int open = part.IndexOf('[');
                index = int.Parse(part.Substring(open + 1, part.Length - open - 2));
                name = part.Substring(0, open);
            }
            owner = value;
            member = null;
            // Private fields of a base class are found on that class.
            for (var t = value.GetType(); t != null && member == null; t = t.BaseType) {
                // DeclaredOnly asks each class only for its own members, walking up from the
                // runtime type; a field wins over a property of the same name.
                member = (MemberInfo)t.GetField(name, Members) ?? t.GetProperty(name, Members);
            }
            if (member == null) throw new ArgumentException("no " + name + " in " + path);
            value = member is FieldInfo f ? f.GetValue(owner) : ((PropertyInfo)member).GetValue(owner);
            if (index >= 0) {
                // A null owner marks the value as a list entry, which Set refuses to write.
                owner = null;
                value = ((IList)value)[index];
            }
        }
        return value;
    }

    void Set(string path, string text)
    {
        Resolve(path, out object owner, out MemberInfo member);
        if (owner == null) throw new ArgumentException("set takes a field or property, not an entry: " + path);
        var type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
        // The member's name is passed on so that objects Convert creates for a list are named
        // after it.
        object value = Convert(text, type, member.Name);
        if (member is FieldInfo field) field.SetValue(owner, value);
        else ((PropertyInfo)member).SetValue(owner, value);
    }

    static readonly JsonSerializerOptions json = new JsonSerializerOptions {
        IncludeFields = true,
        Converters = { new JsonStringEnumConverter(), new SpriteConverter() },
    };

    object Convert(string text, Type type, string name)
    {
        // "@" is tested first, so "@events.json" deserializes that file into any target type, and
        // a value starting with @ is never taken literally, even for a string.
        if (text.StartsWith("@")) return JsonSerializer.Deserialize(File.ReadAllText(text.Substring(1)), type, json);
        if (type == typeof(string)) return text;
        if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return float.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(bool)) return bool.Parse(text);
        // An existing object with that name is reused; otherwise one is created under it.
        if (type == typeof(GameObject)) return Host.FindObject(text) ?? Host.CreateObject(text);
        if (type == typeof(UnityEvent)) {
            var manager = Manager();
            // The text names a parameterless instance method on the scene's GameManager, public or
            // not; the event calls it on that manager each time it is invoked.
            var method = manager.GetType().GetMethod(text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?? throw new ArgumentException("no " + text + "() on " + manager.GetType().Name);
            var e = new UnityEvent();
            e.AddListener(() => method.Invoke(manager, null));
            return e;
        }
        if (type == typeof(GameObject[]) || type == typeof(List<GameObject>)) {
            // A number creates that many new objects named through Host.ObjectName from the member
            // name, so "3" gives three new objects. Other text is a comma list of names, each
            // found or created, so "Door, Key" gives Door and Key.
            IEnumerable<GameObject> objects = int.TryParse(text, out int count)
                ? Enumerable.Range(0, count).Select(i => Host.CreateObject(Host.ObjectName(name)))
                : text.Split(',').Select(n => Host.FindObject(n.Trim()) ?? Host.CreateObject(n.Trim()));
            return type.IsArray ? objects.ToArray() : (object)objects.ToList();
        }
        // Any other type, such as an enum or a double, can only be set through an @ file.
        throw new ArgumentException("set cannot write a " + type.Name);
    }

    static string Show(object value)
    {
        // String is tested before IEnumerable because a string is a sequence of chars. Lists are
        // joined with ", ", and each entry is shown recursively.
        switch (value) {
            case null: return "null";
            case string s: return s;
            case GameObject go: return go.name + (go.activeSelf ? " (active)" : " (inactive)");
            case Component c: return Show(c.gameObject);
            case IEnumerable list: return string.Join(", ", list.Cast<object>().Select(Show));
            case float x: return x.ToString(CultureInfo.InvariantCulture);
            default: return value.ToString();
        }
    }

    // A face in the dialogue data is given by its sprite name.
    class SpriteConverter : JsonConverter<Sprite>
    {
        /// <summary>
        /// Only the name is set on the new sprite; no image is loaded.
        /// </summary>
        public override Sprite Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options) { return new Sprite { name = reader.GetString() }; }
        public override void Write(Utf8JsonWriter writer, Sprite value, JsonSerializerOptions options) { writer.WriteStringValue(value.name); }
    }
}
