/*
 * Drives the Login scene through the test host. One test reaches the Lobby, then reloads Login
 * with the Arena flag and a nick set and checks the arena room joined. The other has the server
 * refuse the connection and checks the fail menu and quitting.
 */
using UnityEngine;
using Xunit;

public class LoginTests : Play
{
    [Fact]
    public void ConnectsAndLoadsLobbyOrJoinsArena()
    {
        ToLobby();
        Assert.True(PhotonNetwork.connected);

        Host.Reset();
        Scenes.Register();
        PlayerPrefs.SetInt("Arena", 1);
        PlayerPrefs.SetString("Nick", "Archer");
        Host.LoadScene("Login");
        Run(0.2f);
        Assert.Equal("Arena", Host.scene);
        // The Arena flag is consumed: it reads back as 0 once the arena is joined.
        Assert.Equal(0, PlayerPrefs.GetInt("Arena"));
        Assert.Equal(2, PhotonNetwork.room.customProperties["Ar"]);
        Assert.Equal(8, PhotonNetwork.room.maxPlayers);
        Assert.Equal("Archer", PhotonNetwork.playerName);
    }

    [Fact]
    public void RefusedShowsFailMenu()
    {
        PhotonServer.refuse = DisconnectCause.MaxCcuReached;
        Host.LoadScene("Login");
        Run(0.1f);
        Assert.Equal("Login", Host.scene);
        Assert.True(GameObject.Find("FailMenu").activeSelf);
        Find<Login>("Login").QuitApp();
        Assert.True(Application.quitting);
    }
}
