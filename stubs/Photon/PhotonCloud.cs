// Stand-in for the Photon cloud: an in-process master server with its lobby and rooms, the
// per-frame service that hands PUN's callbacks to the scripts, and host-side calls that play the
// other clients.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonCloud
{
    public class Rpc
    {
        public readonly int viewID;
        public readonly string method, target;
        public readonly object[] args;
        public Rpc(int viewID, string method, string target, object[] args) { this.viewID = viewID; this.method = method; this.target = target; this.args = args; }
    }

    /// <summary>RPCs sent to other clients, for the host to read.</summary>
    public static readonly List<Rpc> sent = new List<Rpc>();
    static readonly List<Room> rooms = new List<Room>();
    static readonly List<Action> later = new List<Action>();
    static bool inLobby;
    static GameObject handler;

    // PUN's own handler: a hidden object that scene loads keep, serving callbacks once a frame.
    class PhotonHandler : MonoBehaviour
    {
        void Update()
        {
            var now = later.ToList();
            later.Clear();
            foreach (var a in now) a();
        }
    }

    public static void Reset()
    {
        sent.Clear(); rooms.Clear(); later.Clear(); inLobby = false; handler = null;
        PhotonNetwork.room = null;
        PhotonNetwork.player = new PhotonPlayer(-1, true, "");
        PhotonNetwork.connectionStateDetailed = ClientState.PeerCreated;
        PhotonNetwork.autoJoinLobby = true;
        PhotonNetwork.autoCleanUpPlayerObjects = true;
    }

    static void Later(Action a) => later.Add(a);
    static void Send(string message, params object[] args) => UnityHost.Broadcast(message, args);
    static ClientState State { set => PhotonNetwork.connectionStateDetailed = value; }

    internal static bool Connect()
    {
        var s = PhotonNetwork.connectionStateDetailed;
        if (s != ClientState.PeerCreated && s != ClientState.Disconnected) return false;
        if (handler == null)
        {
            handler = new GameObject("PhotonMono") { hideFlags = HideFlags.HideInHierarchy };
            handler.AddComponent<PhotonHandler>();
            UnityEngine.Object.DontDestroyOnLoad(handler);
        }
        State = ClientState.ConnectingToMasterserver;
        Later(ToMaster);
        return true;
    }

    static void ToMaster()
    {
        State = ClientState.ConnectedToMaster;
        if (!PhotonNetwork.autoJoinLobby) { Send("OnConnectedToMaster"); return; }
        State = ClientState.JoiningLobby;
        Later(() =>
        {
            State = ClientState.JoinedLobby;
            inLobby = true;
            Send("OnJoinedLobby");
            Send("OnReceivedRoomListUpdate");
        });
    }

    internal static void Disconnect()
    {
        if (PhotonNetwork.room != null) Remove(PhotonNetwork.room, PhotonNetwork.player);
        later.Clear();
        inLobby = false;
        PhotonNetwork.room = null;
        PhotonNetwork.player.ID = -1;
        State = ClientState.Disconnected;
    }

    internal static RoomInfo[] Listing() => !inLobby ? new RoomInfo[0] : rooms.Where(r => r.visible).Select(r =>
    {
        var info = new RoomInfo { name = r.name, maxPlayers = r.maxPlayers, playerCount = r.playerCount };
        foreach (var k in r.lobbyKeys.Where(r.customProperties.ContainsKey)) info.customProperties[k] = r.customProperties[k];
        return info;
    }).ToArray();

    internal static void RoomListChanged()
    {
        if (inLobby) Later(() => { if (inLobby) Send("OnReceivedRoomListUpdate"); });
    }

    // JoinRoom (no options) or JoinOrCreateRoom: a full or closed room, or a missing one to join, fails.
    internal static bool Join(string name, RoomOptions create)
    {
        var s = PhotonNetwork.connectionStateDetailed;
        if (s != ClientState.JoinedLobby && s != ClientState.ConnectedToMaster) return false;
        State = ClientState.Joining;
        Later(() =>
        {
            var r = rooms.FirstOrDefault(x => x.name == name);
            if (r == null && create != null)
            {
                r = new Room { name = name, maxPlayers = create.maxPlayers, visible = create.isVisible, open = create.isOpen,
                    lobbyKeys = create.customRoomPropertiesForLobby ?? new string[0] };
                foreach (var kv in create.customRoomProperties ?? new ExitGames.Client.Photon.Hashtable()) r.customProperties[kv.Key] = kv.Value;
                rooms.Add(r);
                RoomListChanged();
            }
            if (r == null || r.refusesJoin)
            {
                State = inLobby ? ClientState.JoinedLobby : ClientState.ConnectedToMaster;
                Send("OnPhotonJoinRoomFailed");
                return;
            }
            inLobby = false;
            PhotonNetwork.player.ID = ++r.lastId;
            if (r.masterId == 0) r.masterId = PhotonNetwork.player.ID;
            r.players.Add(PhotonNetwork.player);
            PhotonNetwork.room = r;
            State = ClientState.Joined;
            Send("OnJoinedRoom");
        });
        return true;
    }

    internal static bool Leave()
    {
        var r = PhotonNetwork.room;
        if (r == null) return false;
        State = ClientState.Leaving;
        Later(() =>
        {
            Remove(r, PhotonNetwork.player);
            PhotonNetwork.room = null;
            PhotonNetwork.player.ID = -1;
            Send("OnLeftRoom");
            ToMaster();
        });
        return true;
    }

    // A player leaves a room: a leaving master first hands over to the lowest other ID, which every
    // client left in the room hears, then the player goes; an empty room goes too.
    static void Remove(Room r, PhotonPlayer p)
    {
        var next = r.players.Where(x => x != p).OrderBy(x => x.ID).FirstOrDefault();
        if (r.masterId == p.ID && next != null)
        {
            r.masterId = next.ID;
            if (!p.isLocal) Send("OnMasterClientSwitched", next);
        }
        r.players.Remove(p);
        if (next == null) rooms.Remove(r);
        RoomListChanged();
    }

    /// <summary>Host side: another player's room, with its host's userName and stage, appears in the lobby.</summary>
    public static void ListRoom(string name, string host, int stage, int count, int max)
    {
        var r = new Room { name = name, maxPlayers = (byte)max, lobbyKeys = new[] { "userName", "stage" } };
        r.customProperties["userName"] = host;
        r.customProperties["stage"] = stage;
        for (int i = 0; i < count; i++) r.players.Add(new PhotonPlayer(++r.lastId, false, i == 0 ? host : host + "'s friend " + i));
        r.masterId = 1;
        rooms.Add(r);
        RoomListChanged();
    }

    /// <summary>Host side: another player enters the local client's room; returns that player. A
    /// closed or full room turns the player away, as the server does.</summary>
    public static PhotonPlayer Enter(string name)
    {
        var r = PhotonNetwork.room ?? throw new InvalidOperationException("the local client is in no room");
        if (r.refusesJoin) throw new InvalidOperationException($"room {r.name} is {(r.open ? "full" : "closed")}: {name} is turned away");
        var p = new PhotonPlayer(++r.lastId, false, name);
        r.players.Add(p);
        Later(() => Send("OnPhotonPlayerConnected", p));
        return p;
    }

    /// <summary>Host side: another player leaves the local client's room; when the callback comes,
    /// the master client and the player list are already updated, as in PUN.</summary>
    public static void Leave(int playerId)
    {
        var r = PhotonNetwork.room ?? throw new InvalidOperationException("the local client is in no room");
        var p = r.players.First(x => x.ID == playerId && !x.isLocal);
        Later(() =>
        {
            Remove(r, p);
            Send("OnPhotonPlayerDisconnected", p);
        });
    }

    /// <summary>Host side: another client's RPC arrives at a PhotonView of this client and runs its [PunRPC] method.</summary>
    public static void Receive(PhotonView view, string method, params object[] args) => view.Execute(method, args);
}
