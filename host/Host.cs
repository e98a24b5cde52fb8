// The start: plays the Unity player. It builds the scenes, loads scene 0 and runs one command a
// line from standard input (see README.md), then frames until no scene load is pending.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Finds public and non-public instance members, so Call can reach a script's private methods
    /// and fields; static members are not found.
    /// </summary>
    const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Main()
    {
        Start();
        string line;
        // Stops once PlayerLoop.quit is set or standard input ends, which is when ReadLine returns
        // null.
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Start()
    {
        // Invariant culture makes float.Parse and Convert.ChangeType read 0.5 with a dot, and
        // makes numbers print with a dot, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerLoop.Boot(Scenes.all);
    }

    public static void Command(string line)
    {
        // Repeated spaces give no empty words, so a blank line has zero words and does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words.Length == 0)
            {
                return;
            }
            if (words[0] == "wait")
            {
                // "wait 1.5" runs the loop for 1.5 seconds; with no number, words[1] throws and
                // the catch prints it.
                PlayerLoop.Run(float.Parse(words[1]));
            }
            else if (words[0] == "show")
            {
                Array.ForEach(PlayerLoop.roots.ToArray(), root => Show(root.transform, ""));
            }
            else
            {
                // "GameManager.Pause" splits into the type and member names, and the remaining
                // words are the arguments; a word with no dot leaves name[1] out of range, which
                // is reported as an error.
                Call(words[0].Split('.'), words[1..]);
            }
            // Reached only when the command did not throw.
            PlayerLoop.Settle();
        }
        catch (Exception e)
        {
            // Reflection wraps a called method's exception in TargetInvocationException, so the
            // inner message is printed when there is one.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    // Type.Method args calls the method on the first active component of the type; Type.field
    // prints the field, and Type.field value sets it.
    static void Call(string[] name, string[] args)
    {
        // Looks only in the game's assembly, the one that holds GamePlayInfo, and matches by short
        // name; the first match wins.
        Type type = typeof(GamePlayInfo).Assembly.GetTypes().FirstOrDefault(t => t.Name == name[0] && t.IsSubclassOf(typeof(Component)))
            ?? throw new Exception("no component type " + name[0]);
        // GetComponent also matches derived types, so the target is the first active object
        // holding a component of this type or a subclass.
        Component target = PlayerLoop.All().Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null)
            ?? throw new Exception("no active " + name[0]);
        // Overloads are told apart by argument count only; the first one found with that count is
        // used.
        MethodInfo method = type.GetMethods(members).FirstOrDefault(m => m.Name == name[1] && m.GetParameters().Length == args.Length);
        if (method != null)
        {
            object result = method.Invoke(target, method.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray());
            if (method.ReturnType != typeof(void))
            {
                Console.WriteLine(result);
            }
            return;
        }
        // Fields are tried only when no method matched both the name and the count.
        FieldInfo field = type.GetField(name[1], members) ?? throw new Exception("no member " + name[1]);
        object value = field.GetValue(target);
        if (args.Length == 0)
        {
            // A Slider field prints its value, and an array prints its elements, for example "0,
            // 5, 10, 15".
            Console.WriteLine(value is Slider shown ? shown.value : value is Array array ? string.Join(", ", array.Cast<object>()) : value);
        }
        else if (value is Slider slider)
        {
            // The field keeps the same slider; only the slider's value moves.
            slider.value = float.Parse(args[0]);
        }
        else
        {
            field.SetValue(target, Parse(args[0], field.FieldType));
        }
    }

    static object Parse(string arg, Type type)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, arg);
        }
        if (type.IsSubclassOf(typeof(Component)))
        {
            // A component argument names an active object, and that object's component of the
            // parameter type is passed.
            return GameObject.Find(arg)?.GetComponent(type) ?? throw new Exception("no active " + arg);
        }
        // Other types, such as int, float or bool, go through Convert.ChangeType, so "3" becomes
        // 3.
        return Convert.ChangeType(arg, type);
    }

    // Prints an active object, what it shows, and its active children, indented.
    static void Show(Transform t, string indent)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Slider slider = t.GetComponent<Slider>();
        AudioSource audio = t.GetComponent<AudioSource>();
        Console.WriteLine(indent + t.gameObject.name
            + (text != null ? " text " + text.text : "")
            + (image != null ? " sprite " + image.sprite : "")
            + (slider != null ? " value " + slider.value : "")
            + (audio != null ? $" volume {audio.volume} mute {audio.mute} clip {audio.clip} played {audio.last_played}" : ""));
        for (int i = 0; i < t.childCount; i++)
        {
            // Each level down is indented two more spaces.
            Show(t.GetChild(i), indent + "  ");
        }
    }
}
