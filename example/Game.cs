// The host's part of the game: builds the two scenes in code as the editor holds them, loads scene 0
// and plays frames from typed input. Each line is one step: the keys held, then how many frames.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public static class Game
{
    /// <summary>
    /// The only words a step may hold; any other word makes Step print an error and play no frame.
    /// Four words feed the two axes, jump feeds the Jump axis and click stands for one mouse click.
    /// </summary>
    static readonly string[] Keys = { "left", "right", "up", "down", "jump", "click" };

    public static void Main()
    {
        Start();
        // Reads until standard input ends, when ReadLine gives null; each line is one Step, and an
        // empty line plays one frame with nothing held.
        for (string line; (line = Console.ReadLine()) != null;)
            Step(line);
    }

    public static void Start()
    {
        // Play reads this table when it loads scene 0 at the end of its first frame, so it must be
        // set first; the order makes Level index 0 and Finale index 1, the index that loading by
        // name finds.
        SceneManager.buildScenes = new (string, Action)[] { ("Level", Level), ("Finale", Finale) };
        Engine.Play();
        Show();
    }

    public static void Step(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A trailing number is the frame count and is dropped from the keys: "right up 11" holds
        // right and up for 11 frames, while "click" or an empty line leaves frames at 0, which
        // still plays one frame below.
        string[] held = int.TryParse(words.LastOrDefault(), out int frames) ? words[..^1] : words;
        string unknown = held.FirstOrDefault(w => !Keys.Contains(w));
        // On an unknown word nothing changes: the axes keep the previous step's values and no
        // frame runs or prints.
        if (unknown != null)
        {
            Console.WriteLine($"unknown word: {unknown}");
            return;
        }
        // Axes are set once and stay held for every frame of the step until the next step
        // overwrites them; holding right with left gives 0.
        Input.axes["Horizontal"] = Axis(held, "right", "left");
        Input.axes["Vertical"] = Axis(held, "up", "down");
        // Every held word is one of Keys, so the minus side never matches and Jump is 0 or 1.
        Input.axes["Jump"] = Axis(held, "jump", "");
        for (int i = 0; i < Math.Max(frames, 1); i++)
        {
            // The click counts on the first frame only, since Engine.Frame clears Input.click
            // after each frame; FindWithTag finds only active objects, so restartLevel runs only
            // while the restart object is shown.
            if (i == 0 && held.Contains("click"))
            {
                Input.click = true;
                GameObject.FindWithTag("restart")?.GetComponent<Trigger>().restartLevel();
            }
            Engine.Frame();
        }
        Show();
    }

    /// <summary>
    /// Gives 1, -1 or 0: with right held alone, Horizontal is 1 - 0 = 1.
    /// </summary>
    static float Axis(string[] held, string plus, string minus) => (held.Contains(plus) ? 1 : 0) - (held.Contains(minus) ? 1 : 0);

    /// <summary>Prints what the screen would show.</summary>
    static void Show()
    {
        Console.WriteLine($"[{SceneManager.GetActiveScene().name}]");
        foreach (var o in Engine.Objects.Where(o => o.activeSelf))
        {
            // The cast to Vector2 drops z and prints two decimals, such as (0.00, 1.50).
            string shown = $"  {o.name} {(Vector2)o.transform.position}";
            if (o.GetComponent<TextMeshPro>() != null)
                shown += $" \"{o.GetComponent<TextMeshPro>().text}\"";
            // Scale shows only when it differs from (1, 1, 1), so the player, built at (8, 8, 1),
            // always shows it, and a flip to -8 is visible.
            if (o.transform.localScale != Vector3.one)
                shown += $" scale {o.transform.localScale}";
            if (o.tag == "gameOverMenu")
                shown += $" alpha {o.GetComponent<SpriteRenderer>().color.a}";
            Console.WriteLine(shown);
        }
    }

    static GameObject Thing(string name, string tag, float x, float y, float radius = 0)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, 0);
        // A radius of 0 leaves the object without a collider, so it never takes part in a trigger
        // contact.
        if (radius > 0)
            o.AddComponent<Collider2D>().radius = radius;
        return o;
    }

    static AudioSource Sound(GameObject o, string clip)
    {
        var source = o.AddComponent<AudioSource>();
        // Each sound gets its own clip holding only a name; AudioSource prints that name when it
        // plays, and the tests count those lines.
        source.clip = new AudioClip { name = clip };
        return source;
    }

    /// <summary>
    /// A zone is a circle of radius .5, as is the player, so a contact starts when their centres
    /// come closer than 1.
    /// </summary>
    static Trigger Zone(string name, float x, float y) => Thing(name, "Untagged", x, y, .5f).AddComponent<Trigger>();

    static Dialog Talk(string name, float x, float y, params string[] lines)
    {
        var o = Thing(name, "Untagged", x, y);
        var dialog = o.AddComponent<Dialog>();
        dialog.textComponent = o.AddComponent<TextMeshPro>();
        dialog.lines = lines;
        dialog.textSpeed = .05f;
        return dialog;
    }

    /// <summary>What both scenes hold: the tracker, the HUD, the game-over menu and the player.</summary>
    static void Common()
    {
        // Common runs for each scene, so every load builds a Tracker again; the tests expect a
        // single doNotDestroy object once the Finale is loaded.
        var tracker = Thing("Tracker", "doNotDestroy", 0, 0);
        var keeper = tracker.AddComponent<doNotDestroy>();
        keeper.src = Sound(tracker, "theme");
        // The engine plays it when the Tracker first wakes; normal holds the same theme clip.
        keeper.src.playOnAwake = true;
        keeper.normal = keeper.src.clip;
        Thing("Stats", "GameController", 0, 0).AddComponent<statsNstuff>();
        Thing("HP bar", "HP", -8, 5);
        Thing("KO", "KO", -6, 5).AddComponent<TextMeshPro>();
        Thing("Stealth KO", "stealthKO", -5, 5).AddComponent<TextMeshPro>();
        var menu = Thing("Game over", "gameOverMenu", 0, 1);
        // The menu starts fully transparent; the tests expect alpha 1 after the fifth hit.
        menu.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        Sound(menu, "game over");
        Thing("Restart", "restart", 0, -1).AddComponent<Trigger>();

        var player = Thing("Player", "Player", 0, 0, .5f);
        player.transform.localScale = new Vector3(8, 8, 1);
        var movement = player.AddComponent<PlayerMovement>();
        movement.moveSpeed = 5;
        movement.Rb = player.AddComponent<Rigidbody2D>();
        movement.animator = player.AddComponent<Animator>();
        movement.spriteRenderer = player.AddComponent<SpriteRenderer>();
        movement.hammer = Thing("Hammer", "weapon", 0, 0, .4f);
        movement.hammer.transform.parent = player.transform;
        // As a child, the hammer sits at the player's position plus scale times local position: 8
        // × .1 puts it .8 to the right, and .8 to the left once the x scale turns to -8.
        movement.hammer.transform.localPosition = new Vector3(.1f, 0, 0);
    }

    static void Level()
    {
        Common();
        Talk("Intro", 0, 3, "Sneak to the exit.", "Mind the guards.");
        for (int i = 1; i <= 2; i++)
        {
            // Guard 1 stands at (1.5, 1.5) and Guard 2 at (1.5, -1.5).
            var guard = Thing($"Guard {i}", "Untagged", 1.5f, i == 1 ? 1.5f : -1.5f, .5f);
            guard.AddComponent<EnemySit>().snd = Sound(guard, "hit");
        }
        var chasers = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Chaser 1 starts at (9, 3) and Chaser 2 at (11, 3).
            var chaser = chasers[i] = Thing($"Chaser {i + 1}", "chaseEnemy", 9 + 2 * i, 3, .5f);
            var enemy = chaser.AddComponent<EnemyBasic>();
            enemy.speed = 2;
            enemy.animator = chaser.AddComponent<Animator>();
            enemy.spriteRenderer = chaser.AddComponent<SpriteRenderer>();
            enemy.snd = Sound(chaser, "hit");
            // Inactive objects are neither woken, run nor tested for contacts, so the chasers wait
            // until the alarm switches them on.
            chaser.SetActive(false);
        }

        var alarm = Zone("Alarm", 5, 3);
        var chase = new AudioClip { name = "chase" };
        // Listeners run in the order added: chase music, chasers on, then DelayThing(1);
        // delayEvent is wired to flipSelf, which the tests see turn the alarm's x scale from 1 to
        // -1.
        alarm.itsTheEvent.AddListener(() => alarm.changeMusic(chase));
        alarm.itsTheEvent.AddListener(() => Array.ForEach(chasers, c => c.SetActive(true)));
        alarm.itsTheEvent.AddListener(() => alarm.DelayThing(1));
        alarm.delayEvent.AddListener(alarm.flipSelf);

        var door = Zone("Door", 7, 0);
        door.animator = door.gameObject.AddComponent<Animator>();
        // The teleport target stands at x 9, two units past the door at x 7.
        door.teleportTarget = Thing("Past the door", "Untagged", 9, 0);
        door.startEvent.AddListener(() => door.AnimateThing("shut"));
        door.itsTheEvent.AddListener(() => door.AnimateThing("open"));
        door.itsTheEvent.AddListener(door.teleport);

        var outro = Talk("Outro", 12, 2, "You got out.", "On to the king.");
        // Hidden so its dialog stays idle until the exit shows it.
        outro.gameObject.SetActive(false);
        var exit = Zone("Exit", 12, 0);
        // The exit pauses the game and shows the outro; when the outro ends, play resumes and the
        // Finale loads by name.
        exit.itsTheEvent.AddListener(exit.pauseGame);
        exit.itsTheEvent.AddListener(() => outro.gameObject.SetActive(true));
        outro.onDialogEnd.AddListener(exit.resumeGame);
        outro.onDialogEnd.AddListener(() => exit.changeScene("Finale"));
    }

    static void Finale()
    {
        Common();
        var ending = Thing("Ending", "Finish", 3, 2);
        Sound(ending, "fanfare");
        var show = ending.AddComponent<playSound>();
        show.totalEnemies = 2;
        show.endStealth = Ended("Stealth", "Nobody saw you.");
        show.endBother = Ended("Bother", "The guards remember you.");
        show.endKing = Ended("King", "Not a hand raised.");
        show.endNeutral = Ended("Neutral", "You made it.");
        var throne = Zone("Throne", 3, 0);
        // The tests expect one fanfare line and, with no knock-outs, the King ending once the
        // player reaches the throne.
        throne.itsTheEvent.AddListener(show.activateCutscene);
        throne.itsTheEvent.AddListener(show.play_Sound);
    }

    static GameObject Ended(string kind, string text)
    {
        var o = Thing($"{kind} ending", "Untagged", 3, 3);
        o.AddComponent<TextMeshPro>().text = text;
        // Starts inactive, so Show skips it until an ending turns it on.
        o.SetActive(false);
        return o;
    }
}
