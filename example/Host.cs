// The start: does the engine's part for the scripts in src/ and no more. It builds each scene's
// objects in code (blank objects with names and tags, no art), runs frames on the engine stand-in,
// and turns typed commands into the clicks and collisions of a player.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps one snapshot between reports, so each command prints only the net change that it and its
/// frames made; the scene itself lives in the engine's static lists.
/// </summary>
public class Host
{
    /// <summary>
    /// Maps each GameObject, and each Text, Renderer or AudioSource, to its last reported state
    /// string; Build replaces it with the fresh scene's snapshot.
    /// </summary>
    Dictionary<object, string> seen = new Dictionary<object, string>();

    public static void Main()
    {
        var host = new Host();
        string line;
        // The quit flag is checked before each read, so once a command quits no further input line
        // is consumed; end of input also ends the run.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            host.Do(line);
    }

    /// <summary>A new run, with the menu scene loaded.</summary>
    public Host()
    {
        // Clears what an earlier Host left in the engine's lists, PlayerPrefs and clock, since
        // tests build many Hosts in one process.
        Engine.Reset();
        // Its null build makes a request for build index 0 fail as not in the build.
        Engine.scenes.Add((null, null)); // no splash scene at index 0
        Engine.scenes.Add(("menu", () => Build(MenuScene)));
        Engine.scenes.Add(("mode_selection", () => Build(ModeScene)));
        // Build indexes 3 to 25 are levels named by their index, so index 3 is level3 and 25 is
        // the highest valid index.
        for (int i = 3; i <= 25; i++)
            Engine.scenes.Add(("level" + i, () => Build(LevelScene)));
        // Runs before a load clears the old scene, so the command's changes there print ahead of
        // the scene loaded line.
        Engine.unloading = Report;
        SceneManager.LoadScene("menu");
        // The load is only requested above; this frame performs it and runs the first Starts, and
        // Report then prints what Start changed since Build's snapshot.
        Engine.Frame();
        Report();
    }

    /// <summary>Runs one command, then one frame (wait: frames for that much game time), and prints what changed.</summary>
    public void Do(string line)
    {
        // A command that fits no form below, including a wait or move with an unparsable number,
        // falls through to unknown command.
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Looked up before the command and only among active objects, so it stays null until some
        // script shows a bus.
        var player = GameObject.FindGameObjectWithTag("Player");
        // Every command runs at least one frame; wait divides its seconds by the 0.0625 s frame
        // and rounds up, so wait 1 gives 16 frames and wait 0.1 gives 2.
        int frames = 1;
        if (word.Length == 2 && word[0] == "click")
        {
            // Searches hidden objects too and takes the first script in creation order that
            // declares the public method itself; inherited methods don't match.
            var script = GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().FirstOrDefault(s =>
                s.GetType().GetMethod(word[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
            if (script == null)
                Console.WriteLine($"no script in this scene has a method {word[1]}");
            else
                Engine.Call(script, word[1]);
        }
        else if (word.Length == 2 && word[0] == "wait" && float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            frames = Math.Max(1, (int)Math.Ceiling(seconds / Time.deltaTime));
        else if (word.Length == 2 && word[0] == "hit")
        {
            // The hit reaches every script on the player as OnTriggerEnter with this collider;
            // Engine.Call skips a script without that method.
            var trigger = GameObject.FindGameObjectWithTag(word[1])?.GetComponent<Collider>();
            if (player == null || trigger == null)
                Console.WriteLine($"no active bus, or no trigger tagged {word[1]}");
            else
                foreach (var script in player.components.OfType<MonoBehaviour>())
                    Engine.Call(script, "OnTriggerEnter", trigger);
        }
        else if (word.Length == 3 && word[0] == "move"
            && float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
            && float.TryParse(word[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var z))
        {
            if (player == null)
                Console.WriteLine("no active bus to move");
            else
                player.transform.position = new Vector3(x, 0, z);
        }
        else if (word.Length == 2 && word[0] == "load")
        {
            // A number loads by build index, anything else by scene name matched without regard to
            // case; either way the frame below does the load.
            if (int.TryParse(word[1], out var index))
                Application.LoadLevel(index);
            else
                SceneManager.LoadScene(word[1]);
        }
        else
            Console.WriteLine($"unknown command: {line}");
        // Stops early once something calls Application.Quit.
        for (int i = 0; i < frames && !Engine.quit; i++)
            Engine.Frame();
        // One report covers all the frames, so a state that changes and changes back within one
        // wait prints nothing.
        Report();
    }

    /// <summary>
    /// Hidden objects are skipped by FindGameObjectWithTag and FindObjectOfType.
    /// </summary>
    static GameObject Obj(string name, bool shown = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.SetActive(shown);
        return g;
    }

    void Build(Action scene)
    {
        scene();
        // Taken after the build and before any Start, so the first report prints only what scripts
        // changed.
        seen = State();
    }

    static Dictionary<object, string> State()
    {
        var state = new Dictionary<object, string>();
        foreach (var g in GameObject.all)
        {
            // Only visibility, text, material name and volume are tracked; positions never appear
            // in a report.
            state[g] = g.activeSelf ? "shown" : "hidden";
            foreach (var c in g.components)
                if (c is Text t) state[c] = "text " + t.text;
                else if (c is Renderer r) state[c] = "material " + r.material?.name;
                else if (c is AudioSource a) state[c] = "volume " + a.volume.ToString(CultureInfo.InvariantCulture);
        }
        return state;
    }

    /// <summary>Prints a line for each object shown or hidden, text, material or volume changed since the last report.</summary>
    void Report()
    {
        var now = State();
        // Keys missing from the old snapshot are skipped, so newly created objects print nothing;
        // a component prints under its object's name, which AddComponent copies, as in clock text
        // 00:59.
        foreach (var (key, value) in now)
            if (seen.TryGetValue(key, out var was) && was != value)
                Console.WriteLine($"{((UnityEngine.Object)key).name} {value}");
        seen = now;
    }

    static void MenuScene()
    {
        var menu = Obj("Menu").AddComponent<Menu>();
        menu.MENU = Obj("MENU");
        menu.BUS_SELECTION = Obj("BUS_SELECTION", false);
        menu.EXIT = Obj("EXIT", false);
        menu.Setting = Obj("Setting", false);
        menu.LOADING = Obj("LOADING", false);
        var volume = Obj("Sound").AddComponent<sound>();
        // Eight bars, all shown, at volume 1; the tests expect Button3 to hide bars 4 to 8 and set
        // volume 0.3.
        volume.SoundsBar = Enumerable.Range(1, 8).Select(i => Obj("SoundsBar" + i)).ToArray();
        volume.sound_menu = Obj("sound_menu").AddComponent<AudioSource>();
    }

    static void ModeScene()
    {
        var modes = Obj("level_selection").AddComponent<level_selection>();
        modes.MODES = Obj("MODES");
        modes.LEVELS = Obj("LEVELS", false);
        modes.MODE_1 = Obj("MODE_1", false);
        modes.MODE_2 = Obj("MODE_2", false);
        modes.MODE_3 = Obj("MODE_3", false);
        modes.mode2_lock = Obj("mode2_lock");
        modes.mode3_lock = Obj("mode3_lock");
        modes.mode2_text = Obj("mode2_text", false);
        modes.mode3_text = Obj("mode3_text", false);
        modes.Score_mode = Obj("Score_mode").AddComponent<Text>();
    }

    static void LevelScene()
    {
        var gui = Obj("gui_manager").AddComponent<gui_manager>();
        gui.paused = Obj("paused", false);
        gui.cleared = Obj("cleared", false);
        gui.failed = Obj("failed", false);
        gui.canvas = Obj("canvas", false);
        gui.playscreen = Obj("playscreen");
        gui.clock = Obj("clock").AddComponent<Text>();
        gui.time = 60;
        var red = new Material { name = "red" };
        var paint = new Material { name = "paint" };
        // All four buses share the Player tag and start hidden, so a player lookup finds only a
        // bus a script has shown.
        var buses = Enumerable.Range(1, 4).Select(i =>
        {
            var bus = Obj("Bus" + i, false, "Player");
            bus.AddComponent<Renderer>().material = paint;
            var crash = bus.AddComponent<lvl_fail>();
            crash.getobject = bus;
            crash.chngeto_red = red;
            crash.old_material = paint;
            return bus;
        }).ToArray();
        (gui.Bus1, gui.Bus2, gui.Bus3, gui.Bus4) = (buses[0], buses[1], buses[2], buses[3]);
        // Makes child and child1 to child7, each tagged with its own name and shown.
        for (int i = 0; i <= 7; i++)
            Obj(i == 0 ? "child" : "child" + i, true, i == 0 ? "child" : "child" + i);
        // Targets for the hit command, found by tag and passed as the collider of OnTriggerEnter.
        foreach (var tag in new[] { "fail", "clear" })
            Obj(tag, true, tag).AddComponent<Collider>();
        Obj("clear_sound", true, "clear_sound").AddComponent<AudioSource>();
        var pick = Obj("Pick").AddComponent<Pick>();
        pick.pickPoint = Obj("pickPoint");
        // The tests find ParkButton shown when the bus is less than 2 from this point on both x
        // and z.
        pick.pickPoint.transform.position = new Vector3(10, 0, 10);
        pick.ParkButton = Obj("ParkButton", false);
    }
}
