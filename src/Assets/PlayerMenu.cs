/*
 * Shows the player's saved equipment when the menu starts and lets the player turn the model. Each
 * slot index i is read from the PlayerPrefs keys "AmoValue_i" and "AmoId_i". An occupied slot gets
 * its item icon from the database, and the model objects whose id matches are switched on. The
 * girl objects are used when "Girl" is above zero, and the other objects otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using CrossPlatformInput = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;

public class PlayerMenu : MonoBehaviour {
    public ItemDatabase data;
    public GameObject[] playerAmoSlots;
    public GameObject[] playerAmoPhysic;
    public GameObject[] playerAmoPhysicGirl;
    public int[] playAmoId;

    // Use this for initialization
    void Start () {
        if(PlayerPrefs.GetInt("Girl") > 0)
        {
            for (int i = 0; i < playerAmoSlots.Length; i++)
            {
                if (PlayerPrefs.GetInt("AmoValue_" + i) > 0)
                {
                    playerAmoSlots[i].transform.GetChild(1).GetComponent<Image>().enabled = true;
                    playerAmoSlots[i].transform.GetChild(1).GetComponent<Image>().sprite = data.items[PlayerPrefs.GetInt("AmoId_" + i)].itemIcon;
                    // playAmoId and both model arrays share the index f, so they must line up by
                    // index and be at least as long as playerAmoPhysic.
                    for (int f = 0; f < playerAmoPhysic.Length; f++)
                    {
                        if (PlayerPrefs.GetInt("AmoId_" + i) == playAmoId[f])
                        {
                            playerAmoPhysicGirl[f].SetActive(true);
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < playerAmoSlots.Length; i++)
            {
                if (PlayerPrefs.GetInt("AmoValue_" + i) > 0)
                {
                    playerAmoSlots[i].transform.GetChild(1).GetComponent<Image>().enabled = true;
                    playerAmoSlots[i].transform.GetChild(1).GetComponent<Image>().sprite = data.items[PlayerPrefs.GetInt("AmoId_" + i)].itemIcon;
                    for (int f = 0; f < playerAmoPhysic.Length; f++)
                    {
                        if (PlayerPrefs.GetInt("AmoId_" + i) == playAmoId[f])
                        {
                            playerAmoPhysic[f].SetActive(true);
                        }
                    }
                }
            }
        }

    }

    private void Update()
    {
        float h = CrossPlatformInput.GetAxis("Horizontal");
        // Pressing fully right (h = 1) turns the menu 10 degrees per second to the left about Y,
        // which is 0.2 degrees in a 0.02-second frame.
        transform.Rotate(0, -h * 10 * Time.deltaTime, 0);
    }
}
