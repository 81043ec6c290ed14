using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The host: the scene registry, the game-data server and the commands of DESIGN.md ("The host example").
public static class Host
{
    static GameDataServer server;

    // Starts the data server (unless UNITY_HOSTS is given), registers the scenes and loads the first one.
    public static void Start(string firstScene = "Splash")
    {
        if (Environment.GetEnvironmentVariable("UNITY_HOSTS") == null)
        {
            server = new GameDataServer(System.IO.Path.Combine(AppContext.BaseDirectory, "gamedata"));
            Environment.SetEnvironmentVariable("UNITY_HOSTS", "gamedata.example=127.0.0.1:" + server.Port);
        }
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(firstScene);
    }

    // The app closing: PlayerPrefs are written, as Unity does on quit; the data server stops.
    public static void Stop()
    {
        PlayerPrefs.Save();
        if (server != null)
        {
            server.Dispose();
            server = null;
        }
    }

    // Runs one command line; returns what it prints ("" for nothing), or null for quit.
    public static string Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return "";
        }
        try
        {
            switch (words[0])
            {
                case "wait":
                    Engine.Run(Float(words[1]));
                    return "";
                case "press":
                    Input.SetButton("Jump", true);
                    return "";
                case "release":
                    Input.SetButton("Jump", false);
                    return "";
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    Engine.Frame();
                    return "";
                case "gui":
                    GUILayout.Press(string.Join(" ", words.Skip(1)));
                    Engine.Frame();
                    return "";
                case "touch":
                    Input.SetTouches(new Touch { phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), words[1]), position = new Vector2(Float(words[2]), Float(words[3])) });
                    Engine.Frame();
                    return "";
                case "click":
                    return Click(Object(words[1])) ? "" : "click: " + words[1] + " is not active, nothing clicked";
                case "toggle":
                    Object(words[1]).GetComponent<Toggle>().isOn = words[2] == "on";
                    return "";
                case "slide":
                    Object(words[1]).GetComponent<Slider>().value = Float(words[2]);
                    return "";
                case "call":
                    return Format(Call(Object(words[1]), words[2], words.Skip(3).ToArray()));
                case "get":
                    return Format(Get(Object(words[1]), words[2]));
                case "screen":
                    return Screen();
                case "quit":
                    return null;
                default:
                    return "unknown command: " + words[0];
            }
        }
        catch (Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            return "error: " + e.GetType().Name + ": " + e.Message;
        }
    }

    static float Float(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static GameObject Object(string path)
    {
        GameObject found = Engine.Find(path);
        if (found == null)
        {
            throw new ArgumentException("no object " + path);
        }
        return found;
    }

    // A pointer click as the event system delivers it: to every IPointerClickHandler of an active object; an inactive
    // one can't be clicked (false).
    public static bool Click(GameObject target)
    {
        if (!target.activeInHierarchy)
        {
            return false;
        }
        foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
        {
            handler.OnPointerClick(new PointerEventData());
        }
        return true;
    }

    static Component Component(GameObject target, string typeName)
    {
        foreach (Component component in target.GetComponents<Component>())
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                if (type.Name == typeName || type.Name.StartsWith(typeName + "`"))
                {
                    return component;
                }
            }
        }
        throw new ArgumentException(target.name + " has no " + typeName);
    }

    // `Component.Method`: invokes the method the way a UnityEvent of a scene does and returns its result: a public
    // method or property setter (set_Name), not a getter, with at most one argument (a trailing params array stays empty).
    public static object Call(GameObject target, string member, params string[] args)
    {
        int dot = member.IndexOf('.');
        Component component = Component(target, member.Substring(0, dot));
        string name = member.Substring(dot + 1);
        MethodInfo method = args.Length > 1 ? null : component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == name && (!m.IsSpecialName || name.StartsWith("set_")) && (m.GetParameters().Length == args.Length || (m.GetParameters().Length == args.Length + 1
                && m.GetParameters().Last().IsDefined(typeof(ParamArrayAttribute), false))));
        if (method == null)
        {
            throw new ArgumentException(component.GetType().Name + " has no public method " + name + " with " + args.Length + " arguments");
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < args.Length; i++)
        {
            values[i] = Convert(args[i], parameters[i].ParameterType);
        }
        if (parameters.Length > args.Length)
        {
            values[args.Length] = Array.CreateInstance(parameters[args.Length].ParameterType.GetElementType(), 0);
        }
        return method.Invoke(component, values);
    }

    static object Convert(string text, Type type)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Object(text).GetComponent(type);
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            return Object(text);
        }
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    // `Component.member[.member...]`: a field or property, as the inspector shows it.
    public static object Get(GameObject target, string member)
    {
        string[] names = member.Split('.');
        object value = Component(target, names[0]);
        for (int i = 1; i < names.Length; i++)
        {
            value = Member(value, names[i]);
        }
        return value;
    }

    static object Member(object owner, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, flags | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return field.GetValue(owner);
            }
            PropertyInfo property = type.GetProperty(name, flags | BindingFlags.DeclaredOnly);
            if (property != null)
            {
                return property.GetValue(owner);
            }
        }
        throw new ArgumentException(owner.GetType().Name + " has no member " + name);
    }

    public static string Format(object value)
    {
        if (value == null)
        {
            return "null";
        }
        if (value is UnityEngine.Object)
        {
            return value is Component ? Path(((Component)value).gameObject) + " (" + value.GetType().Name + ")" : ((UnityEngine.Object)value).name;
        }
        if (value is IFormattable)
        {
            return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
        }
        if (value is IEnumerable && !(value is string))
        {
            return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
        }
        return value.ToString();
    }

    public static string Path(GameObject target)
    {
        string path = target.name;
        for (Transform parent = target.transform.parent; parent != null; parent = parent.parent)
        {
            path = parent.gameObject.name + "/" + path;
        }
        return path;
    }

    // The active scene and every active Text with its path.
    public static string Screen()
    {
        StringBuilder text = new StringBuilder("scene " + Engine.ActiveScene);
        foreach (GameObject root in Engine.Roots)
        {
            foreach (Text label in root.GetComponentsInChildren<Text>(false))
            {
                text.Append("\n" + Path(label.gameObject) + ": " + label.text);
            }
        }
        return text.ToString();
    }
}
