/*
 * Drives the run. Each physics step it slides the player left to x 0, moves the allRooms object
 * left or down by Speed, and, once ready, adds Speed to the score shown on screen. A tap flips the
 * direction, and Speed comes from the saved level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerDoing : MonoBehaviour {
    GameObject Rooms;
    float Speed;
    GameObject PlayerObj, Text_ScoreGame;
    bool PlayerInPlace, Ready, MovingDown;
    public float ScoreTrans = 0;
    public AudioClip Click;

    public IEnumerator Start()
    {
        int ThisLevel = 0;
        if (PlayerPrefs.HasKey("ThisLvl"))
            ThisLevel = PlayerPrefs.GetInt("ThisLvl");
        else
            ThisLevel = 1;
        PlayerPrefs.SetInt("ThisLvl", ThisLevel);
        // Levels 1 and 2 use 0.097 and levels 3 and 4 use 0.107; any other value leaves Speed at 0
        // and nothing moves.
        if (ThisLevel == 1 || ThisLevel == 2)
            Speed = 0.097f;
        if (ThisLevel == 3 || ThisLevel == 4)
            Speed = 0.107f;

        Rooms = GameObject.Find("allRooms");
        PlayerObj = GameObject.Find("Player");
        Text_ScoreGame = GameObject.Find("Score Game");

        // Until Ready is set, taps are ignored and the score stays still, though the player and
        // rooms already move.
        yield return new WaitForSeconds(0.57f);
        Ready = true;
    }
    public void FixedUpdate()
    {
        if (PlayerInPlace == false)
        {
            if (PlayerObj.transform.position.x > 0)
            {
                PlayerObj.transform.position = new Vector3(PlayerObj.transform.position.x - Speed, PlayerObj.transform.position.y, PlayerObj.transform.position.z);
            }
            else
                PlayerInPlace = true;
        }
        // MovingDown picks the room motion: down when set, else left.
        if (MovingDown)//при ударении и подъёме
        {
            Rooms.transform.position = new Vector3(Rooms.transform.position.x, Rooms.transform.position.y - Speed, Rooms.transform.position.z);
        }
        else
        {
            Rooms.transform.position = new Vector3(Rooms.transform.position.x - Speed, Rooms.transform.position.y, Rooms.transform.position.z);
        }
        if (Ready)
        {
            // The score measures distance: at Unity's default 0.02 s step, level 1 gains 0.097 ×
            // 50, about 4.85 points a second.
            ScoreTrans = ScoreTrans + Speed;
            Text_ScoreGame.GetComponent<Text>().text = ((int)ScoreTrans).ToString();
        }
    }

    public void OnMouseDown()
    {
        if (Ready)
        {
            this.GetComponent<AudioSource>().PlayOneShot(Click);
            if (MovingDown == true)
                MovingDown = false;
            else
                MovingDown = true;
        }
    }
}
