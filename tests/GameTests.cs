using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in keeps static state
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // As the example starts a game: title scene, a frame, Start, main_scene's first frame at the given time
    static Scene_Control Play(float time = 0)
    {
        var button = Game.Title();
        Engine.Frame();
        button.StartGameButton();
        Time.time = time;
        Engine.Frame();
        return GameObject.FindGameObjectWithTag("GameController").GetComponent<Scene_Control>();
    }

    static void Frame(string line)
    {
        Game.Apply(line);
        Engine.Frame();
    }

    // Spawned characters; the first of each tag is the template
    static GameObject[] Spawned(string tag) => GameObject.FindGameObjectsWithTag(tag).Skip(1).ToArray();

    // Stands a character clear of the crowd at (x, 60)
    static GameObject Place(GameObject body, int x)
    {
        // z = 60 lies far past the spawners, which end at z = 15, so no other body stands in the
        // line of fire.
        body.transform.position = new Vector3(x, 1.7f, 60);
        return body;
    }

    // Fires from 0.2 m before the character's face
    static void Shoot(GameObject body, int x)
    {
        Place(body, x);
        // The body's box is 0.5 deep, so its near face is at z = 59.75. From z = 59.55 with yaw 0,
        // the ray runs along +z and enters the box 0.2 m away, at height 1.6, inside the box's
        // range of 0.7 to 2.7.
        Frame($"at {x} 59.55 0 Fire1");
    }

    static string Grade() => GameObject.FindGameObjectWithTag("UI") == null ? null : GameObject.FindGameObjectWithTag("Text").GetComponent<Text>().text;

    [Fact]
    public void StartLoadsMainSceneAndRunsItsFirstFrame()
    {
        var button = Game.Title();
        Engine.Frame();
        Assert.Null(GameObject.FindGameObjectWithTag("GameController"));
        button.StartGameButton();
        Assert.All(new[] { "GameController", "UI", "Text", "Human", "Robot", "Spawner", "Player", "MainCamera", "Trap Hole" },
            tag => Assert.NotNull(GameObject.FindGameObjectWithTag(tag)));
        Engine.Frame();
        Assert.Null(Grade());
        Assert.Equal(250, Spawned("Human").Length + Spawned("Robot").Length);
    }

    [Fact]
    public void CrowdIs250InsideTheSpawnersWith10To19Androids()
    {
        for (int seed = 0; seed < 40; seed++)
        {
            Play(seed);
            var spawners = GameObject.FindGameObjectsWithTag("Spawner").Select(s => s.transform).ToArray();
            var crowd = Spawned("Human").Concat(Spawned("Robot")).Select(c => c.transform.position).ToArray();
            Assert.Equal(250, crowd.Length);
            Assert.InRange(Spawned("Robot").Length, 10, 19);
            Assert.All(crowd, p => Assert.Contains(spawners, s => System.Math.Abs(p.x - s.position.x) * 2 <= s.localScale.x
                && System.Math.Abs(p.z - s.position.z) * 2 <= s.localScale.z));
        }
    }

    [Fact]
    public void ListeningPlaysLoudestWhereThePlayerFacesUntilLetGoOrLeft()
    {
        Play();
        var body = Place(Spawned("Human")[0], 50);
        var audio = body.GetComponent<AudioSource>();
        // From (49, 59), yaw 45 looks along (sin 45°, 0, cos 45°), straight at the body at (50,
        // 60); yaw 225 looks the opposite way.
        Frame("at 49 59 45 Listen");
        Frame("");
        Assert.True(audio.isPlaying && !audio.mute);
        Assert.Equal(1f, audio.volume, 3);
        Assert.Equal(45f, body.transform.eulerAngles.y, 3);
        Frame("at 49 59 225");
        Frame("");
        Assert.Equal(0f, audio.volume, 3);
        Frame("-Listen");
        Frame("");
        Assert.True(audio.mute && !audio.isPlaying);
        Frame("Listen");
        Frame("");
        Assert.True(audio.isPlaying);
        Frame("at 40 59 0");
        Assert.False(audio.isPlaying);
    }

    [Fact]
    public void Fire1KillsOnlyWithinAQuarterMetre()
    {
        var scene = Play();
        var robot = Spawned("Robot")[0];
        Shoot(robot, 50);
        Assert.Equal((249, 1, 0), (scene.RemainingCharacters, scene.AndroidKillCount, scene.HumanKillCount));
        Assert.False(robot.GetComponent<BoxCollider>().enabled);
        Assert.Equal(new Vector3(50, 0.995f, 60), GameObject.FindGameObjectWithTag("Trap Hole").transform.position);
        // Counting the shot, the robot is still listed after 30 frames, which is 3 s at 0.1 s
        // each, and gone after 32.
        for (int i = 0; i < 29; i++) Frame("");
        Assert.Contains(robot, GameObject.FindGameObjectsWithTag("Robot"));
        Frame("");
        Frame("");
        Assert.DoesNotContain(robot, GameObject.FindGameObjectsWithTag("Robot"));
        Shoot(Spawned("Human")[0], 60);
        Assert.Equal((248, 1, 1), (scene.RemainingCharacters, scene.AndroidKillCount, scene.HumanKillCount));
        var far = Place(Spawned("Human")[1], 70);
        // From z = 59.4 the face is 0.35 m away, past the quarter metre, so nothing dies.
        Frame("at 70 59.4 0 Fire1");
        Assert.Equal(248, scene.RemainingCharacters);
        Assert.True(far.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void EndOfRoundShowsTheGradeAndEscapeThenQuits()
    {
        Play();
        var robots = Spawned("Robot");
        // Robots are placed 2 m apart starting at x = 50, so no two of them stand in the same
        // place.
        for (int i = 0; i < robots.Length; i++) Shoot(robots[i], 50 + 2 * i);
        Frame("Fire2");
        Frame("");
        Assert.Equal("A", Grade());
        Play();
        Shoot(Spawned("Human")[0], 50);
        // The first Escape shows the grade without quitting, and a second Escape quits. 'Escape'
        // matches KeyCode.Escape's name, which is what GetKeyDown looks up.
        Frame("Escape");
        Frame("");
        Assert.Equal("F", Grade());
        Assert.False(Application.quitting);
        Frame("Escape");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void FaderClearsTheBlackOverlayThenHidesIt()
    {
        Play();
        var fade = GameObject.FindGameObjectWithTag("Fader").GetComponent<GUITexture>();
        Assert.Equal(new Rect(0, 0, Screen.width, Screen.height), fade.pixelInset);
        Assert.True(fade.enabled);
        Assert.InRange(fade.color.a, 0.5f, 0.99f);
        // 30 frames at 0.1 s each make 3 s of play.
        for (int i = 0; i < 30; i++) Frame("");
        Assert.False(fade.enabled);
        Assert.Equal(Color.clear, fade.color);
    }
}
