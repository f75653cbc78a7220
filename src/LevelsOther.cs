/*
 * Sets up the level scene from the saved current level by choosing which of two room sets to keep,
 * the level sprite, and the background, player and light colours. ThisLvl and MaxLvl come from
 * PlayerPrefs, with 1 as the default written back. Advancing shows an interstitial, steps ThisLvl
 * through 1..MaxLvl, fades the BlackFon overlay in and reloads scene 0, where this setup runs
 * again with the new value.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelsOther : MonoBehaviour {
    public GameObject Rooms_1and3, Rooms_2and4;
    public Sprite[] Lvl;
    GameObject Black, LightL, MLevel;
    public SpriteRenderer Fon, Player;
    int ThisLvl, MaxLvl;
    bool NoLoop;
	void Start () {
        if (PlayerPrefs.HasKey("ThisLvl"))
            ThisLvl = PlayerPrefs.GetInt("ThisLvl");
        else
            ThisLvl = 1;
        if (PlayerPrefs.HasKey("MaxLvl"))
            MaxLvl = PlayerPrefs.GetInt("MaxLvl");
        else
            MaxLvl = 1;
        // Writing the defaults back makes the keys exist for the later HasKey checks in the other
        // scripts.
        PlayerPrefs.SetInt("MaxLvl", MaxLvl);
        PlayerPrefs.SetInt("ThisLvl", ThisLvl);

        LightL = GameObject.Find("Directional Light");
        Black = GameObject.Find("BlackFon");
        MLevel = GameObject.Find("Level Max");

        ActiveWhat();
	}
    /// <summary>
    /// Levels 1 and 3 keep Rooms_1and3 and levels 2 and 4 keep Rooms_2and4, and the other set is
    /// destroyed, so only one branch can apply per scene load. Values of 0 or below take the level
    /// 1 look, and values above 4 match no branch and change nothing.
    /// </summary>
    public void ActiveWhat()
    {

        if (ThisLvl <= 1) {
            MLevel.GetComponent<Image>().sprite = Lvl[0];
            Rooms_1and3.SetActive(true);
            Destroy(Rooms_2and4);
            Fon.color = new Color32(167, 0, 255, 255);
            Player.color = new Color32(255, 0, 250, 255);
            LightL.GetComponent<Light>().color = new Color32(255, 0, 250, 255);
            LightL.GetComponent<Light>().intensity = 5.77f;
        }
        if (ThisLvl == 2) {
            MLevel.GetComponent<Image>().sprite = Lvl[1];
            Rooms_2and4.SetActive(true);
            Destroy(Rooms_1and3);
            Fon.color = new Color32(157, 0, 167, 255);
            Player.color = new Color32(157, 0, 187, 255);
            LightL.GetComponent<Light>().color = new Color32(157, 0, 197, 255);
            LightL.GetComponent<Light>().intensity = 3.77f;
        }
        if (ThisLvl == 3) {
            MLevel.GetComponent<Image>().sprite = Lvl[2];
            Rooms_1and3.SetActive(true);
            Destroy(Rooms_2and4);
            Fon.color = new Color32(0, 157, 27, 255);
            Player.color = new Color32(0, 187, 37, 255);
            LightL.GetComponent<Light>().color = new Color32(0, 217, 27, 255);
            LightL.GetComponent<Light>().intensity = 2.77f;
        }
        if (ThisLvl == 4) {
            MLevel.GetComponent<Image>().sprite = Lvl[3];
            Rooms_2and4.SetActive(true);
            Destroy(Rooms_1and3);
            Fon.color = new Color32(255, 137, 0, 255);
            Player.color = new Color32(255, 107, 0, 255);
            LightL.GetComponent<Light>().color = new Color32(255, 77, 0, 255);
            LightL.GetComponent<Light>().intensity = 5.77f;
        }
    }

    public void NextLvl()
    {
        StartCoroutine(TapOn());
    }
    public IEnumerator TapOn()
    {
        AdmobAd.Instance().ShowInterstitialAd();
        AdmobAd.Instance().LoadInterstitialAd(true);

        // With MaxLvl 1 there is no other level, so only the ad runs. Otherwise ThisLvl cycles, so
        // with MaxLvl 3 it goes 1, 2, 3, 1.
        if (MaxLvl != 1)
        {
            if (ThisLvl < MaxLvl)
                ThisLvl++;
            else
                ThisLvl = 1;
            int Point = 0;
            Black.SetActive(true);
            while (Point == 0)
            {
                if (Black.GetComponent<Image>().color.a < 1)
                    Black.GetComponent<Image>().color = new Color(Black.GetComponent<Image>().color.r, Black.GetComponent<Image>().color.g, Black.GetComponent<Image>().color.b, Black.GetComponent<Image>().color.a + 0.037f);
                else
                {
                    // ThisLvl is saved only once the overlay is opaque, just before the reload, so
                    // the reloaded scene reads the new level.
                    PlayerPrefs.SetInt("ThisLvl", ThisLvl);
                    Point = 1;
                    Application.LoadLevel(0);
                }
                yield return new WaitForSeconds(0.007f);
            }
        }

    }
}
