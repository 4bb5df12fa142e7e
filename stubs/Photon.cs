// Replacement for Photon PUN (a small working one, not Exit Games' code): the game's server runs in this
// process, holding players and rooms; results reach all active MonoBehaviours as callbacks on a later frame,
// as over a network. PhotonServer is the host's side: it can refuse the connection and act as other clients.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key] { get { object v; TryGetValue(key, out v); return v; } set { base[key] = value; } }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

public class PunRPC : Attribute { }
public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }
public enum DisconnectCause { ExceptionOnConnect, SecurityExceptionOnConnect, TimeoutDisconnect, InternalReceiveException, DisconnectByServer, DisconnectByServerLogic, DisconnectByServerUserLimit, DisconnectByClientTimeout, MaxCcuReached, InvalidRegion, InvalidAuthentication }

public class PhotonPlayer
{
    public int ID;
    public string name = "";
    public PhotonPlayer(int id, string name) { ID = id; this.name = name; }
    public static PhotonPlayer Find(int id) { return PhotonServer.players.FirstOrDefault(p => p.ID == id); }
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public bool isVisible = true, isOpen = true;
    public int maxPlayers;
    public ExitGames.Client.Photon.Hashtable customRoomProperties = new ExitGames.Client.Photon.Hashtable();
    public string[] customRoomPropertiesForLobby;
}

public class RoomInfo
{
    public string name;
    public int maxPlayers;
    public bool visible = true, open = true;
    public ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
    public List<PhotonPlayer> players = new List<PhotonPlayer>();
    public int playerCount { get { return players.Count; } }
    internal bool Full { get { return maxPlayers > 0 && players.Count >= maxPlayers; } }
    internal string[] forLobby = new string[0];

    /// <summary>What the lobby sees of a room: only the custom properties listed for it.</summary>
    internal RoomInfo Listed()
    {
        var info = new RoomInfo { name = name, maxPlayers = maxPlayers, players = players };
        foreach (var key in forLobby.Where(customProperties.ContainsKey)) info.customProperties[key] = customProperties[key];
        return info;
    }
}

public class Room : RoomInfo { }

public class PhotonMessageInfo { }

public class PhotonStream
{
    readonly List<object> data = new List<object>();
    int read;
    public bool isWriting;
    public PhotonStream(bool write) { isWriting = write; }
    public void SendNext(object value) { data.Add(value); }
    public object ReceiveNext() { return data[read++]; }
}

public class NetworkingPeer
{
    public bool OpJoinLobby(TypedLobby lobby)
    {
        PhotonNetwork.Callback("OnJoinedLobby");
        return true;
    }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    public int ownerId;
    public bool isMine { get { return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; } }
    public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }

    /// <summary>All and AllBuffered run here at once; the other clients are not in this process.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // Unlike PUN, which sends these over the network, Others and OthersBuffered reach nobody
        // here, and MasterClient reaches nobody when this client is not master.
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
        if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) return;
        foreach (var b in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            var m = Host.Method(b.GetType(), methodName);
            if (m != null && m.IsDefined(typeof(PunRPC), true)) m.Invoke(b, parameters);
        }
    }
}

public static class PhotonNetwork
{
    public static bool autoJoinLobby = true;
    public static NetworkingPeer networkingPeer = new NetworkingPeer();
    public static PhotonPlayer player = new PhotonPlayer(-1, "");
    public static Room room;
    public static bool connected;
    internal static List<KeyValuePair<string, object[]>> queue = new List<KeyValuePair<string, object[]>>();

    public static string playerName { get { return player.name; } set { player.name = value; } }
    public static bool inRoom { get { return room != null; } }
    public static bool isMasterClient { get { return room != null && room.players.FirstOrDefault() == player; } }
    public static int countOfPlayers { get { return PhotonServer.players.Count; } }
    public static int countOfRooms { get { return PhotonServer.rooms.Count; } }

    internal static void Callback(string name, params object[] args) { queue.Add(new KeyValuePair<string, object[]>(name, args)); }
    /// <summary>Delivers the callbacks sent before this frame to all active MonoBehaviours.</summary>
    internal static void Deliver()
    {
        var now = queue.ToList();
        queue.Clear();
        foreach (var msg in now)
            foreach (var b in Host.Behaviours()) Host.Call(b, msg.Key, msg.Value);
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (PhotonServer.refuse != null) { Callback("OnFailedToConnectToPhoton", PhotonServer.refuse.Value); return false; }
        connected = true;
        // The ID is set at connect and kept across rooms here. In PUN it is the actor number given
        // on joining a room, and it stays -1 outside one.
        player.ID = ++PhotonServer.lastPlayerId;
        PhotonServer.players.Add(player);
        Callback("OnConnectedToMaster");
        if (autoJoinLobby) Callback("OnJoinedLobby");
        return true;
    }

    public static RoomInfo[] GetRoomList() { return PhotonServer.rooms.Where(r => r.visible).Select(r => r.Listed()).ToArray(); }

    static void Enter(Room r)
    {
        r.players.Add(player);
        room = r;
        Callback("OnJoinedRoom");
    }

    public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby typedLobby)
    {
        // A null name gets a name built from the room count and the player id. In PUN the server
        // assigns a unique name instead.
        if (roomName == null) roomName = "Room " + (PhotonServer.rooms.Count + 1) + "." + player.ID;
        if (PhotonServer.rooms.Any(r => r.name == roomName)) { Callback("OnPhotonCreateRoomFailed"); return false; }
        var created = new Room { name = roomName, maxPlayers = options.maxPlayers, visible = options.isVisible, open = options.isOpen, customProperties = options.customRoomProperties, forLobby = options.customRoomPropertiesForLobby ?? new string[0] };
        PhotonServer.rooms.Add(created);
        Callback("OnCreatedRoom");
        Enter(created);
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        var r = PhotonServer.rooms.FirstOrDefault(x => x.name == roomName && x.open && !x.Full);
        if (r == null) { Callback("OnPhotonJoinRoomFailed"); return false; }
        Enter(r);
        return true;
    }

    public static bool JoinRandomRoom(ExitGames.Client.Photon.Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        var r = PhotonServer.rooms.FirstOrDefault(x => x.open && x.visible && !x.Full
            && (expectedMaxPlayers == 0 || x.maxPlayers == expectedMaxPlayers)
            && expectedCustomRoomProperties.All(p => p.Value.Equals(x.Listed().customProperties[p.Key])));
        if (r == null) { Callback("OnPhotonRandomJoinFailed"); return false; }
        Enter(r);
        return true;
    }

    /// <summary>Creates a registered prefab with its view and owner set before Awake.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        return PhotonServer.Spawn(player, prefabName, position, rotation);
    }

    /// <summary>
    /// Destroys only the local copy. PUN's Destroy also removes the object on the other clients,
    /// clears its buffered instantiation and acts only on objects this client controls.
    /// </summary>
    public static void Destroy(GameObject target) { UnityEngine.Object.Destroy(target); }
}

/// <summary>The server's and the other clients' side, driven by the host.</summary>
public static class PhotonServer
{
    public static DisconnectCause? refuse;
    public static List<Room> rooms = new List<Room>();
    public static List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal static int lastPlayerId, lastViewId;

    public static void Reset()
    {
        refuse = null; rooms.Clear(); players.Clear(); lastPlayerId = 0; lastViewId = 0;
        PhotonNetwork.player = new PhotonPlayer(-1, ""); PhotonNetwork.room = null;
        PhotonNetwork.connected = false; PhotonNetwork.autoJoinLobby = true; PhotonNetwork.queue.Clear();
    }

    /// <summary>Another client creates a room, its properties listed in the lobby, and is in it.</summary>
    public static Room AddRoom(string name, ExitGames.Client.Photon.Hashtable properties, int maxPlayers)
    {
        var r = new Room { name = name, maxPlayers = maxPlayers, customProperties = properties, forLobby = properties.Keys.Cast<string>().ToArray() };
        rooms.Add(r);
        return r;
    }

    /// <summary>Another client joins the room; the local client hears of it if it is there.</summary>
    public static PhotonPlayer AddPlayer(Room room, string name)
    {
        var p = new PhotonPlayer(++lastPlayerId, name);
        players.Add(p);
        room.players.Add(p);
        if (room == PhotonNetwork.room) PhotonNetwork.Callback("OnPhotonPlayerConnected", p);
        return p;
    }

    /// <summary>Another client leaves and the server removes its network objects here; an empty room is closed.</summary>
    public static void RemovePlayer(PhotonPlayer p)
    {
        players.Remove(p);
        foreach (var r in rooms.Where(r => r.players.Remove(p)).ToList())
        {
            if (r == PhotonNetwork.room)
            {
                foreach (var v in Host.objects.SelectMany(g => g.components).OfType<PhotonView>().Where(v => v.ownerId == p.ID).ToList())
                    UnityEngine.Object.Destroy(v.go);
                PhotonNetwork.Callback("OnPhotonPlayerDisconnected", p);
            }
            if (r.players.Count == 0) rooms.Remove(r);
        }
    }

    /// <summary>A network instantiate by the given player (the local one or another client).</summary>
    public static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        var prefab = Resources.Load<GameObject>(prefabName);
        return UnityEngine.Object.Instantiate(prefab, go =>
        {
            go.transform.position = position;
            go.transform.rotation = rotation;
            foreach (var v in go.GetComponents<PhotonView>()) { v.viewID = ++lastViewId; v.ownerId = owner.ID; }
        });
    }

    /// <summary>One serialization: the owner's copy writes the stream, another client's copy reads it.</summary>
    public static void Serialize(PhotonView from, PhotonView to)
    {
        var stream = new PhotonStream(true);
        foreach (var b in from.gameObject.GetComponents<UnityEngine.MonoBehaviour>()) Host.Call(b, "OnPhotonSerializeView", stream, new PhotonMessageInfo());
        stream.isWriting = false;
        foreach (var b in to.gameObject.GetComponents<UnityEngine.MonoBehaviour>()) Host.Call(b, "OnPhotonSerializeView", stream, new PhotonMessageInfo());
    }
}
