/*
 * Build makes the canvas and start panel, the level and room objects, the tap and player objects,
 * and the game-over screen, filling each script's fields as it goes. The helpers below it make
 * named objects under a parent, hidden texts, four numbered assets and room sets. Engine calls
 * Build for the first layout and again at every reload, after destroying every object, so nothing
 * here may rely on an object from an earlier layout.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Lays out scene 0 in code, as the scene file would: every object that the scripts find by name,
/// the components they get and the public fields that the inspector fills. Art and clips are blank
/// named placeholders. Objects are made in the order their Start should run.
/// </summary>
public static class Scene0
{
    public static void Build()
    {
        var canvas = Make("Canvas");
        var scoreGame = Add<Text>("Score Game", canvas);
        // Score Game starts fully transparent; the tap-to-play test expects its alpha at 0.1 right
        // after the click and at 1 after a second.
        scoreGame.color = new Color(1, 1, 1, 0);
        var music = Make("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<ActiveMusic>().Music = Four<AudioClip>("Music");
        // Music is inactive, so Engine.Step runs none of its scripts and its AudioSource plays
        // nothing until something activates the object.
        music.SetActive(false);

        var panel = Make("Canvas Panel Start", canvas);
        var play = Add<Image>("Play", panel).gameObject.AddComponent<Play>();
        play.Music = music;
        play.ScoreInLevels = new float[] { 100, 300, 600 };
        play.NumLevel = Four<Sprite>("Number");
        foreach (var name in new[] { "Zigzag", "Score Best" })
            Add<Text>(name, panel);
        foreach (var name in new[] { "Sound", "Exit", "Number Level", "Line Up", "Level Max" })
            Add<Image>(name, panel);
        // Sound can be found here only because the loop above has just made it under the active
        // panel.
        var sound = GameObject.Find("Sound").AddComponent<CSound>();
        sound.SoundsOn = new Sprite { name = "Sound On" };
        sound.SoundsOff = new Sprite { name = "Sound Off" };
        // EventSystem is only a named object; Host's click check looks for it by that name.
        Make("EventSystem");
        Add<Image>("BlackFon", canvas).color = new Color(0, 0, 0, 0);
        Make("Directional Light").AddComponent<Light>();

        var rooms = Make("allRooms");
        var levels = GameObject.Find("Level Max").AddComponent<LevelsOther>();
        levels.Lvl = Four<Sprite>("Level");
        levels.Rooms_1and3 = RoomSet("Rooms 1and3", "A", 13, rooms);
        levels.Rooms_2and4 = RoomSet("Rooms 2and4", "B", 24, rooms);
        // Fon has no parent, so it stays active whatever happens to the canvas or the panel.
        levels.Fon = Add<SpriteRenderer>("Fon", null);

        var tap = Make("Tap");
        tap.AddComponent<AudioSource>();
        var doing = tap.AddComponent<PlayerDoing>();
        doing.Click = new AudioClip { name = "Click" };
        // While disabled, PlayerDoing is neither started nor stepped by Engine.Step; the
        // tap-to-play test expects it enabled after play.
        doing.enabled = false;

        var player = Make("Player");
        // The player starts at x = 2; the run test expects it at or just left of 0 after a second
        // of play.
        player.transform.position = new Vector3(2, 0, 0);
        levels.Player = player.AddComponent<SpriteRenderer>();
        player.AddComponent<AudioSource>();
        var control = player.AddComponent<PlayerControl>();
        control.Music = music;
        control.SoundGameOver = new AudioClip { name = "Game Over" };
        var gameOver = Add<Image>("Game Over", canvas);
        gameOver.color = new Color(1, 1, 1, 0);
        gameOver.gameObject.AddComponent<GameOverTap>().RateGameLink = "https://example.com/rate";
        // Game Over and the Hidden texts below start inactive, so Host refuses the retry and rate
        // clicks until these objects are shown.
        gameOver.gameObject.SetActive(false);
        control.GameOverElements = new[] { scoreGame.gameObject, gameOver.gameObject, Hidden("Retry", canvas), Hidden("Rate", canvas), Hidden("Score", canvas), Hidden("Best", canvas) };
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root.
        go.transform.parent = parent?.transform;
        return go;
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static GameObject Hidden(string name, GameObject parent)
    {
        var text = Add<Text>(name, parent);
        // The text is the upper-cased name, so "Retry" shows "RETRY".
        text.text = name.ToUpper();
        text.color = new Color(1, 1, 1, 0);
        text.gameObject.SetActive(false);
        return text.gameObject;
    }

    /// <summary>Four blank placeholders, one a level, named "name 1" to "name 4".</summary>
    static T[] Four<T>(string name) where T : Object, new()
    {
        // Element n − 1 is named with n, so element 2 is "Music 3".
        return new[] { 1, 2, 3, 4 }.Select(n => new T { name = name + " " + n }).ToArray();
    }

    /// <summary>A set of three inactive rooms with its own save key, inactive until LevelsOther picks it.</summary>
    static GameObject RoomSet(string name, string letter, int saveKey, GameObject parent)
    {
        var set = Make(name, parent);
        var rooms = set.AddComponent<Rooms>();
        // This number is the PlayerPrefs key for the set, used as a string: the tests read the
        // saved room of set A under "13".
        rooms.Room_Naw_Save = saveKey;
        rooms.Rooms_1 = new[] { 1, 2, 3 }.Select(n => Make("Room " + letter + n, set)).ToArray();
        foreach (var room in rooms.Rooms_1)
            room.SetActive(false);
        // The set and all three of its rooms start inactive.
        set.SetActive(false);
        return set;
    }
}
