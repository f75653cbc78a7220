/*
 * Checks edge rules on the same setup: Next Level with nothing unlocked, the ad cadence on
 * retries, a score below the best, taps in the first 0.4 s, and wrapping of the saved room.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches that the jobs rest on, beside the paths the job tests take.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void NextLevelWithOnlyLevelOneShowsTheAdAndNothingMore()
    {
        Host.Open();
        // With no ScoreAll saved, only level 1 is open, so the ad shows but no fade starts and the
        // level stays 1.
        Run("next", "wait 0.1");
        Assert.Equal(1, AdmobAd.Instance().Shown);
        Assert.Equal(0f, Get<Image>("BlackFon").color.a);
        Assert.Equal(1, PlayerPrefs.GetInt("ThisLvl"));
    }

    [Fact]
    public void RetryShowsAnAdOnTheFirstAndEverySecondRetry()
    {
        Host.Open();
        GameOver();
        var ads = new System.Collections.Generic.List<int>();
        // No step runs between the three clicks, so no reload happens and each click reaches the
        // same GameOverTap; the counts expected are 1, 0, 1.
        for (var retry = 0; retry < 3; retry++)
        {
            var shown = AdmobAd.Instance().Shown;
            Run("retry");
            ads.Add(AdmobAd.Instance().Shown - shown);
        }
        Assert.Equal(new[] { 1, 0, 1 }, ads);
    }

    [Fact]
    public void LowerScoreKeepsTheBestButAddsToTheTotalOnce()
    {
        PlayerPrefs.SetInt("BestScore1", 500);
        PlayerPrefs.SetInt("ScoreAll", 10);
        Host.Open();
        GameOver();
        Assert.Equal(500, PlayerPrefs.GetInt("BestScore1"));
        Assert.Equal("500", Get<Text>("Best").text);
        // The total grows by this run's score exactly once, although the player touches the wall
        // on every step of the last second.
        Assert.Equal(10 + (int)Doing.ScoreTrans, PlayerPrefs.GetInt("ScoreAll"));
    }

    [Fact]
    public void TapsInTheFirstMomentOfTheRunAreIgnored()
    {
        Host.Open();
        // 0.4 s is 20 steps. A tap then plays no click, and the rooms keep moving but ScoreTrans
        // stays 0.
        Run("play", "wait 0.4", "tap");
        Assert.Empty(Get<AudioSource>("Tap").played);
        var before = RoomsX;
        Engine.Step();
        Assert.True(RoomsX < before);
        Assert.Equal(0, Doing.ScoreTrans);
    }

    [Fact]
    public void TheSavedRoomWrapsPastTheLastRoom()
    {
        // A saved room of 3 is expected to wrap to the first room, A1, and to save 1 for it.
        PlayerPrefs.SetInt("13", 3);
        Host.Open();
        Assert.NotNull(GameObject.Find("Room A1"));
        Assert.Equal(1, PlayerPrefs.GetInt("13"));
    }
}
