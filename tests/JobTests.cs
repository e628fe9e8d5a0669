/*
 * Drives the game through Game.Step exactly as typed lines would, then checks positions, text,
 * sounds and time scale. Each test gets a fresh instance, whose constructor sends Console output
 * into screen and calls Game.Start, which clears the engine's world and builds the Level scene.
 * Sounds are counted from the printed sound lines. The helpers look objects up by name in
 * Engine.Objects, hidden ones included, while Endings lists only shown ones.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Plays the scenes that the start in example/ builds, from typed steps, as a player would.</summary>
public class JobTests
{
    /// <summary>
    /// Everything the game prints lands here, so Heard can count sound lines.
    /// </summary>
    readonly StringWriter screen = new StringWriter();

    public JobTests()
    {
        Console.SetOut(screen);
        Game.Start();
    }

    /// <summary>
    /// Looks through every object still in the world, shown or hidden, and gives the first with
    /// that name.
    /// </summary>
    static GameObject Find(string name) => Engine.Objects.Find(o => o.name == name);
    static Vector2 At(string name) => Find(name).transform.position;
    static string Text(string name) => Find(name).GetComponent<TextMeshPro>().text;
    static string[] Endings => Engine.Objects.Where(o => o.activeSelf && o.name.EndsWith("ending")).Select(o => o.name).ToArray();
    /// <summary>
    /// Counts printed lines equal to "sound: " plus the name after trimming, so "theme in 1 s"
    /// matches a PlayDelayed(1) of the theme, and the trim drops a trailing carriage return.
    /// </summary>
    int Heard(string sound) => screen.ToString().Split('\n').Count(line => line.Trim() == "sound: " + sound);

    static void Play(params string[] steps) => Array.ForEach(steps, Game.Step);

    /// <summary>
    /// Walks up, then makes count trips right and back left; the tests treat each trip as one hit
    /// from the guard.
    /// </summary>
    static void Hits(int count)
    {
        Play("up 15");
        for (int i = 0; i < count; i++)
            Play("right 7", "left 7");
    }

    /// <summary>
    /// Walks right onto the Exit, clicks through both Outro lines at two clicks a line, then plays
    /// one more frame.
    /// </summary>
    static void ReachFinale(params string[] before) => Play(before.Concat(new[] { "right 90", "click", "click", "click", "click", "1" }).ToArray());

    [Fact]
    public void Walk()
    {
        Play("right up 11");
        // Diagonal input moves at straight-line speed: the player ends one unit from the start, on
        // the 45-degree line.
        Assert.Equal(1f, At("Player").magnitude, 3);
        Assert.Equal(At("Player").x, At("Player").y, 3);
        Assert.Equal(1f, Find("Player").GetComponent<Animator>().floats["SpeedY"]);
        Play("left");
        Assert.Equal(new Vector3(-8, 8, 1), Find("Player").transform.localScale);
        // With the x scale at -8, the hammer at local x .1 sits .8 to the player's left.
        Assert.True(At("Hammer").x < At("Player").x);
    }

    [Fact]
    public void SwingHammer()
    {
        Play("jump right 5");
        Assert.Equal(0f, At("Player").x);
        Play("8");
        Assert.True(Find("Hammer").activeSelf);
        Play("2");
        Assert.False(Find("Hammer").activeSelf);
    }

    [Fact]
    public void ChasingEnemy()
    {
        Play("up 30", "right 45");
        Vector2 start = At("Chaser 1");
        Play("10");
        // Chaser speed 2 over 10 frames of 0.02 s gives 0.4 units.
        Assert.Equal(2 * 10 * Engine.FrameTime, Vector2.Distance(start, At("Chaser 1")), 3);
        Assert.True(Find("Chaser 1").GetComponent<SpriteRenderer>().flipX);
        Play("200");
        Assert.Equal(At("Player"), At("Chaser 1"));
        Play("right 10");
        Assert.False(Find("Chaser 1").GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void KnockOut()
    {
        Play("up 15", "jump 15");
        Assert.False(Find("Guard 1").activeSelf);
        // One tuple compares the KO text, the stealth KO text and the count of hit sounds in a
        // single assertion.
        Assert.Equal(("0", "1", 1), (Text("KO"), Text("Stealth KO"), Heard("hit")));
        Play("up 15", "right 45", "jump 150");
        Assert.False(Find("Chaser 2").activeSelf);
        Assert.Equal(("2", "1", 3), (Text("KO"), Text("Stealth KO"), Heard("hit")));
    }

    [Fact]
    public void DamageAndGameOverOnTheFifthHit()
    {
        Hits(4);
        Assert.Equal(.2f, Find("HP bar").transform.localScale.x, 3);
        Assert.False(Find("Restart").activeSelf);
        Play("right 7", "10");
        Assert.True(Find("Restart").activeSelf);
        Assert.Equal(1, Find("Game over").GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(1, Heard("game over"));
        Assert.False(Find("Tracker").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Restart()
    {
        Hits(5);
        Play("click");
        Assert.Equal((0f, 1f), (At("Player").x, Time.timeScale));
        Assert.True(Find("Guard 1").activeSelf);
        Assert.False(Find("Restart").activeSelf);
    }

    [Fact]
    public void DialogTypesAndClicks()
    {
        string first = "Sneak to the exit.";
        Play("5");
        // xUnit's StartsWith takes the expected start first, so this checks that the typed text is
        // a prefix of the line.
        Assert.StartsWith(Text("Intro"), first);
        Assert.InRange(Text("Intro").Length, 2, first.Length - 1);
        Play("click");
        Assert.Equal(first, Text("Intro"));
        Play("click");
        Assert.Equal("M", Text("Intro"));
        Play("click", "click");
        Assert.False(Find("Intro").activeSelf);
    }

    [Fact]
    public void TriggerZones()
    {
        // The door's startEvent has already run in the frame that Game.Start plays.
        Assert.Equal(new[] { "shut" }, Find("Door").GetComponent<Animator>().triggers);
        Play("up 30", "right 45", "40");
        Assert.Equal(1, Heard("chase"));
        Assert.True(Find("Chaser 1").activeSelf);
        Assert.Equal(1, Find("Alarm").transform.localScale.x);
        Play("15");
        Assert.Equal(-1, Find("Alarm").transform.localScale.x);
        Play("down 30", "right 40");
        Assert.Equal(new[] { "shut", "open" }, Find("Door").GetComponent<Animator>().triggers);
        Assert.True(At("Player").x > 9);
        Play("right 30");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("Outro").activeSelf);
    }

    [Fact]
    public void NextSceneKeepsTheScore()
    {
        ReachFinale("up 15", "jump 15", "down 15");
        Assert.Equal(("Finale", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
        Assert.Single(GameObject.FindGameObjectsWithTag("doNotDestroy"));
        Assert.Equal(("0", "1"), (Text("KO"), Text("Stealth KO")));
    }

    [Fact]
    public void ChaseMusicEnds()
    {
        Play("up 30", "right 45", "jump 100");
        Assert.Equal(0, Heard("theme in 1 s"));
        Play("jump 50");
        Assert.Equal(1, Heard("theme in 1 s"));
        Assert.Equal("theme", Find("Tracker").GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void KingEnding()
    {
        ReachFinale();
        Play("right 25");
        Assert.Equal(new[] { "King ending" }, Endings);
        Assert.Equal(1, Heard("fanfare"));
    }

    [Theory]
    [InlineData(2, 2, "Stealth ending")]
    [InlineData(1, 2, "Bother ending")]
    [InlineData(1, 1, "Neutral ending")]
    public void EndingFromTotals(int stealthKOs, int KOs, string ending)
    {
        ReachFinale();
        // Calls GetInfo directly with the totals instead of playing the knock-outs.
        Find("Ending").GetComponent<playSound>().GetInfo(stealthKOs, KOs);
        Assert.Equal(new[] { ending }, Endings);
    }

    [Fact]
    public void DelaysAndSwingsWaitWhileTimeIsPaused()
    {
        var exit = Find("Exit").GetComponent<Trigger>();
        Play("up 30", "right 45", "jump");
        // TriggerZones shows pauseGame leaving time scale 0; deltaTime is then 0, so the engine's
        // game clock stops and no WaitForSeconds resumes until resumeGame.
        exit.pauseGame();
        Play("100");
        Assert.Equal(1, Find("Alarm").transform.localScale.x);
        Assert.True(Find("Hammer").activeSelf);
        exit.resumeGame();
        Play("50");
        Assert.Equal(-1, Find("Alarm").transform.localScale.x);
        Assert.False(Find("Hammer").activeSelf);
    }
}
