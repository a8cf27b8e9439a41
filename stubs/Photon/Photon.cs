// Stand-in for Photon PUN (classic): PhotonNetwork, rooms, players, PhotonView and RPCs, talking to
// the in-process server in PhotonCloud.cs instead of the Photon cloud.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        /// <summary>As Photon's: a missing key reads as null.</summary>
        public new object this[object key]
        {
            get => TryGetValue(key, out var v) ? v : null;
            set => base[key] = value;
        }
    }
}

public enum PhotonLogLevel { ErrorsOnly, Informational, Full }
public enum PhotonTargets { All, Others, OthersBuffered }
public enum ClientState { PeerCreated, ConnectingToMasterserver, ConnectedToMaster, JoiningLobby, JoinedLobby, Joining, Joined, Leaving, Disconnected }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public bool isOpen = true, isVisible = true;
    public byte maxPlayers;
    public ExitGames.Client.Photon.Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
    public bool IsVisible { get => isVisible; set => isVisible = value; }
    public byte MaxPlayers { get => maxPlayers; set => maxPlayers = value; }
}

public class PhotonPlayer
{
    public int ID;
    public string name = "";
    public readonly bool isLocal;
    public ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
    public PhotonPlayer(int id, bool isLocal, string name) { ID = id; this.isLocal = isLocal; this.name = name; }
    public override string ToString() => $"#{ID:00} '{name}'";
}

public class RoomInfo
{
    public string name;
    public ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
    public byte maxPlayers;
    public virtual int playerCount { get; internal set; }
    public int PlayerCount => playerCount;
}

/// <summary>A room on the server; PhotonNetwork.room is the one the local client is in.</summary>
public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal string[] lobbyKeys = new string[0];
    internal int masterId, lastId;
    bool isOpen = true, isVisible = true;
    public override int playerCount => players.Count;
    public bool open { get => isOpen; set { isOpen = value; PhotonCloud.RoomListChanged(); } }
    public bool visible { get => isVisible; set { isVisible = value; PhotonCloud.RoomListChanged(); } }
    /// <summary>The server turns a join away: the room is closed, or full.</summary>
    internal bool refusesJoin => !open || maxPlayers != 0 && playerCount >= maxPlayers;
}

public static class PhotonNetwork
{
    public static PhotonLogLevel logLevel;
    public static bool autoJoinLobby = true, autoCleanUpPlayerObjects = true;
    public static ClientState connectionStateDetailed { get; internal set; }
    public static PhotonPlayer player { get; internal set; } = new PhotonPlayer(-1, true, "");
    public static string playerName { get => player.name; set => player.name = value; }
    public static Room room { get; internal set; }
    public static PhotonPlayer[] playerList => room?.players.ToArray() ?? new[] { player };
    public static bool isMasterClient => room != null && room.masterId == player.ID;

    /// <summary>
    /// The gameVersion argument is ignored in this stub. In PUN, only clients using the same
    /// version string see each other's rooms.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion) => PhotonCloud.Connect();
    public static void Disconnect() => PhotonCloud.Disconnect();
    public static RoomInfo[] GetRoomList() => PhotonCloud.Listing();
    public static bool JoinRoom(string roomName) => PhotonCloud.Join(roomName, null);
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) =>
        PhotonCloud.Join(roomName, roomOptions ?? new RoomOptions());
    public static bool LeaveRoom() => PhotonCloud.Leave();
    public static void SetPlayerCustomProperties(ExitGames.Client.Photon.Hashtable customProperties)
    {
        // This stub merges properties into the local player only. PUN also sends them to the
        // server and to the other clients in the room.
        foreach (var kv in customProperties) player.customProperties[kv.Key] = kv.Value;
    }
    /// <summary>
    /// This stub destroys only the local copy. PUN removes the networked object on every client.
    /// </summary>
    public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);
}

public class PhotonView : MonoBehaviour
{
    static int lastViewId;
    public int viewID;
    /// <summary>The owner's player ID; 0 for a view of the scene, which the master client controls.</summary>
    public int ownerId;
    public bool isMine => ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID;

    void Awake() => viewID = ++lastViewId;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // Here OthersBuffered is only recorded, like Others, and nothing is kept for clients that
        // join later. PUN's server buffers such an RPC for them.
        PhotonCloud.sent.Add(new PhotonCloud.Rpc(viewID, methodName, target.ToString(), parameters));
        if (target == PhotonTargets.All) Execute(methodName, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (targetPlayer.isLocal) Execute(methodName, parameters);
        else PhotonCloud.sent.Add(new PhotonCloud.Rpc(viewID, methodName, "#" + targetPlayer.ID, parameters));
    }

    // Runs the [PunRPC] method of that name whose parameters fit, on each behaviour of this object.
    internal void Execute(string methodName, object[] parameters)
    {
        bool found = false;
        foreach (var mb in GetComponents<MonoBehaviour>())
            foreach (var m in UnityHost.Methods(mb.GetType(), methodName).Where(m => m.IsDefined(typeof(PunRPC), true)))
                if (UnityHost.Fits(m, parameters)) { found = true; UnityHost.Invoke(mb, m, parameters); break; }
        if (!found) UnityEngine.Debug.LogError($"PhotonView {viewID}: no [PunRPC] method \"{methodName}\" takes these {parameters.Length} arguments");
    }
}
