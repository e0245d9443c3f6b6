// The Unity host's part: builds the scenes' objects, clicks Start and runs a frame per line of input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    public static void Main()
    {
        // Number formats such as {fade.color.a:0.00} then always print a dot as the decimal mark,
        // whatever the machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The first frame starts the title scene. The click builds main_scene at once, and the
        // second frame starts main_scene's behaviours, after which the tests find the crowd
        // spawned.
        var button = Title();
        Engine.Frame();
        button.StartGameButton();
        Engine.Frame();
        // Less the two templates
        Console.WriteLine($"{Characters().Length - 2} characters");
        Print();
        // Stops at the end of input or once Application.Quit has set quitting; quitting is tested
        // first, so no further line is read after a quit.
        for (string line; !Application.quitting && (line = Console.ReadLine()) != null;)
        {
            // Applied before the frame because Engine.Frame clears Input.pressed and released at
            // its end, so a line's buttons last exactly one frame.
            Apply(line);
            Engine.Frame();
            Print();
        }
    }

    // The title scene: the menu's Start button, which loads main_scene
    public static StartButtonScript Title()
    {
        // Clear leaves levels alone, so Title can be called again, as the tests do, to restart
        // from an empty scene.
        Application.levels["main_scene"] = MainScene;
        Engine.Clear();
        return new GameObject().AddComponent<StartButtonScript>();
    }

    static void MainScene()
    {
        Make("GameController").AddComponent<Scene_Control>();
        Make("UI");
        Make("Text").AddComponent<Text>();
        Character("Human", 0, -100);
        Character("Robot", 1, -102);
        // Three trigger boxes at x = -15, 0 and 15, each 14 wide and 30 deep, cover x from -22 to
        // 22, with 1 m gaps, and z from -15 to 15.
        for (int x = -15; x <= 15; x += 15)
        {
            Make("Spawner", x, 0, 0, 14, 1, 30).AddComponent<BoxCollider>().isTrigger = true;
        }
        var player = Make("Player", 0, 1.6f, -20, 5, 5, 5);
        player.AddComponent<PlayerScript>();
        player.AddComponent<BoxCollider>().isTrigger = true;
        Make("MainCamera", 0, 1.6f, -20).AddComponent<Camera>();
        Make("Trap Hole", 0, -10, 0);
        var fader = Make("Fader");
        fader.AddComponent<GUITexture>().color = new Color(0, 0, 0, 1);
        fader.AddComponent<SceneFader>();
    }

    /// <summary>
    /// A template far from the crowd at z = -100, with a solid collider that rays can hit; Human
    /// gets designation 0 and Robot gets 1.
    /// </summary>
    static void Character(string tag, int designation, float x)
    {
        var body = Make(tag, x, 1.7f, -100, 0.5f, 2, 0.5f);
        body.AddComponent<BoxCollider>();
        body.AddComponent<AudioSource>();
        body.AddComponent<Body_Control>().designation = designation;
    }

    static GameObject Make(string tag, float x = 0, float y = 0, float z = 0, float width = 1, float height = 1, float depth = 1)
    {
        var o = new GameObject { tag = tag };
        o.transform.position = new Vector3(x, y, z);
        o.transform.localScale = new Vector3(width, height, depth);
        return o;
    }

    static GameObject[] Characters() => GameObject.FindGameObjectsWithTag("Human").Concat(GameObject.FindGameObjectsWithTag("Robot")).ToArray();

    // A line's words: buttons pressed, -button let go, at X Z YAW
    public static void Apply(string line)
    {
        // RemoveEmptyEntries gives every word a first character for the '-' test. An 'at' takes
        // the next three words, so 'at 49 59 45 Listen' puts player and camera at (49, 1.6, 59)
        // with yaw 45 and then presses Listen; too few words throw IndexOutOfRangeException, and a
        // non-number throws FormatException.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < words.Length; i++)
        {
            if (words[i] == "at")
            {
                var position = new Vector3(Number(words[++i]), 1.6f, Number(words[++i]));
                var rotation = Quaternion.Euler(0, Number(words[++i]), 0);
                foreach (var tag in new[] { "Player", "MainCamera" })
                {
                    var transform = GameObject.FindGameObjectWithTag(tag).transform;
                    transform.position = position;
                    transform.rotation = rotation;
                }
            }
            else if (words[i][0] == '-')
            {
                Input.released.Add(words[i].Substring(1));
            }
            else
            {
                Input.pressed.Add(words[i]);
            }
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Print()
    {
        // The fade line appears only while the overlay is enabled, sound lines only for sources
        // playing unmuted, and the grade only while an active object tagged UI exists.
        var fade = GameObject.FindGameObjectWithTag("Fader").GetComponent<GUITexture>();
        if (fade.enabled)
        {
            Console.WriteLine($"fade {fade.color.a:0.00}");
        }
        foreach (var c in Characters())
        {
            var audio = c.GetComponent<AudioSource>();
            if (audio.isPlaying && !audio.mute)
            {
                Console.WriteLine($"heard {c.tag} at {c.transform.position.x:0.00} {c.transform.position.z:0.00} volume {audio.volume:0.00}");
            }
        }
        var scene = GameObject.FindGameObjectWithTag("GameController").GetComponent<Scene_Control>();
        Console.WriteLine($"left {scene.RemainingCharacters}, androids shot {scene.AndroidKillCount}, humans shot {scene.HumanKillCount}");
        if (GameObject.FindGameObjectWithTag("UI") != null)
        {
            Console.WriteLine("grade " + GameObject.FindGameObjectWithTag("Text").GetComponent<Text>().text);
        }
    }
}
