/*
 * Runs the start screen. It shows the best score for the current level, works out from the total
 * score how many levels are unlocked and how far the bar toward the next one is filled, and fades
 * the menu out on a tap. When the fade ends it enables PlayerDoing on the Tap object, removes the
 * start panel, turns off the EventSystem and activates the music object, handing control to the
 * game. The MaxLvl written here is what LevelsOther reads to cycle levels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Play : MonoBehaviour {
    GameObject Text_Score, Sound, BestScoreRect, ZIGZAG, NumberLevel, LevelMax, LineNext, Exit;
    public GameObject Music;
    int ThisLvl;
    /// <summary>
    /// Ascending total-score thresholds; the number of thresholds already passed, plus one, is the
    /// unlocked level.
    /// </summary>
    public float[] ScoreInLevels;
    public Sprite[] NumLevel;
	void Start () {
        AdmobAd.Instance().LoadInterstitialAd(true);

        Text_Score = GameObject.Find("Score Game");
        Sound = GameObject.Find("Sound");
        BestScoreRect = GameObject.Find("Score Best");
        ZIGZAG = GameObject.Find("Zigzag");
        NumberLevel = GameObject.Find("Number Level");
        LevelMax = GameObject.Find("Level Max");
        LineNext = GameObject.Find("Line Up");
        Exit = GameObject.Find("Exit");

        if (PlayerPrefs.HasKey("ThisLvl"))
            ThisLvl = PlayerPrefs.GetInt("ThisLvl");
        else
            ThisLvl = 1;
        PlayerPrefs.SetInt("ThisLvl", ThisLvl);

        // Best scores are kept per level under keys such as BestScore2, and a missing key reads as
        // 0.
        BestScoreRect.GetComponent<Text>().text = "BEST : " + PlayerPrefs.GetInt("BestScore" + ThisLvl).ToString();

        LvlsControl();
	}
    public void LvlsControl()
    {
        // Walks the thresholds to the first one ScoreAll is below. With thresholds 100, 300, 600
        // and ScoreAll 150, index 1 is hit, so MaxLvl becomes 2 and the bar fills to (150.001 -
        // 100) / (300 - 100), about 0.25. Passing every threshold sets MaxLvl to 4 with a full
        // bar.
        int Point = 0, a = 0;
        while (Point == 0)
        {
            if (a < ScoreInLevels.Length)
            {
                if (PlayerPrefs.GetInt("ScoreAll") < ScoreInLevels[a])
                {
                    PlayerPrefs.SetInt("MaxLvl", (a + 1));
                    if (a >= 1)
                        LineNext.GetComponent<Image>().fillAmount = (((PlayerPrefs.GetInt("ScoreAll") + 0.001f) - ScoreInLevels[a - 1])) / (ScoreInLevels[a] - ScoreInLevels[a - 1]);
                    else
                        LineNext.GetComponent<Image>().fillAmount = ((PlayerPrefs.GetInt("ScoreAll") + 0.001f)) / (ScoreInLevels[a]);
                    Point = 1;
                }
                else
                    a++;
            }
            else
            {
                Point = 1;
                PlayerPrefs.SetInt("MaxLvl", 4);
                LineNext.GetComponent<Image>().fillAmount = 1;
            }
        }
        // NumLevel is indexed by MaxLvl - 1, so it needs an entry for each value MaxLvl can take.
        NumberLevel.GetComponent<Image>().sprite = NumLevel[PlayerPrefs.GetInt("MaxLvl") - 1];
    }

    public void TapToPlay()
    {
        StartCoroutine(OnMouseDown());
    }
    public IEnumerator OnMouseDown()
    {
        int Point = 0;
        float AlphaColor = 0;
        while (Point == 0)
        {
            // Reading ZIGZAG's alpha each pass makes that text's alpha the shared fade progress
            // that every other element copies.
            AlphaColor = ZIGZAG.GetComponent<Text>().color.a;
            // The loop ends once ZIGZAG's alpha falls to 0 or below; an opaque title (alpha 1)
            // takes the whole fade.
            if (AlphaColor <= 1 && AlphaColor > 0)
            {
                AlphaColor = AlphaColor - 0.1f;

                BestScoreRect.GetComponent<Text>().color = new Color(BestScoreRect.GetComponent<Text>().color.r, BestScoreRect.GetComponent<Text>().color.g, BestScoreRect.GetComponent<Text>().color.b, (AlphaColor));
                ZIGZAG.GetComponent<Text>().color = new Color(ZIGZAG.GetComponent<Text>().color.r, ZIGZAG.GetComponent<Text>().color.g, ZIGZAG.GetComponent<Text>().color.b, (AlphaColor));
                // The score text moves the opposite way, fading in as the menu fades out.
                Text_Score.GetComponent<Text>().color = new Color(Text_Score.GetComponent<Text>().color.r, Text_Score.GetComponent<Text>().color.g, Text_Score.GetComponent<Text>().color.b, (1 - AlphaColor));
                Sound.GetComponent<Image>().color = new Color(Sound.GetComponent<Image>().color.r, Sound.GetComponent<Image>().color.g, Sound.GetComponent<Image>().color.b, (AlphaColor));
                NumberLevel.GetComponent<Image>().color = new Color(NumberLevel.GetComponent<Image>().color.r, NumberLevel.GetComponent<Image>().color.g, NumberLevel.GetComponent<Image>().color.b, (AlphaColor));
                LineNext.GetComponent<Image>().color = new Color(LineNext.GetComponent<Image>().color.r, LineNext.GetComponent<Image>().color.g, LineNext.GetComponent<Image>().color.b, (AlphaColor));
                LevelMax.GetComponent<Image>().color = new Color(LevelMax.GetComponent<Image>().color.r, LevelMax.GetComponent<Image>().color.g, LevelMax.GetComponent<Image>().color.b, (AlphaColor));
                this.gameObject.GetComponent<Image>().color = new Color(this.gameObject.GetComponent<Image>().color.r, this.gameObject.GetComponent<Image>().color.g, this.gameObject.GetComponent<Image>().color.b, (AlphaColor));
                Exit.GetComponent<Image>().color = new Color(Exit.GetComponent<Image>().color.r, Exit.GetComponent<Image>().color.g, Exit.GetComponent<Image>().color.b, (AlphaColor));
            }
            else
            {
                Point = 1;
                // Enabling PlayerDoing starts its timer and movement. The EventSystem is switched
                // off here and switched back on by PlayerControl at game over.
                GameObject.Find("Tap").GetComponent<PlayerDoing>().enabled = true;
                Destroy(GameObject.Find("Canvas Panel Start"));
                GameObject.Find("EventSystem").SetActive(false);
                Music.SetActive(true);
            }
            yield return new WaitForSeconds(0.007f);
        }
    }
}
