/*
 * Runs scene 0 as a console game. Main lays the scene out and prints it, then reads standard input
 * one line at a time and prints the state again after each command, until input ends or the game
 * asks to quit. Open gives Engine a builder that clears the remembered wall before Scene0
 * rebuilds, so a reload never keeps a collider from the old scene. Do turns each command into a
 * button click, a tap message, a wall, or a count of fixed engine steps. Show prints texts,
 * images, tints, positions, the sounds played since the last print, and any link or quit request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The engine's part for scene 0 and no more: lays it out (Scene0), steps time, turns typed commands
/// into what a player does, and prints what the screen shows and what sounds after each command.
/// </summary>
public static class Host
{
    /// <summary>
    /// The collider made by the "wall" command. Do sends it to the player before every step of a
    /// wait, and Open's builder sets it back to null at each layout.
    /// </summary>
    static Collider wall;

    /// <summary>Each UI button: the object clicked and what its click calls.</summary>
    static readonly Dictionary<string, (string button, Action click)> Buttons = new Dictionary<string, (string, Action)>
    {
        // Each lambda finds its object by name only when the click runs. Every LoadLevel builds
        // new objects, so a reference taken once would point at destroyed ones.
        ["play"] = ("Play", () => Get<Play>("Play").TapToPlay()),
        ["sound"] = ("Sound", () => Get<CSound>("Sound").SoundR()),
        ["exit"] = ("Exit", () => Get<CSound>("Sound").ExitFunction()),
        ["next"] = ("Level Max", () => Get<LevelsOther>("Level Max").NextLvl()),
        ["retry"] = ("Retry", () => Get<GameOverTap>("Game Over").InRetry()),
        ["rate"] = ("Rate", () => Get<GameOverTap>("Game Over").RateGame()),
    };

    public static void Main()
    {
        Open();
        Show();
        // The loop's third part calls Show, so each printed state follows the command echoed above
        // it.
        for (string line; !Application.quitAsked && (line = Console.ReadLine()) != null; Show())
        {
            Console.WriteLine("> " + line);
            Do(line);
        }
    }

    /// <summary>Lays out scene 0, now and at every LoadLevel, and runs its first step.</summary>
    public static void Open()
    {
        // Engine keeps this lambda and calls it again at every reload, so wall is also cleared
        // after a Retry or a Next Level.
        Engine.Open(() => { wall = null; Scene0.Build(); });
        // The first step runs Start and one FixedUpdate on each active, enabled script, so the
        // first Show sees the scene after startup.
        Engine.Step();
    }

    public static T Get<T>(string name) where T : Component
    {
        // Find gives null for a missing or inactive object, and the GetComponent call then throws
        // a NullReferenceException instead of returning null.
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>One command: a button, a tap, the player meeting a wall, or seconds of play.</summary>
    public static void Do(string line)
    {
        // The appended empty word lets words[1] be read after a one-word command. "wait" alone
        // gives ["wait", ""], the parse fails, and the line is reported as unknown.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
        if (Buttons.TryGetValue(words[0], out var button))
        {
            // A click goes through only while both the button and an object named EventSystem are
            // live and active. A hidden button or a removed EventSystem therefore blocks it.
            if (GameObject.Find(button.button) != null && GameObject.Find("EventSystem") != null)
                button.click();
            else
                Console.WriteLine("  nothing took the click on " + button.button);
        }
        else if (words[0] == "tap")
            GameObject.Find("Tap").SendMessage("OnMouseDown");
        else if (words[0] == "wall")
            wall = new GameObject("Wall") { tag = "GameOver" }.AddComponent<Collider>();
        else if (words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            for (var step = 0; step < Math.Round(seconds / Engine.FixedStep); step++)
            {
                // Steps are whole, rounded from the seconds: "wait 1" gives Math.Round(1 / 0.02) =
                // 50 steps, "wait 0.1" gives 5, and a wait under 0.01 s gives none.
                if (wall != null)
                    GameObject.Find("Player").SendMessage("OnTriggerStay", wall);
                Engine.Step();
            }
        else
            Console.WriteLine("  unknown command: " + line);
    }

    static void Show()
    {
        // Only objects active in the hierarchy are found, so hidden texts and images are not
        // printed.
        foreach (var text in Object.FindObjectsOfType<Text>())
            Console.WriteLine($"  text {text.gameObject.name}: \"{text.text}\" alpha {N(text.color.a)}");
        foreach (var image in Object.FindObjectsOfType<Image>())
            Console.WriteLine($"  image {image.gameObject.name}: {image.sprite?.name ?? "-"} alpha {N(image.color.a)} fill {N(image.fillAmount)}");
        var light = Get<Light>("Directional Light");
        Console.WriteLine($"  tint Fon {Tint(Get<SpriteRenderer>("Fon").color)}, Player {Tint(Get<SpriteRenderer>("Player").color)}, light {Tint(light.color)} intensity {N(light.intensity)}");
        var rooms = GameObject.Find("allRooms").transform.position;
        // Rooms are picked out by the "Room " prefix of their names, and only active ones are
        // listed.
        var shown = Object.FindObjectsOfType<GameObject>().Where(g => g.name.StartsWith("Room ")).Select(g => g.name);
        Console.WriteLine($"  player x {N(GameObject.Find("Player").transform.position.x)}, rooms at ({N(rooms.x)}, {N(rooms.y)}) showing {string.Join(", ", shown)}");
        foreach (var source in Object.FindObjectsOfType<AudioSource>())
        {
            // Clearing each list after printing means every print shows only the sounds played
            // since the previous one.
            foreach (var clip in source.played)
                Console.WriteLine($"  sound {clip.name}");
            source.played.Clear();
        }
        Console.WriteLine($"  audio {(AudioListener.pause ? "paused" : "on")}, ads shown {AdmobAd.Instance().Shown}");
        if (Application.openedURL != null)
            Console.WriteLine("  opened " + Application.openedURL);
        if (Application.quitAsked)
            Console.WriteLine("  the game quits");
        // openedURL is reset so that a link prints once. quitAsked stays set, and that ends Main's
        // loop.
        Application.openedURL = null;
    }

    static string N(float value)
    {
        // Adding 0 turns a negative zero from rounding into plain zero, so -0.0001 prints "0", not
        // "-0".
        return (Math.Round(value, 3) + 0).ToString(CultureInfo.InvariantCulture);
    }

    static string Tint(Color c)
    {
        // Each channel is scaled from 0–1 to 0–255 and rounded half to even, so 0.5 gives
        // Math.Round(127.5) = 128.
        return $"({Math.Round(c.r * 255)}, {Math.Round(c.g * 255)}, {Math.Round(c.b * 255)})";
    }
}
