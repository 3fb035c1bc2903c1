/*
 * Runs the game headless as a text console: Main boots the engine, using the first argument as the
 * data folder if one is given, then reads one command per input line until input ends or the
 * quitting event sets quit. Run splits each line and either advances the engine through Frames
 * with keys held, calls a behaviour method by name through Click, or lists the live objects
 * through Show. Empty lines and every recognised command end with a Status line. Boot must run
 * before Run, because it resets the engine, registers the scenes and loads scene 0.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Set by the Application.quitting handler; the loop in Main and the loop in Frames both stop
    /// once it is true.
    /// </summary>
    public static bool quit;

    public static void Main(string[] args)
    {
        Boot(args.Length > 0 ? args[0] : null);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    public static void Boot(string dataPath)
    {
        if (dataPath != null)
        {
            Application.persistentDataPath = dataPath;
        }
        quit = false;
        // Removing before adding means a second call to Boot still leaves Quit subscribed once, so
        // quitting does not run it twice.
        Application.quitting -= Quit;
        Application.quitting += Quit;
        Engine.Reset();
        Scenes.Register();
        Engine.Load(0);
    }

    public static string Run(string line)
    {
        // RemoveEmptyEntries makes repeated spaces harmless. A blank line yields no words, reaches
        // case null and returns only the status.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    Frames(int.Parse(words[1]));
                    break;
                case "hold":
                    // For example "hold W+A 5" holds W and A for five frames. Key names must match
                    // KeyCode members exactly, including case, or Enum.Parse throws
                    // ArgumentException.
                    Frames(int.Parse(words[2]), words[1].Split('+').Select(Enum.Parse<KeyCode>).ToArray());
                    break;
                case "press":
                    // A press is one frame in which the key is both held and newly down.
                    Frames(1, Enum.Parse<KeyCode>(words[1]));
                    break;
                case "click":
                    return Click(words[1], words.Length > 2 ? words[2] : null) + Status();
                case "show":
                    return Show() + Status();
                default:
                    return "commands: wait N, hold KEYS N, press KEY, click METHOD [ARG], show";
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            // A missing word gives IndexOutOfRangeException, a non-numeric count gives
            // FormatException and an unknown key gives ArgumentException; each produces this reply
            // instead of ending the program.
            return "not understood: " + line;
        }
        return Status();
    }

    static void Quit()
    {
        quit = true;
    }

    static void Frames(int count, params KeyCode[] keys)
    {
        // Passing i == 0 marks the keys as newly pressed only on the first frame, so GetKeyDown
        // fires once while GetKey stays true for all count frames. The loop ends early if a step
        // raises quitting.
        for (int i = 0; i < count && !quit; i++)
        {
            Input.Hold(i == 0, keys);
            Engine.Step();
        }
        // Releases every key afterwards, so later commands start with nothing held.
        Input.Hold(false);
    }

    static string Click(string method, string arg)
    {
        // The argument also names the button's GameObject. With "click M 3" the object named 3 is
        // checked, and if it exists but is not interactable nothing is invoked.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == arg);
        if (button != null && !button.interactable)
        {
            return "button " + arg + " is not interactable\n";
        }
        // Objects kept with DontDestroyOnLoad report a scene built with index -1, so they are left
        // out of the search.
        foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.gameObject.scene.buildIndex >= 0))
        {
            // The method must be public, declared on the behaviour's own class, and take exactly
            // one parameter when an argument was given or none otherwise. The first behaviour
            // found with such a method is used.
            MethodInfo target = behaviour.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.DeclaringType == behaviour.GetType() && m.GetParameters().Length == (arg == null ? 0 : 1));
            if (target != null)
            {
                // The text is converted to the parameter's type with the invariant culture, so "3"
                // becomes an int and "0.5" a float whatever the system locale.
                object[] args = arg == null ? new object[0] : new[] { Convert.ChangeType(arg, target.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                try
                {
                    target.Invoke(behaviour, args);
                }
                catch (TargetInvocationException e)
                {
                    // An exception thrown inside the called method is logged, and the command
                    // still counts as handled.
                    Debug.LogException(e.InnerException);
                }
                return "";
            }
        }
        return "no button here calls " + method + "\n";
    }

    static string Show()
    {
        return string.Concat(Object.FindObjectsOfType<Transform>().Select(t => $"{t.gameObject.name} [{t.tag}] {t.position}{Describe(t.gameObject)}\n"));
    }

    static string Describe(GameObject go)
    {
        string text = go.GetComponent<Text>() is Text t ? $" text \"{t.text}\"" : "";
        // Line renderers are skipped here because they are reported as a beam below. A missing
        // material leaves an empty name after the word.
        text += go.GetComponent<Renderer>() is Renderer r && !(r is LineRenderer) ? " material " + r.sharedMaterial?.name : "";
        text += go.GetComponent<Image>() is Image i ? " colour " + i.color : "";
        text += go.GetComponent<Button>() is Button b ? " interactable " + b.interactable : "";
        text += go.GetComponent<Animator>() is Animator a ? " animator " + a.state : "";
        // Only an enabled line renderer is reported, and then as its two end points.
        text += go.GetComponent<LineRenderer>() is LineRenderer l && l.enabled ? $" beam {l.GetPosition(0)} to {l.GetPosition(1)}" : "";
        return text + (go.GetComponent<AudioSource>() is AudioSource s && s.isPlaying ? " playing " + s.clip.name : "");
    }

    static string Status()
    {
        Scene scene = SceneManager.GetActiveScene();
        string line = $"frame {Time.frameCount} | {scene.name} | timeScale {Time.timeScale}";
        foreach (GameObject ball in GameObject.FindGameObjectsWithTag("Player"))
        {
            // Each Player-tagged object must carry a Renderer, since its material is read without
            // a check.
            line += $" | ball {ball.transform.position} {ball.GetComponent<Renderer>().sharedMaterial?.name}";
        }
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            line += " | " + text.text;
        }
        // Volumes use two decimals in the invariant culture, so the output is the same on every
        // locale.
        var sounds = Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => string.Format(CultureInfo.InvariantCulture, "{0} {1:F2}", s.clip.name, s.volume));
        return line + " | sounds: " + string.Join(", ", sounds);
    }
}
