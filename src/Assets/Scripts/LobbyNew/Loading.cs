using UnityEngine;
using UnityEngine.SceneManagement;

public enum LoadingScene
{
    Lobby,
    Game,
    Arena
}

public class Loading : MonoBehaviour
{
    /// <summary>
    /// Static so the Loading object made by Load still knows where to go when the room callback
    /// comes later.
    /// </summary>
    static LoadingScene scene;

    //.lobby loads at once, game and arena once the player is in the room just asked for
    public static void Load(LoadingScene loadScene)
    {
        scene = loadScene;
        if (loadScene == LoadingScene.Lobby)
            SceneManager.LoadScene(loadScene.ToString());
        else
            new GameObject("Loading").AddComponent<Loading>();
    }

    /// <summary>
    /// A Loading object exists only after Load asked for Game or Arena, so joining a room any other
    /// way changes no scene here.
    /// </summary>
    private void OnJoinedRoom()
    {
        SceneManager.LoadScene(scene.ToString());
    }

    //.the room asked for can't be had - the lobby stays and nothing waits for it
    private void OnPhotonJoinRoomFailed()
    {
        Destroy(gameObject);
    }

    private void OnPhotonCreateRoomFailed()
    {
        Destroy(gameObject);
    }

    //.no room to join - create one with the same property, listed in the lobby for the next random join
    private void OnPhotonRandomJoinFailed()
    {
        // Arena rooms list only "Ar" and world rooms only "Wd". A random join that asks for one
        // key therefore never lands in the other kind of room.
        RoomOptions options = new RoomOptions() { maxPlayers = 8, customRoomPropertiesForLobby = new string[] { scene == LoadingScene.Arena ? "Ar" : "Wd" } };
        if (scene == LoadingScene.Arena)
            options.customRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "Ar", 2 } };
        else
            options.customRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "Wd", 1 } };
        // A null name lets the server give the room its name.
        PhotonNetwork.CreateRoom(null, options, TypedLobby.Default);
    }
}
