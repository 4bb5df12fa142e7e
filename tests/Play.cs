// Helpers of the tests: a fresh engine, server and PlayerPrefs per test, the example's scenes, frames.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected Play()
    {
        Host.Reset();
        Scenes.paidVersion = false;
        Scenes.Register();
    }

    protected static void Run(float seconds) { Host.Run(seconds); }
    protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static GameObject Child(GameObject parent, string name) { return parent.GetComponentsInChildren<Transform>().First(t => t.name == name).gameObject; }
    protected static Lobby Lobby { get { return Find<Lobby>("Main Camera"); } }

    /// <summary>From the Login scene to the Lobby, with a character named as given.</summary>
    protected static void ToLobby(string nick = "Hunter")
    {
        if (nick != null)
        {
            PlayerPrefs.SetInt("FirstRun", 0);
            PlayerPrefs.SetString("Nick", nick);
            PlayerPrefs.SetInt("ShowRate", 1);
        }
        Host.LoadScene("Login");
        Run(0.1f);
        Assert.Equal("Lobby", Host.scene);
    }
}

public abstract class World : Play
{
    protected NetworkPlayer me;
    protected InventoryController inventory;
    protected PlayerAmoSlot amo;

    /// <summary>From the Lobby into a new world room; the local player is in the Game scene.</summary>
    protected void ToGame()
    {
        ToLobby();
        Lobby.JoinOrCreateRoom();
        Run(0.2f);
        Assert.Equal("Game", Host.scene);
        me = Find<NetworkPlayer>("me");
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();
        amo = GameObject.FindGameObjectWithTag("PlayerAmo").GetComponent<PlayerAmoSlot>();
    }
}
