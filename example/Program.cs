using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity's part around the game. It starts the build's first scene, runs the
/// frames, keys, mouse and contacts that typed commands ask for, one a line, and after each shows
/// what a player would see and hear.
/// </summary>
public static class Program
{
    /// <summary>
    /// Drawn objects printed by the last Show. A destroyed one tests false through Object's bool
    /// operator, and that is how Show finds it gone.
    /// </summary>
    private static List<GameObject> shown = new List<GameObject>();

    public static void Main()
    {
        PlayerPrefs.Load("playerprefs.txt");
        Scenes.Start();
        Show();
        string line;
        while((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            // Blank lines and lines starting with # are echoed but not run. A failed command
            // prints its own error and skips Show.
            if(line.Trim().Length > 0 && !line.StartsWith("#") && Do(line))
                Show();
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Runs one command, then a frame to see it. A line it cannot read, or a name it cannot find,
    /// is answered with one line.
    /// </summary>
    public static bool Do(string line)
    {
        // Repeated spaces give no empty words. A missing argument, bad number, unknown key or
        // unknown name throws, and the catch below turns it into one line.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch(words[0])
            {
                case "wait":
                    Engine.Run(Number(words[1]));
                    return true;
                case "press":
                    // Each half runs its own frame, so the key is down for exactly one frame. If
                    // the hold fails, && skips the release.
                    return Do("hold " + words[1]) && Do("release " + words[1]);
                case "hold":
                    Input.held.Add(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "release":
                    Input.held.Remove(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "click":
                    // An object with a Button has its listeners called directly. Any other object,
                    // such as the door, is sent OnMouseDown.
                    Button button = Find(words[1]).GetComponent<Button>();
                    if(button)
                        button.onClick.Invoke();
                    else
                        Engine.Mouse(Find(words[1]), "OnMouseDown");
                    break;
                case "touch":
                    Engine.Touch(Find(words[1]), Find(words[2]));
                    break;
                case "part":
                    Engine.Part(Find(words[1]), Find(words[2]));
                    break;
                case "place":
                    Transform placed = Find(words[1]).transform;
                    // Only x and y change, so the object keeps its depth.
                    placed.position = new Vector3(Number(words[2]), Number(words[3]), placed.position.z);
                    break;
                case "stroke":
                    // Stroke runs its own frames, so this returns before the shared frame below.
                    Stroke(new Vector3(Number(words[1]), Number(words[2]), 0), new Vector3(Number(words[3]), Number(words[4]), 0));
                    return true;
                case "slide":
                    Find(words[1]).GetComponent<Slider>().value = Number(words[2]);
                    break;
                default:
                    throw new FormatException("no such command");
            }
            // Every command except wait and stroke ends with this one frame, so its effect is
            // visible.
            Engine.Frame();
            return true;
        }
        catch(Exception e)
        {
            Console.WriteLine("cannot do \"" + line + "\": " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// Presses the mouse on the slash area at one screen point and carries it out of the area at
    /// another while held, a frame at each step.
    /// </summary>
    private static void Stroke(Vector3 from, Vector3 to)
    {
        // The cursor is at the start point before the press. The move to the end point gets its
        // own frame while the button is still held. OnMouseExit is sent before the button is
        // released.
        GameObject area = Find("SlashArea");
        Input.mousePosition = from;
        Engine.Frame();
        Input.mouseHeld = true;
        Engine.Mouse(area, "OnMouseDown");
        Engine.Frame();
        Input.mousePosition = to;
        Engine.Frame();
        Engine.Mouse(area, "OnMouseExit");
        Input.mouseHeld = false;
        Engine.Frame();
    }

    private static GameObject Find(string name)
    {
        // Engine.Find gives null for an unknown name. The exception carries the name into Do's
        // one-line answer.
        return Engine.Find(name) ?? throw new ArgumentException("nothing is named " + name);
    }

    private static float Number(string word)
    {
        // Invariant culture, so 0.5 parses the same under any locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static string Text(float f)
    {
        // At most two decimals and no trailing zeros: 3f prints 3, 0.5f prints 0.5, 102.456f
        // prints 102.46.
        return f.ToString("0.##", CultureInfo.InvariantCulture);
    }

    private static string Text(Vector3 v)
    {
        return "(" + Text(v.x) + ", " + Text(v.y) + ", " + Text(v.z) + ")";
    }

    /// <summary>
    /// The scene and its texts, the player, each drawn object, the camera and the sound.
    /// </summary>
    private static void Show()
    {
        // Only active objects count. Texts come first, then buttons in brackets, sliders with
        // their values, and shelves as solid or letting through, read from isTrigger.
        List<GameObject> active = Engine.objects.Where(g => g.activeInHierarchy).ToList();
        Console.WriteLine("  " + SceneManager.loaded + ": " + string.Join(" | ", active.SelectMany(g => g.GetComponents<Text>()).Select(t => t.text)
            .Concat(active.Where(g => g.GetComponent<Button>()).Select(g => "[" + g.name + "]"))
            .Concat(active.Where(g => g.GetComponent<Slider>()).Select(g => g.name + " " + Text(g.GetComponent<Slider>().value)))
            .Concat(active.Where(g => g.tag == "Shelf").Select(g => g.name + (g.GetComponent<Collider2D>().isTrigger ? " lets through" : " solid")))));
        GameObject player = Engine.Find("Player");
        // Outside scenes with a Player the list is empty, so shown is emptied and no later line
        // reports objects as gone.
        List<GameObject> drawn = player ? Engine.objects.Where(g => g.GetComponent<SpriteRenderer>()).ToList() : new List<GameObject>();
        if(player)
        {
            Console.WriteLine("  Player at " + Text(player.transform.position) + ", velocity " + Text(player.GetComponent<Rigidbody2D>().velocity));
            // Each entry shows the sprite, (hidden) when the object or a parent is inactive or the
            // renderer is off, the angles when they are not all zero, and the position for clones.
            // Objects from the last Show that now test false come last, as gone.
            Console.WriteLine("  " + string.Join(", ", drawn.Select(g => g.name + " " + g.GetComponent<SpriteRenderer>().sprite.name
                + (g.activeInHierarchy && g.GetComponent<SpriteRenderer>().enabled ? "" : " (hidden)")
                + (g.transform.localEulerAngles.Equals(new Vector3()) ? "" : " turned " + Text(g.transform.localEulerAngles))
                + (g.name.EndsWith("(Clone)") ? " at " + Text(g.transform.position) : ""))
                .Concat(shown.Where(g => !g).Select(g => g.name + " gone"))));
            Console.WriteLine("  camera at " + Text(Camera.main.transform.position));
        }
        shown = drawn;
        // Index 0 is the effects source and 1 the music source, in the order the intro builder
        // adds them.
        AudioSource[] sources = Engine.objects.First(g => g.GetComponent<AudioManager>()).GetComponents<AudioSource>();
        Console.WriteLine("  music: " + (sources[1].isPlaying ? sources[1].clip.name : "none") + ", volumes " + Text(sources[0].volume) + " effects and "
            + Text(sources[1].volume) + " music, effects played: " + string.Join(", ", sources[0].played.Select(c => c.name)));
        // Clearing makes each Show list only the effects played since the previous one.
        sources[0].played.Clear();
    }
}
