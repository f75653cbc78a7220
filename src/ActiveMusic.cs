/*
 * Picks the background clip for the level saved under ThisLvl, defaulting to and storing 1, and
 * plays it; level n uses Music[n - 1].
 */
using UnityEngine;

public class ActiveMusic : MonoBehaviour {
    public AudioClip[] Music;
    int ThisLvl;
	void Start () {
        if (PlayerPrefs.HasKey("ThisLvl"))
            ThisLvl = PlayerPrefs.GetInt("ThisLvl");
        else
            ThisLvl = 1;
        PlayerPrefs.SetInt("ThisLvl", ThisLvl);
        this.gameObject.GetComponent<AudioSource>().clip = Music[ThisLvl - 1];
        this.gameObject.GetComponent<AudioSource>().Play();
    }
}
