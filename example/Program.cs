/*
 * Drives the game from standard input: Start loads the first scene of the build and runs frames
 * until one ends without loading another. After that, each line is a command that acts on Host's
 * live objects. Reading stops when Application.Quit sets Host.quit or input ends, and a command
 * that throws is printed without ending the loop.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.Track;

Commands.Start();
string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
    // Script exceptions arrive unwrapped because Host.Call invokes with DoNotWrapExceptions; bad
    // numbers given to int.Parse or float.Parse land here too.
    try
    {
        Commands.Run(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}

/// <summary>
/// Unity's part: starts the first scene of the build, runs frames of 1/60 s and passes on what the
/// player and the physics do, one typed command a line.
/// </summary>
public static class Commands
{
    const float Frame = 1 / 60f;

    public static void Start()
    {
        Host.Start(Scenes.Names, Scenes.Build);
        while (Host.Frame(Frame)) { }
    }

    public static void Run(string line)
    {
        // Repeated spaces are dropped. An empty line, or a case whose when guard fails (such as
        // key with an unknown key name), falls through to default.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            // Form: click Type.Method [int], e.g. click LevelManger.SelectLevel 3; the script is
            // the first of that type name found on an active object.
            case "click" when words.Length > 1 && words[1].Contains('.'):
                var names = words[1].Split('.');
                var script = Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>())
                    .FirstOrDefault(b => b.GetType().Name == names[0]);
                if (script == null)
                {
                    Console.WriteLine("no active script " + names[0]);
                    return;
                }
                // Every live script on that object with a method of that name gets the call, and
                // only methods that take a parameter receive the number.
                script.gameObject.SendMessage(names[1], words.Length > 2 ? int.Parse(words[2]) : null);
                break;
            case "slide" when words.Length == 3:
                var slider = GameObject.Find(words[1])?.GetComponent<Slider>();
                if (slider == null)
                {
                    Console.WriteLine("no slider " + words[1]);
                    return;
                }
                slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                // Input.GetKeyDown sees the key during the frame run below, and the set is cleared
                // when that frame ends.
                Host.keys.Add(key);
                break;
            // Form: enter Target Trigger; enter becomes OnTriggerEnter and is sent to every active
            // object named Target, with the trigger's collider as argument.
            case "enter" or "stay" or "exit" when words.Length == 3:
                var trigger = GameObject.Find(words[2]);
                var targets = Host.objects.Where(o => o.activeInHierarchy && o.name == words[1]).ToArray();
                if (trigger == null || targets.Length == 0)
                {
                    Console.WriteLine("no object " + (trigger == null ? words[2] : words[1]));
                    return;
                }
                var collider = trigger.GetComponent<Collider>() ?? trigger.AddComponent<Collider>();
                foreach (var target in targets)
                    target.SendMessage("OnTrigger" + char.ToUpper(words[0][0]) + words[0].Substring(1), collider);
                break;
            case "wait" when words.Length == 2:
                // wait 1.01 gives Round(60.6) = 61 frames. Scenes loaded mid-wait load inside
                // Host.Frame, so no settling loop follows.
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); i > 0 && !Host.quit; i--)
                    Host.Frame(Frame);
                return;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        // A scene loaded by this frame starts before the next command, as it would before the next click.
        while (Host.Frame(Frame)) { }
    }

    static void Show()
    {
        Console.WriteLine($"scene {Host.scene}, time scale {Time.timeScale}, volume {AudioListener.volume}");
        foreach (var o in Host.objects.Where(o => o.activeInHierarchy))
            foreach (var c in o.GetComponents<Component>())
            {
                // Components with no case here, such as Transform, give null and print nothing; a
                // cart with no track prints a bare "on track".
                string shown = c switch
                {
                    Text t => "text " + t.text,
                    Image i => "image " + (i.sprite ? i.sprite.name + ", " : "") + "fill " + i.fillAmount,
                    Slider s => "slider " + s.value,
                    Camera => "camera",
                    Canvas => "canvas",
                    Button b => b.interactable ? "button" : "button, locked",
                    TrackCart k => "on track " + k._currentTrack?.gameObject.name,
                    _ => null
                };
                if (shown != null)
                    Console.WriteLine("  " + o.name + ": " + shown);
            }
    }
}
