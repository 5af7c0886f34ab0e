// The typed commands of the start; the tests drive the scenes through the same code.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using EngineHost;
using UnityEngine;

public static class Commands
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>Runs one command line; false for `quit`.</summary>
    public static bool Run(string line)
    {
        // Words split at spaces; "double quotes" keep a name with spaces in one word.
        string[] a = line.Trim().Split('"').SelectMany((part, i) => i % 2 == 1 ? new[] { part }
            : part.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
        // An empty line, or one whose first word starts with '#', does nothing and steps no frame.
        // Words come from the split above: `call "Studio Portal" ScenePortal_Script.ChangeScene`
        // splits at the quotes into three parts, and only the even parts are split at spaces, so
        // the words are call, Studio Portal and ScenePortal_Script.ChangeScene.
        if (a.Length == 0 || a[0].StartsWith("#")) return true;
        // Cases that `return true` step no frame of their own. Cases that `break` fall through to
        // the single Host.Frame below.
        switch (a[0])
        {
            case "quit": return false;
            // Steps N frames itself, so no extra frame follows.
            case "frames": Host.Frames(int.Parse(a[1])); return true;
            case "wait": Host.RunSeconds(F(a[1])); return true;
            // The remaining words are joined again, so a key name with spaces needs no quotes.
            case "key": Host.PressKey(string.Join(" ", a.Skip(1))); break;
            case "mouse": Host.MousePosition = new Vector3(F(a[1]), F(a[2]), 0); break;
            case "point":
                // "none" clears the target. The offset is read only when all three numbers are
                // given (five words); otherwise it is zero.
                Host.PointerTarget = a[1] == "none" ? null : Need(a[1]);
                Host.PointerOffset = a.Length >= 5 ? new Vector3(F(a[2]), F(a[3]), F(a[4])) : Vector3.zero;
                break;
            case "press": Host.PressMouse(); break;
            case "release": Host.ReleaseMouse(); break;
            case "scroll": Host.Scroll(F(a[1])); break;
            case "doubleclick": Host.DoubleClick(); break;
            case "gui": Host.ClickGui(string.Join(" ", a.Skip(1))); break;
            // Every word after Component.Method is one argument, converted to that parameter's
            // type.
            case "call": Call(Need(a[1]), a[2], a.Skip(3).ToArray()); break;
            case "show": Console.WriteLine(Show(Need(a[1]), a.Length > 2 ? a[2] : null)); return true;
            case "touch": Host.Touch(Need(a[1]), Need(a[2])); break;
            case "leave": Host.Leave(Need(a[1]), Need(a[2])); break;
            case "xr": Xr(Need(a[1]), a[2], a.Skip(3).ToArray()); break;
            // Raises event code 0 with an int followed by two strings, taken from words 1 to 3.
            case "peer": Host.RaisePeerEvent(0, new object[] { int.Parse(a[1]), a[2], a[3] }); break;
            // Unknown words print a message and step no frame; reading goes on.
            default: Console.Error.WriteLine("Unknown command: " + a[0]); return true;
        }
        // One frame after each input, so its effects have run before the next line is read.
        Host.Frame();
        return true;
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same on any locale. Bad text throws, and Program.Main
    /// prints the message and reads on.
    /// </summary>
    static float F(string s) => float.Parse(s, Inv);

    static GameObject Need(string name)
    {
        var go = Host.FindAny(name);
        // Not found becomes an error naming the object, instead of a null further on.
        if (go == null) throw new ArgumentException("No object named " + name);
        return go;
    }

    static Component Comp(GameObject go, string typeName)
    {
        // Accepts the short or the full type name and takes the first matching component in the
        // object's order.
        var c = go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == typeName || x.GetType().FullName == typeName);
        if (c == null) throw new ArgumentException(go.name + " has no " + typeName);
        return c;
    }

    /// <summary>Calls Component.Method on the object, as a UI button, slider or field would.</summary>
    static void Call(GameObject go, string target, string[] args)
    {
        // Splits at the last dot: "ShellCmd.ExecuteCommand" gives component ShellCmd and method
        // ExecuteCommand. The target must hold a dot.
        int dot = target.LastIndexOf('.');
        var comp = Comp(go, target.Substring(0, dot));
        // Public or private instance methods. The first with that name and the same number of
        // parameters wins, so overloads are told apart only by count.
        var method = comp.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
            .First(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == args.Length);
        var ps = method.GetParameters();
        var values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
            values[i] = Convert(args[i], ps[i].ParameterType);
        Host.Guard(() =>
        {
            // A coroutine (ShellCmd.ExecuteCommand) runs on its component; the text it yields is shown.
            if (method.Invoke(comp, values) is System.Collections.IEnumerator routine) ((MonoBehaviour)comp).StartCoroutine(Echo(routine));
        });
    }

    /// <summary>
    /// Forwards each step unchanged, so the routine's waits still hold. Any string it yields is
    /// printed first. It ends when the routine ends.
    /// </summary>
    static System.Collections.IEnumerator Echo(System.Collections.IEnumerator routine)
    {
        while (routine.MoveNext())
        {
            if (routine.Current is string text) Console.WriteLine(text);
            yield return routine.Current;
        }
    }

    /// <summary>Plays an XR controller: hover/unhover/select/deselect TARGET, press/release
    /// Component.action, move DX DY DZ, turn DX DY DZ (degrees about its own axes).</summary>
    static void Xr(GameObject controller, string verb, string[] args)
    {
        // The first interactor on the controller or its children.
        var interactor = controller.GetComponentInChildren<UnityEngine.XR.Interaction.Toolkit.XRBaseInteractor>();
        switch (verb)
        {
            case "hover": Host.XRHoverEnter(interactor, Need(args[0])); break;
            case "unhover": Host.XRHoverExit(interactor, Need(args[0])); break;
            case "select": Host.XRSelectEnter(interactor, Need(args[0])); break;
            case "deselect": Host.XRSelectExit(interactor, Need(args[0])); break;
            case "press": Host.PressAction(Action(controller, args[0])); break;
            case "release": Host.ReleaseAction(Action(controller, args[0])); break;
            // Move adds a world-space offset. Rotate turns about the controller's own axes, in
            // degrees.
            case "move": controller.transform.position += new Vector3(F(args[0]), F(args[1]), F(args[2])); break;
            case "turn": controller.transform.Rotate(F(args[0]), F(args[1]), F(args[2])); break;
            default: throw new ArgumentException("Unknown xr verb " + verb);
        }
    }

    static UnityEngine.InputSystem.InputAction Action(GameObject controller, string member)
    {
        object value = Member(controller, member);
        var prop = value.GetType().GetProperty("action");
        // A value with an "action" property (a wrapper) gives that property's value. Otherwise the
        // value itself must be an InputAction, or the cast throws.
        return (UnityEngine.InputSystem.InputAction)(prop != null ? prop.GetValue(value) : value);
    }

    static object Member(GameObject go, string member)
    {
        // Unlike Call, this splits at the first dot: "A.b.c" is component A, then member b on it,
        // then c on that. A field wins over a property of the same name.
        int dot = member.IndexOf('.');
        object value = Comp(go, member.Substring(0, dot));
        foreach (var part in member.Substring(dot + 1).Split('.'))
        {
            var t = value.GetType();
            var f = t.GetField(part, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            value = f != null ? f.GetValue(value) : t.GetProperty(part, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(value);
        }
        return value;
    }

    static object Convert(string s, Type t)
    {
        // Tried in order: string as is, GameObject by name, bool by bool.Parse, enum by member
        // name, then ChangeType with the invariant culture ("0.75" to a float).
        if (t == typeof(string)) return s;
        if (t == typeof(GameObject)) return Need(s);
        if (t == typeof(bool)) return bool.Parse(s);
        if (t.IsEnum) return Enum.Parse(t, s);
        return System.Convert.ChangeType(s, t, Inv);
    }

    /// <summary>The object's state, or one member of one of its components.</summary>
    public static string Show(GameObject go, string member)
    {
        // With no member, shows the name, activeInHierarchy, world position and component type
        // names.
        if (member == null)
            return go.name + " active=" + go.activeInHierarchy + " position=" + go.transform.position
                + " components=" + string.Join(",", go.GetComponents<Component>().Select(c => c.GetType().Name));
        object value = Member(go, member);
        // Strings are IEnumerable too, so they are excluded here to keep them from printing char
        // by char. Other collections print as "[a, b]".
        string text = value is System.Collections.IEnumerable e && !(value is string)
            ? "[" + string.Join(", ", e.Cast<object>()) + "]"
            : System.Convert.ToString(value, Inv);
        return go.name + " " + member + " = " + text;
    }
}
