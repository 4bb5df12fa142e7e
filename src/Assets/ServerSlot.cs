/*
 * A lobby list entry shows its server name and player count out of 8. A click moves the shared
 * "Select" highlight onto the entry and writes the server name into the Lobby on the MainCamera
 * object. It also sets whether that server can be joined.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ServerSlot : MonoBehaviour, IPointerDownHandler
{
    public string serverName;
    public int playersCount;
    public Text serverNameText;
    public Text playersCountText;

    Lobby lobby;
    GameObject select;
    void Start()
    {
        lobby = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Lobby>();
        select = GameObject.FindGameObjectWithTag("Select");
        serverNameText.text = serverName;
        playersCountText.text = playersCount + " / 8";
    }

    public void OnPointerDown(PointerEventData data)
    {
        select.GetComponent<RectTransform>().anchoredPosition = GetComponent<RectTransform>().anchoredPosition;
        lobby.serverName = serverName;
        // Only a count of exactly 8 disables joining, and any other count enables it.
        if(playersCount == 8)
        {
            lobby.joinButton.interactable = false;
        }
        else
        {
            lobby.joinButton.interactable = true;
        }
    }
}
