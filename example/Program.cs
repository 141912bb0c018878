/*
 * Builds a small scene, fills the scripts' private serialized fields by reflection and then drives
 * it from text commands on standard input, one per line. Each command feeds input, sends a trigger
 * message between two named objects, advances time in 0.1-second frames, plays a sound or prints
 * the state. The tests call Build and Run too, and any exception from a line is printed before the
 * next line is read.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It builds the scene as the editor would hold it, then runs
/// the commands typed on standard input, one a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // Missing words, a bad number or a name Find does not know all end here, so one
                // bad line never stops the session.
                Console.WriteLine("Cannot run '" + line + "': " + e.Message);
            }
        }
    }

    public static void Build()
    {
        Engine.NewScene();
        // Parsing commands such as "wait 0.7" and printing numbers then use a dot whatever the
        // machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var player = Make("Player", 0f, 0f, 0f, "Player");
        var controller = player.AddComponent<PlayerController>();
        controller.animator = player.AddComponent<Animator>();
        var mark = player.AddComponent<Image>();
        mark.enabled = false;
        // "mark" is non-public, so it is set by reflection, while the public animator field is
        // assigned directly.
        Set(controller, "mark", mark);
        Make("PickUpItemPosition", 0f, 1f, 0.5f).transform.parent = player.transform;
        controller.stonePuter = Make("StonePuter", 0f, 0f, 1f);
        controller.stonePuter.transform.parent = player.transform;
        // Player2Controller.Start copies this into its static canLiftHeavy.
        Set(Make("Player2", 5f, 0f, 0f, "Player2").AddComponent<Player2Controller>(), "canLiftHeavyStones", true);
        Set(Make("Stone", 2f, 0f, 2f).AddComponent<Stone>(), "player", controller);
        var heavy = Make("HeavyStone", 4f, 0f, 4f, "HeavyStone").AddComponent<Stone>();
        heavy.isHeavy = true;
        Set(heavy, "player", controller);
        Make("MiddleStone", 4f, 1f, 4f, "MiddleStone");
        var top = Make("SnowmanTop", -2f, 0f, 2f).AddComponent<SnowmanTopStone>();
        top.height = 1.5f;
        Set(top, "player", controller);
        var sound = Make("SoundManager", 0f, 0f, -5f);
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>();
        // One 0.1-second frame runs every script's Start before the first command and leaves
        // Time.time at 0.1.
        Engine.Frame(0.1f);
    }

    public static void Run(string line)
    {
        // Dropping empty entries lets repeated spaces pass; a blank line gives "", which reaches
        // the default branch.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length == 0 ? "" : words[0])
        {
            case "press":
                Input.Press(words[1]);
                break;
            case "axis":
                Input.SetAxis(words[1], float.Parse(words[2]));
                break;
            case "enter":
            case "exit":
                // For "enter Stone Player", Stone's behaviours get OnTriggerEnter with Player's
                // collider as the argument.
                var other = GameObject.Find(words[2]).GetComponent<Collider>();
                GameObject.Find(words[1]).SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", other);
                break;
            case "wait":
                // Time moves in whole 0.1-second frames: "wait 0.7" runs 7 frames, and "wait 0.04"
                // rounds to none.
                for (var i = Math.Round(float.Parse(words[1]) / 0.1); i > 0; i--)
                    Engine.Frame(0.1f);
                break;
            case "sound":
                SoundManager.PlaySound(words[1]);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    static void Show()
    {
        foreach (var o in Engine.objects)
        {
            var p = o.transform.position;
            var parent = o.transform.parent == null ? "-" : o.transform.parent.gameObject.name;
            Console.WriteLine($"{o.name} tag={o.tag} pos=({p.x:0.00}, {p.y:0.00}, {p.z:0.00}) parent={parent}");
        }
        var player = GameObject.Find("Player");
        var c = player.GetComponent<PlayerController>();
        Console.WriteLine($"Player speed={c.speed} holding={c.isHolding} " +
            $"animator={c.animator.GetBool("isHolding")} mark={player.GetComponent<Image>().enabled}");
        var source = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        Console.WriteLine($"Sound last={source.lastPlayed?.name ?? "-"} playing={source.isPlaying}");
    }

    /// <summary>
    /// Every object gets a BoxCollider, so any of them can be the second name of an enter or exit
    /// command.
    /// </summary>
    static GameObject Make(string name, float x, float y, float z, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, z);
        o.AddComponent<BoxCollider>();
        return o;
    }

    // Sets a serialized field, as the editor does.
    static void Set(object script, string field, object value)
    {
        // Only non-public instance fields are found; for any other name GetField gives null, the
        // call throws and Main reports it.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
