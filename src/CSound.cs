/*
 * Toggles all game audio through the global AudioListener pause flag, keeps the choice in
 * PlayerPrefs as 0 or 1, and swaps this object's Image sprite to match; ExitFunction quits the
 * application.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start, and with it ControlSound, also runs in the editor, so the sprite and pause flag are
/// applied outside play mode too.
/// </summary>
[ExecuteInEditMode]
public class CSound : MonoBehaviour {
    public Sprite SoundsOn;
    public Sprite SoundsOff;
    float SaveSound;
	void Start () {
        if (PlayerPrefs.HasKey("SaveSound"))
            SaveSound = PlayerPrefs.GetFloat("SaveSound");
        else
            SaveSound = 1;
        ControlSound();
	}
    public void SoundR()
    {
        if (SaveSound == 0)
            SaveSound = 1;
        else
            SaveSound = 0;
        
        ControlSound();
        PlayerPrefs.SetFloat("SaveSound", SaveSound);
    }
    public void ControlSound()
    {
        if (SaveSound == 0)
        {
            AudioListener.pause = true;
            this.gameObject.GetComponent<Image>().sprite = SoundsOff;
        }
        else
        {
            AudioListener.pause = false;
            this.gameObject.GetComponent<Image>().sprite = SoundsOn;
        }
    }
    public void ExitFunction()
    {
        Application.Quit();
    }
}
