/*
 * Drives the scene from text commands. Main builds the scene, then reads standard input line by
 * line, echoes each non-blank command, runs it and advances the game one frame. If a command
 * throws, its message is printed and the loop goes on. Commands find objects by name among active
 * ones. Member calls reach the object's components and the object itself through reflection.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: loads the scene, then runs one command a line from standard input, each
/// followed by a frame of 0.02 s: click NAME, NAME.MEMBER [ARG...], wait SECONDS, show.
/// </summary>
public static class Program
{
    const float Frame = 0.02f;

    public static void Main()
    {
        Scene.Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            // A failed command prints its message and the loop goes on, and the frame below still
            // runs, so even a bad command advances time.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }
            PlayerLoop.Step(Frame);
        }
    }

    static void Run(string line)
    {
        if (line == "show")
        {
            foreach (GameObject root in PlayerLoop.objects.Where(g => g.transform.parent == null).ToArray())
            {
                Show(root, "");
            }
        }
        else if (line.StartsWith("wait "))
        {
            // Seconds become whole frames: wait 1 gives 1 / 0.02 = 50 steps, plus the step after
            // every command; wait 0.01 rounds 0.5 to the even 0 and adds none, as does a negative
            // time.
            for (int i = (int)Math.Round(float.Parse(line.Substring(5), CultureInfo.InvariantCulture) / Frame); i > 0; i--)
            {
                PlayerLoop.Step(Frame);
            }
        }
        else if (line.StartsWith("click "))
        {
            Find(line.Substring(6)).GetComponent<Button>().onClick.Invoke();
        }
        else if (line.Contains('.'))
        {
            // Splits at the first dot, so an object name cannot itself contain one.
            Call(Find(line.Substring(0, line.IndexOf('.'))), line.Substring(line.IndexOf('.') + 1));
        }
        else
        {
            throw new Exception("unknown command");
        }
    }

    static GameObject Find(string name)
    {
        // Objects are searched in creation order, so of two active objects with one name the first
        // built wins.
        GameObject found = PlayerLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        if (found == null)
        {
            throw new Exception("no active object " + name);
        }
        return found;
    }

    // As a button's OnClick, an animation event or a trigger: a method of one of the object's
    // components or of the object itself, or else a public field of that name.
    static void Call(GameObject target, string command)
    {
        // A quoted argument stays one word with its quotes, e.g. say "a b" c gives say, "a b" and
        // c; Convert strips the quotes only for string parameters.
        string[] words = Regex.Matches(command, "\"[^\"]*\"|\\S+").Select(m => m.Value).ToArray();
        string[] args = words.Skip(1).ToArray();
        // Components are tried in the order added, Transform first, and the GameObject last, so
        // its SetActive is reached only when no component answers.
        foreach (object receiver in target.GetComponents<Component>().Append<object>(target))
        {
            // Only name and parameter count must match; of same-count overloads the first listed
            // is taken.
            MethodInfo method = receiver.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == words[0] && m.GetParameters().Length == args.Length);
            FieldInfo field = receiver.GetType().GetField(words[0]);
            // On each receiver a method wins over a field, and the first receiver with either ends
            // the search.
            if (method != null)
            {
                object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                // DoNotWrapExceptions lets the method's own exception reach Main, so its message
                // is printed rather than a TargetInvocationException's.
                method.Invoke(receiver, BindingFlags.DoNotWrapExceptions, null, values, null);
                return;
            }
            if (field != null && args.Length == 1)
            {
                field.SetValue(receiver, Convert(args[0], field.FieldType));
                return;
            }
        }
        throw new Exception(target.name + " has no " + words[0] + " for " + args.Length + " arguments");
    }

    static object Convert(string arg, Type type)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, arg);
        }
        if (type == typeof(Sprite))
        {
            // Sprites are looked up by name in Scene.sprites; an unknown name throws.
            return Scene.sprites.First(s => s.name == arg);
        }
        if (type == typeof(string))
        {
            return arg.Trim('"');
        }
        // Everything else parses with the invariant culture, so decimals use a point: 0.5 for a
        // float.
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    static void Show(GameObject go, string indent)
    {
        // An inactive object hides its whole subtree.
        if (!go.activeSelf)
        {
            return;
        }
        Console.WriteLine(indent + go.name + string.Concat(go.GetComponents<Component>().Where(c => !(c is Transform)).Select(Describe)));
        foreach (Transform child in go.transform.children)
        {
            Show(child.gameObject, indent + "  ");
        }
    }

    // A component's public number, flag, enum, string and sprite fields.
    static string Describe(Component component)
    {
        // Only public instance fields of simple types are listed; properties and references such
        // as Text are left out.
        string[] values = component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
            .Where(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string) || f.FieldType == typeof(Sprite))
            .Select(f => f.Name + "=" + Value(f.GetValue(component))).ToArray();
        return " [" + string.Join(" ", new[] { component.GetType().Name }.Concat(values)) + "]";
    }

    static string Value(object value)
    {
        if (value is UnityEngine.Object named)
        {
            return named.name;
        }
        return value is string ? "\"" + value + "\"" : System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
