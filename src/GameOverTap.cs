/*
 * Handles the game-over buttons: a retry fades the BlackFon overlay to opaque and reloads scene 0,
 * showing an interstitial on every other retry, and RateGame opens RateGameLink.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameOverTap : MonoBehaviour {
    public string RateGameLink;
    GameObject Black;
    /// <summary>
    /// Static, so the count survives scene reloads.
    /// </summary>
    public static int TimesPlayed = 0;
    void Start () {
        AdmobAd.Instance().LoadInterstitialAd(true);
        Black = GameObject.Find("BlackFon");
        Black.SetActive(false);
    }
    public void InRetry()
    {
        // The coroutine runs to its first yield before the increment, so the check sees the old
        // count: the first retry (0) shows an ad, the second (1) does not.
        StartCoroutine(Retry());
        TimesPlayed++;
    }
    public IEnumerator Retry()
    {
        if (TimesPlayed % 2 == 0)
        {
            AdmobAd.Instance().ShowInterstitialAd();
            AdmobAd.Instance().LoadInterstitialAd(true);
        }
            Black.SetActive(true);
        int Point = 0;
        while (Point == 0)
        {
            // Starting from alpha 0, each pass adds 0.037, giving 0.999 after 27 passes and 1.036
            // after 28; the pass after that reloads the scene.
            if (Black.GetComponent<Image>().color.a < 1)
                Black.GetComponent<Image>().color = new Color(Black.GetComponent<Image>().color.r, Black.GetComponent<Image>().color.g, Black.GetComponent<Image>().color.b, Black.GetComponent<Image>().color.a + 0.037f);
            else
            {
                Point = 1;
                Application.LoadLevel(0);
            }
            yield return new WaitForSeconds(0.007f);
        }
    }
    public void RateGame()
    {
        Application.OpenURL(RateGameLink);
    }
}
