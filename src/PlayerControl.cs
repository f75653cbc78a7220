/*
 * Ends a run when the player touches a trigger tagged GameOver. It shows an interstitial, adds the
 * run's score to the running ScoreAll total, keeps the per-level best, stops PlayerDoing and the
 * Tap audio, re-enables the EventSystem for the game-over buttons, and fades the game-over
 * elements in. Play compares ScoreAll with its thresholds to unlock levels, and ThisLvl picks
 * which best-score key is used.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour {
    int ThisLvl;
    GameObject EventS;
    public GameObject Music;
    public AudioClip SoundGameOver;
    bool NoLoop = false;
    public GameObject[] GameOverElements;
    void Start () {
        EventS = GameObject.Find("EventSystem");

        if (PlayerPrefs.HasKey("ThisLvl"))
            ThisLvl = PlayerPrefs.GetInt("ThisLvl");
        else
            ThisLvl = 1;
        PlayerPrefs.SetInt("ThisLvl", ThisLvl);
	}
    /// <summary>
    /// Runs every physics step the player stays in a trigger; NoLoop keeps the game-over work,
    /// its ad included, to once.
    /// </summary>
    public IEnumerator OnTriggerStay(Collider other)
    {
        if (!NoLoop)
        {
            if (other.gameObject.tag == "GameOver")
            {
                NoLoop = true;
                AdmobAd.Instance().ShowInterstitialAd();
                AdmobAd.Instance().LoadInterstitialAd(true);
                int ScoreSave = 0, BestScoreSave = 0;
                // The run's score is PlayerDoing's distance total, truncated, so 57.9 is saved as
                // 57.
                ScoreSave = (int)GameObject.Find("Tap").GetComponent<PlayerDoing>().ScoreTrans;
                BestScoreSave = PlayerPrefs.GetInt("BestScore" + ThisLvl);
                PlayerPrefs.SetInt("ScoreAll", PlayerPrefs.GetInt("ScoreAll") + ScoreSave);
                if (ScoreSave > BestScoreSave)
                {
                    PlayerPrefs.SetInt("BestScore" + ThisLvl, ScoreSave);
                    BestScoreSave = ScoreSave;
                }
                // Disabling PlayerDoing stops its FixedUpdate, which freezes the rooms and the
                // score.
                GameObject.Find("Tap").GetComponent<PlayerDoing>().enabled = false;
                GameObject.Find("Tap").GetComponent<AudioSource>().enabled = false;
                EventS.SetActive(true);
                this.gameObject.GetComponent<AudioSource>().PlayOneShot(SoundGameOver);
                // The last two elements must carry Text and show this run's score and the best;
                // both are set before the elements are shown.
                GameOverElements[GameOverElements.Length - 2].GetComponent<Text>().text = ScoreSave.ToString();
                GameOverElements[GameOverElements.Length - 1].GetComponent<Text>().text = BestScoreSave.ToString();
                int Point = 0, Index = 0;
                float ColorA = 0;
                // This first loop runs without yielding, so all elements are activated in the same
                // step.
                while (Point == 0)
                {
                    if (ColorA < GameOverElements.Length)
                    {
                        GameOverElements[(int)ColorA].SetActive(true);
                        ColorA += 1;
                    }
                    else
                    {
                        Point = 1;
                        ColorA = 0;
                    }
                }
                // Each pass raises ColorA by 0.05 and waits, so the fade takes about 20 steps.
                // Element 0 is Text that fades out, element 1 an Image that fades in, and the rest
                // are Text that fade in, so the array order must match these component types.
                while (Point == 1)
                {
                    if (ColorA < 1)
                    {
                        ColorA += 0.05f;
                        for (Index = 0; Index < GameOverElements.Length; Index++)
                        {
                            if (Index == 0)
                                GameOverElements[Index].GetComponent<Text>().color = new Color(GameOverElements[Index].GetComponent<Text>().color.r, GameOverElements[Index].GetComponent<Text>().color.g, GameOverElements[Index].GetComponent<Text>().color.b, 1 - ColorA);
                            else if (Index == 1)
                                GameOverElements[Index].GetComponent<Image>().color = new Color(GameOverElements[Index].GetComponent<Image>().color.r, GameOverElements[Index].GetComponent<Image>().color.g, GameOverElements[Index].GetComponent<Image>().color.b, ColorA);
                            else
                                GameOverElements[Index].GetComponent<Text>().color = new Color(GameOverElements[Index].GetComponent<Text>().color.r, GameOverElements[Index].GetComponent<Text>().color.g, GameOverElements[Index].GetComponent<Text>().color.b, ColorA);
                        }
                        yield return new WaitForSeconds(0.007f);
                    }
                    else
                        Point = 2;
                }
            }
        }
    }
}
