/*
 * Fills a UI list with Photon rooms, rebuilding it one second after start and then every ten
 * seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ServerList : Photon.MonoBehaviour
{
    Lobby lobby;
    public RoomInfo[] info;

    public Transform listParent;
    public GameObject serverSlot;
    public List<GameObject> slots = new List<GameObject>();
    /// <summary>
    /// Only the coroutine's local y is used for slot placement.
    /// </summary>
    float y = -22.5f;

    float heigh = 300;
    void Start()
    {
        print(PhotonNetwork.countOfRooms);
        lobby = GetComponent<Lobby>();
        StartCoroutine(UpdateList());
    }

    /// <summary>
    /// Destroys the old slots, then creates one slot per room whose custom property "Wd" holds the
    /// int 1. Slots are placed from y -22.5 downward in 45-unit steps, and the list height grows by
    /// 45 for every room after the fifth. For example, seven rooms give height 390.
    /// </summary>
    IEnumerator UpdateList()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < slots.Count; i++)
        {
            Destroy(slots[i]);
        }
        slots.Clear();
        float y = -22.5f;
        heigh = 300;
        listParent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, heigh);

        int count = 0;
        foreach (var _room in PhotonNetwork.GetRoomList())
        {
            if (_room.customProperties.ContainsKey("Wd"))
            {
                // object.Equals on the boxed value only matches an int 1, not other numeric types.
                if (_room.customProperties["Wd"].Equals(1))
                {
                    GameObject _slot = Instantiate(serverSlot);
                    slots.Add(_slot);
                    _slot.transform.SetParent(listParent, false);
                    _slot.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y);
                    _slot.GetComponent<ServerSlot>().serverName = _room.name;
                    _slot.GetComponent<ServerSlot>().playersCount = _room.playerCount;
                    y -= 45;

                    // If the lobby's chosen server no longer exists, the first listed room is
                    // selected, and joining is disabled if that room has 8 players.
                    if (count == 0 && !Array.Exists(PhotonNetwork.GetRoomList(), r => r.name == lobby.serverName))
                    {
                        lobby.serverName = _room.name;
                        if (_room.playerCount == 8)
                        {
                            lobby.joinButton.interactable = false;
                        }
                    }
                    if (_room.name == lobby.serverName)
                        GameObject.FindGameObjectWithTag("Select").GetComponent<RectTransform>().anchoredPosition = _slot.GetComponent<RectTransform>().anchoredPosition;
                    if (count > 4)
                    {
                        heigh += 45;
                        listParent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, heigh);
                    }
                    count++;
                }
            }
        }
        if (PhotonNetwork.countOfRooms == 0)
        {
            lobby.joinButton.interactable = false;
        }
        yield return new WaitForSeconds(10f);
        // Each pass starts a new coroutine after ten seconds, so the refresh repeats indefinitely.
        StartCoroutine(UpdateList());
    }
}
