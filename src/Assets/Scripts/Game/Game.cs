/*
 * Drives a World scene. On Awake it spawns the local player over the network at a random spawn
 * point. Other scripts then call in to update the hp, food and kill texts and to show the campfire
 * and boat UI. They can also respawn a dead player after respawnTime seconds, and move a boat and
 * its rider to a level's landing points. The scene builder fills every reference before Awake
 * runs. The loot and boat buttons act on the NetworkPlayer given by MyPlayerSearch, which must be
 * called first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
    public GameObject crosshair;
    public GameObject lootButton;
    public GameObject boatButton;
    public GameObject campfireUI;
    public Text hpText;
    public Text foodText;
    public Text killText;
    public Transform[] spawnPoints;
    public Transform level2Point;
    //.where the boat and the player land: 0 - level1, 1 - level2; a landed boat next sails to the other level
    public Transform[] boatPoints;
    public Transform[] landPoints;
    public float respawnTime = 3;
    public List<PhotonView> players = new List<PhotonView>();
    NetworkPlayer myPlayer;

    //.the world starts in the room: my player
    void Awake()
    {
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length - 1.
        Transform point = spawnPoints[Random.Range(0, spawnPoints.Length)];
        PhotonNetwork.Instantiate("Player", point.position, point.rotation, 0);
    }

    public void UpdateHpText(float hp)
    {
        // The cast truncates, so 99.7 shows as 99.
        hpText.text = "" + (int)hp;
    }

    public void UpdateFoodText(float food)
    {
        foodText.text = "" + (int)food;
    }

    public void MyPlayerSearch(NetworkPlayer player)
    {
        myPlayer = player;
    }

    public void AddPNList(PhotonView view)
    {
        players.Add(view);
    }

    public void LoadLevel2(Transform player)
    {
        player.position = level2Point.position;
    }

    public void OnKillText(string killer)
    {
        killText.text = "Killed by " + killer;
        killText.gameObject.SetActive(true);
    }

    public void OffKilText()
    {
        killText.gameObject.SetActive(false);
    }

    public void Respawn(GameObject player)
    {
        StartCoroutine(RespawnDelay(player));
    }

    IEnumerator RespawnDelay(GameObject player)
    {
        yield return new WaitForSeconds(respawnTime);
        Transform point = spawnPoints[Random.Range(0, spawnPoints.Length)];
        player.transform.position = point.position;
        // After the delay, shows the body on every client, then restarts hunger and unlocks
        // movement.
        player.GetComponent<PhotonView>().RPC("OnShowBody", PhotonTargets.All);
        player.GetComponent<NetworkPlayer>().StarterHungry();
        player.GetComponent<PlayerMoveController>().enabled = true;
    }

    public void GoCampfire(bool near)
    {
        campfireUI.SetActive(near);
    }

    public void ComeBoat(bool near)
    {
        boatButton.SetActive(near);
    }

    public void BoatAndPlayerRe(Transform player, Transform boat, int targetLevel)
    {
        // Example: targetLevel 1 moves the boat to boatPoints[1] and the player to landPoints[1],
        // then leaves the boat's target at 0.
        boat.position = boatPoints[targetLevel].position;
        boat.rotation = boatPoints[targetLevel].rotation;
        player.position = landPoints[targetLevel].position;
        boat.GetComponent<BoatController>().targetLevel = 1 - targetLevel;
    }

    //.buttons of the scene
    public void OnLootButton()
    {
        myPlayer.Loot();
    }

    public void OnBoatButton()
    {
        myPlayer.Boat();
    }
}
