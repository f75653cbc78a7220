using UnityEngine;

public class Rooms : MonoBehaviour {
    public GameObject[] Rooms_1;
    int Room_Naw;
    public int Room_Naw_Save;
    bool Destroying;
    int LengthMax, LengthNaw;
	void Start () {
        LengthMax = Rooms_1.Length;// сколько префабов
        // Room_Naw_Save is a per-object number whose string form is the save key, so each Rooms
        // object keeps its own index.
        if (PlayerPrefs.HasKey(Room_Naw_Save.ToString()))
            Room_Naw = PlayerPrefs.GetInt(Room_Naw_Save.ToString());
        else
            Room_Naw = 0;
        Search();
	}
    public void Search()
    {
        // The saved index runs past the end, so it wraps back to 0 and saves 1 as the next; with
        // three prefabs the order goes 0,1,2,0,1,2.
        if (Rooms_1.Length <= Room_Naw)
        {
            PlayerPrefs.SetInt(Room_Naw_Save.ToString(), 1);
            Room_Naw = 0;
        }
        else
        {
            PlayerPrefs.SetInt(Room_Naw_Save.ToString(), Room_Naw + 1);
        }
        Rooms_1[Room_Naw].SetActive(true);
        Destroying = true;
    }

    /// <summary>
    /// Destroys one unused prefab per physics step until only the active one is left.
    /// </summary>
    public void FixedUpdate()
    {
        if (Destroying)
        {
            if (LengthNaw < LengthMax)
            {
                if (LengthNaw != Room_Naw)
                    Destroy(Rooms_1[LengthNaw]);
                LengthNaw++;
            }
            else
                Destroying = false;
        }
    }
}
