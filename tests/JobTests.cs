/*
 * xUnit tests that drive scene 0 through Host's commands, then read PlayerPrefs, components,
 * played clips, ad counts and application requests. SceneTest's constructor resets the static
 * state that outlives both a reload and a test: prefs, ad counters, GameOverTap.TimesPlayed, audio
 * pause, quit and URL. Parallel runs are turned off because all tests share one object list and
 * one Engine. A test sets any prefs first and then calls Host.Open, so the scene's Start methods
 * read them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test lays out scene 0 with the example's layout and acts through its commands.</summary>
public abstract class SceneTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every test.
    /// </summary>
    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        AdmobAd.Instance().Shown = AdmobAd.Instance().Loaded = 0;
        GameOverTap.TimesPlayed = 0;
        AudioListener.pause = Application.quitAsked = false;
        Application.openedURL = null;
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Host.Do(command);
    }

    protected static T Get<T>(string name) where T : Component { return Host.Get<T>(name); }

    /// <summary>
    /// Unlike Host's Tint, the channels are comma-joined without spaces, which is the form the
    /// expected strings use.
    /// </summary>
    protected static string Rgb(Color c) { return $"{Math.Round(c.r * 255)},{Math.Round(c.g * 255)},{Math.Round(c.b * 255)}"; }

    protected static float RoomsX => GameObject.Find("allRooms").transform.position.x;

    protected static PlayerDoing Doing => Get<PlayerDoing>("Tap");

    /// <summary>
    /// Clicks play, runs 2 s (100 steps), adds a wall, then runs 1 s more, during which the player
    /// touches the wall before every step.
    /// </summary>
    protected static void GameOver() { Run("play", "wait 2", "wall", "wait 1"); }
}

public class JobTests : SceneTest
{
    /// <summary>
    /// The rows follow the thresholds 100, 300 and 600 from Scene0. 50 gives level 1 with fill 50 /
    /// 100 = 0.5. 150 gives level 2 with fill (150 − 100) / (300 − 100) = 0.25. 700, past 600,
    /// gives level 4 and a full bar.
    /// </summary>
    [Theory]
    [InlineData(50, 1, 0.5f)]
    [InlineData(150, 2, 0.25f)]
    [InlineData(700, 4, 1f)]
    public void StartScreenShowsBestLevelsUnlockedAndProgress(int scoreAll, int maxLvl, float fill)
    {
        PlayerPrefs.SetInt("ScoreAll", scoreAll);
        PlayerPrefs.SetInt("BestScore1", 42);
        Host.Open();
        Assert.Equal("BEST : 42", Get<Text>("Score Best").text);
        Assert.Equal(maxLvl, PlayerPrefs.GetInt("MaxLvl"));
        Assert.Equal("Number " + maxLvl, Get<Image>("Number Level").sprite.name);
        Assert.Equal(fill, Get<Image>("Line Up").fillAmount, 3);
    }

    [Theory]
    [InlineData(1, "167,0,255", "255,0,250", "255,0,250", 5.77f)]
    [InlineData(2, "157,0,167", "157,0,187", "157,0,197", 3.77f)]
    [InlineData(3, "0,157,27", "0,187,37", "0,217,27", 2.77f)]
    [InlineData(4, "255,137,0", "255,107,0", "255,77,0", 5.77f)]
    public void LevelKeepsItsRoomSetAndTints(int level, string fon, string player, string light, float intensity)
    {
        PlayerPrefs.SetInt("ThisLvl", level);
        Host.Open();
        var levels = Get<LevelsOther>("Level Max");
        // Odd levels expect Rooms 1and3 active and even levels Rooms 2and4. The other set must
        // test false through Object's bool operator, so it must be destroyed or null, not merely
        // inactive.
        Assert.True(level % 2 == 1 ? levels.Rooms_1and3.activeSelf && !levels.Rooms_2and4 : levels.Rooms_2and4.activeSelf && !levels.Rooms_1and3);
        Assert.Equal(fon, Rgb(levels.Fon.color));
        Assert.Equal(player, Rgb(levels.Player.color));
        Assert.Equal(light, Rgb(Get<Light>("Directional Light").color));
        Assert.Equal(intensity, Get<Light>("Directional Light").intensity);
        Assert.Equal("Level " + level, Get<Image>("Level Max").sprite.name);
    }

    [Fact]
    public void EachLoadShowsTheNextRoomAndDestroysTheOthersOnePerStep()
    {
        Host.Open();
        var rooms = GameObject.Find("Rooms 1and3").GetComponent<Rooms>().Rooms_1;
        // Right after Open, the first room is shown and the other two still exist; rooms[1] and
        // rooms[2] test false only once destroyed.
        Assert.True(rooms[0].activeSelf && rooms[1] && rooms[2]);
        // Each further step is expected to destroy one more of the other rooms.
        Engine.Step();
        Assert.True(rooms[0] && !rooms[1] && rooms[2]);
        Engine.Step();
        Assert.True(rooms[0] && !rooms[2]);
        // A second layout is expected to show the next room, A2, and save 2 under the set's key
        // "13".
        Host.Open();
        Assert.NotNull(GameObject.Find("Room A2"));
        Assert.Equal(2, PlayerPrefs.GetInt("13"));
    }

    [Fact]
    public void TapToPlayFadesTheMenuOutAndStartsTheRun()
    {
        Host.Open();
        Run("play");
        // No step has run since the click, so these alphas come from the click call alone: 0.1
        // down for Zigzag and 0.1 up for Score Game.
        Assert.Equal(0.9f, Get<Text>("Zigzag").color.a, 3);
        Assert.Equal(0.1f, Get<Text>("Score Game").color.a, 3);
        Run("wait 1");
        Assert.Equal(1f, Get<Text>("Score Game").color.a, 3);
        Assert.True(Doing.enabled);
        // After a second, the start panel and EventSystem can no longer be found, so Host refuses
        // the menu buttons during a run.
        Assert.Null(GameObject.Find("Canvas Panel Start"));
        Assert.Null(GameObject.Find("EventSystem"));
        Assert.NotNull(GameObject.Find("Music"));
    }

    [Fact]
    public void TheLevelsMusicPlays()
    {
        PlayerPrefs.SetInt("ThisLvl", 3);
        Host.Open();
        Run("play", "wait 1");
        // Exactly one clip, the one named for level 3, must have played on Music.
        Assert.Equal("Music 3", Assert.Single(Get<AudioSource>("Music").played).name);
    }

    [Theory]
    [InlineData(1, 0.097f)]
    [InlineData(3, 0.107f)]
    public void RunSlidesThePlayerInScrollsAndScoresByTheLevelsSpeed(int level, float speed)
    {
        PlayerPrefs.SetInt("ThisLvl", level);
        Host.Open();
        Run("play", "wait 1");
        var x = GameObject.Find("Player").transform.position.x;
        // From x = 2, the player is expected to reach x ≤ 0 and to be less than one step's move
        // past it.
        Assert.True(x <= 0 && x > -speed);
        float score = Doing.ScoreTrans, rooms = RoomsX;
        Engine.Step();
        // In one step, the score grows by the speed and the rooms move left by the same amount, to
        // 4 decimals.
        Assert.Equal(speed, Doing.ScoreTrans - score, 4);
        Assert.Equal(-speed, RoomsX - rooms, 4);
        // The shown score is the truncated ScoreTrans.
        Assert.Equal(((int)Doing.ScoreTrans).ToString(), Get<Text>("Score Game").text);
    }

    [Fact]
    public void TapClicksAndSwapsTheRoomsBetweenLeftAndDown()
    {
        Host.Open();
        Run("play", "wait 1", "tap");
        Assert.Equal("Click", Assert.Single(Get<AudioSource>("Tap").played).name);
        var rooms = GameObject.Find("allRooms").transform;
        var before = rooms.position;
        Engine.Step();
        // After the first tap the rooms move down, and after the second they move left, so each
        // tap swaps the direction.
        Assert.True(rooms.position.x == before.x && rooms.position.y < before.y);
        Run("tap");
        before = rooms.position;
        Engine.Step();
        Assert.True(rooms.position.x < before.x && rooms.position.y == before.y);
    }

    [Fact]
    public void WallEndsTheRunSavesTheScoreAndShowsGameOver()
    {
        Host.Open();
        GameOver();
        var score = (int)Doing.ScoreTrans;
        Assert.True(score > 0);
        Assert.Equal(score, PlayerPrefs.GetInt("ScoreAll"));
        Assert.Equal(score, PlayerPrefs.GetInt("BestScore1"));
        // Both the script and the tap's AudioSource must be disabled, so later taps neither play a
        // click nor act.
        Assert.False(Doing.enabled || Get<AudioSource>("Tap").enabled);
        Assert.NotNull(GameObject.Find("EventSystem"));
        Assert.Equal("Game Over", Assert.Single(Get<AudioSource>("Player").played).name);
        Assert.Equal(score.ToString(), Get<Text>("Score").text);
        Assert.Equal(score.ToString(), Get<Text>("Best").text);
        Assert.Equal(1f, Get<Image>("Game Over").color.a, 3);
        Assert.Equal(0f, Get<Text>("Score Game").color.a, 3);
        Assert.Equal(1, AdmobAd.Instance().Shown);
        // A further step must leave the score unchanged once the run has ended.
        var frozen = Doing.ScoreTrans;
        Engine.Step();
        Assert.Equal(frozen, Doing.ScoreTrans);
    }

    [Fact]
    public void RetryFadesToBlackAndReloadsWithTheNewBestAndLevel()
    {
        // 95 sits just under the first threshold of 100, so the score of one run is expected to
        // lift the level shown after the reload to 2.
        PlayerPrefs.SetInt("ScoreAll", 95);
        Host.Open();
        GameOver();
        var shown = AdmobAd.Instance().Shown;
        Run("retry");
        Assert.Equal(shown + 1, AdmobAd.Instance().Shown);
        // 0.1 s is 5 steps into the fade to black.
        Run("wait 0.1");
        Assert.True(Get<Image>("BlackFon").color.a > 0.1f);
        Run("wait 1");
        Assert.Equal("BEST : " + PlayerPrefs.GetInt("BestScore1"), Get<Text>("Score Best").text);
        Assert.Equal("Number 2", Get<Image>("Number Level").sprite.name);
        // The reload builds BlackFon again with alpha 0.
        Assert.Equal(0f, Get<Image>("BlackFon").color.a);
    }

    /// <summary>
    /// With 350 in total, levels 1 to 3 are open: from level 1 the next is 2, and from level 3 it
    /// wraps to 1.
    /// </summary>
    [Theory]
    [InlineData(1, 2)]
    [InlineData(3, 1)]
    public void NextLevelPicksTheNextUnlockedLevelAndReloadsInItsLook(int level, int next)
    {
        PlayerPrefs.SetInt("ScoreAll", 350);
        PlayerPrefs.SetInt("ThisLvl", level);
        Host.Open();
        Run("next");
        Assert.Equal(1, AdmobAd.Instance().Shown);
        Run("wait 1");
        Assert.Equal(next, PlayerPrefs.GetInt("ThisLvl"));
        Assert.Equal("Level " + next, Get<Image>("Level Max").sprite.name);
    }

    [Fact]
    public void SoundButtonFlipsTheSettingAndAReloadKeepsIt()
    {
        Host.Open();
        Run("sound");
        Assert.True(AudioListener.pause);
        Assert.Equal("Sound Off", Get<Image>("Sound").sprite.name);
        // The pause flag is static and survives the new layout, and the rebuilt Sound button must
        // show "Sound Off" again.
        Host.Open();
        Assert.True(AudioListener.pause);
        Assert.Equal("Sound Off", Get<Image>("Sound").sprite.name);
        Run("sound");
        Assert.False(AudioListener.pause);
        Assert.Equal("Sound On", Get<Image>("Sound").sprite.name);
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        Host.Open();
        Run("exit");
        Assert.True(Application.quitAsked);
    }

    [Fact]
    public void RateOpensTheRateLink()
    {
        Host.Open();
        GameOver();
        Run("rate");
        Assert.Equal(Get<GameOverTap>("Game Over").RateGameLink, Application.openedURL);
    }
}
