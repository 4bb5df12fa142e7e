// Helpers of the tests: a fresh engine, server and PlayerPrefs per test, the example's scenes, frames.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    /// <summary>
    /// Every test starts from a reset host. paidVersion is set before Register, so registration
    /// already sees it as false.
    /// </summary>
    protected Play()
    {
        Host.Reset();
        Scenes.paidVersion = false;
        Scenes.Register();
    }

    protected static void Run(float seconds) { Host.Run(seconds); }
    protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static Lobby Lobby { get { return Find<Lobby>("Main Camera"); } }

    /// <summary>From the Login scene to the Lobby, with a character named as given.</summary>
    protected static void ToLobby(string nick = "Hunter")
    {
        // A null nick leaves PlayerPrefs as the caller set them. Otherwise the prefs are written
        // before Login loads, so it reads them on start.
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

public abstract class WorldPlay : World
{
    /// <summary>
    /// The button stays down for 0.06 s of frames, so the update loop sees it before it is
    /// released.
    /// </summary>
    protected static void Press(string button)
    {
        UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetButtonDown(button);
        Run(0.06f);
        UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetButtonUp(button);
    }
    protected static Game Game { get { return Find<Game>("ItemDatabase"); } }

    /// <summary>Another client joins the room and its avatar arrives.</summary>
    protected static NetworkPlayer Other(string nick, Vector3 position)
    {
        var other = PhotonServer.AddPlayer(PhotonNetwork.room, nick);
        return PhotonServer.Spawn(other, "Player", position, Quaternion.identity).GetComponent<NetworkPlayer>();
    }

    protected void Equip(int id, int value = 1)
    {
        inventory.AddItem(id, value);
        // AddItem stores the slot it filled in idSlotUpdate. That slot is then dragged onto the
        // amo slot to equip the item.
        inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().OnDrag(null);
        amo.OnDrop(null);
    }

    protected void Place(Vector3 position)
    {
        // Rotation is reset and frames run, so the new spot takes effect before the next
        // assertion.
        me.transform.position = position;
        me.transform.rotation = Quaternion.identity;
        Run(0.1f);
    }
}
