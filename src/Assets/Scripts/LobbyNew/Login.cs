/*
 * Connects to Photon at start, then either loads the lobby scene or, when the "Arena" preference
 * is at least 1, clears it and joins the default lobby. From there it joins a random room with
 * "Ar" set to 2 and 8 max players, then loads the arena; failure to connect shows failMenu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
public class Login : MonoBehaviour
{
    public const string version = "3";
    public GameObject failMenu;
	//.photon server connection parameters
    // Use this for initialization
    void Start()
    {
        // Turned off so OnConnectedToMaster decides whether a lobby is joined at all.
        PhotonNetwork.autoJoinLobby = false;
        PhotonNetwork.ConnectUsingSettings(version);
    }
    private void OnConnectedToMaster()
    {
        //.connect to master server - lobby scene load or join room arena if PlayerPrefs != 0
        if (PlayerPrefs.GetInt("Arena", 0) < 1)
        {
            
            Loading.Load(LoadingScene.Lobby);
        }
        else
        {
            // Reset first, so the next master connection goes back to the lobby scene.
            PlayerPrefs.SetInt("Arena", 0);
            PhotonNetwork.networkingPeer.OpJoinLobby(TypedLobby.Default);
        }
    }
    
    private void OnJoinedLobby()
    {
        print("join arena");
        PhotonNetwork.playerName = PlayerPrefs.GetString("Nick");
        PhotonNetwork.JoinRandomRoom(new ExitGames.Client.Photon.Hashtable() { { "Ar", 2 } }, 8);
        print(8);
        Loading.Load(LoadingScene.Arena);
    }
    private void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        Debug.LogError(cause.ToString());
        failMenu.SetActive(true);
    }
    public void QuitApp()
    {
        Application.Quit();
    }
}
