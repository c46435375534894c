// Stand-in for Photon PUN (classic): one client in this process. Offline rooms; online, a lobby in
// this process where this client is alone; network objects with views, RPC to this client, players
// with scores, and JoinRemotePlayer (for the host and tests) by which a remote player joins the room.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

namespace ExitGames.Client.Photon
{
    public enum DisconnectCause { DisconnectByServerLogic, ExceptionOnConnect }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonMessageInfo { }

public enum CloudRegionCode { eu, us, asia, jp, ru, cae }
public enum ClientState { Disconnected, ConnectedToMaster, JoinedLobby, Joined }

public class RoomOptions { public int MaxPlayers; }
public class Room { public string name; public int MaxPlayers; }

public class PhotonPlayer
{
    public string NickName = string.Empty;
    int score;

    public bool IsLocal => this == PhotonNetwork.player;
    public bool IsMasterClient => this == PhotonNetwork.masterClient;
    public int GetScore() => score;
    public void SetScore(int newScore) => score = newScore;

    public PhotonPlayer GetNext()
    {
        PhotonPlayer[] players = PhotonNetwork.playerList;
        return players[(Array.IndexOf(players, this) + 1) % players.Length];
    }
}

public class PhotonStream
{
    readonly List<object> data;
    int read;
    public readonly bool isWriting;

    public PhotonStream(bool write, object[] incoming)
    {
        isWriting = write;
        data = new List<object>(incoming ?? new object[0]);
    }

    public void SendNext(object obj) => data.Add(obj);
    public object ReceiveNext() => data[read++];
    public object[] ToArray() => data.ToArray();
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    public object[] instantiationData;
    internal PhotonPlayer ownerPlayer;

    /// <summary>Scene objects belong to the master client.</summary>
    public PhotonPlayer owner => ownerPlayer ?? PhotonNetwork.masterClient;
    public bool isMine => owner == PhotonNetwork.player;

    public static PhotonView Find(int viewID) => PhotonNetwork.views.FirstOrDefault(v => v != null && v.viewID == viewID);

    /// <summary>Runs the method now when the target is this client; nobody else is here.</summary>
    public void RPC(string methodName, PhotonPlayer target, params object[] parameters)
    {
        // Only the first parameter reaches the method, through SendMessage, and a target other
        // than this client gets nothing; PUN runs the PunRPC method across the network with all
        // its parameters.
        if (target == PhotonNetwork.player) gameObject.SendMessage(methodName, parameters.FirstOrDefault());
    }

    public void TransferOwnership(PhotonPlayer newOwner) => ownerPlayer = newOwner;
}

public static class PhotonNetwork
{
    static bool inLobbyServer;
    static int lastViewID;
    static readonly List<PhotonPlayer> remotes = new List<PhotonPlayer>();
    internal static readonly List<PhotonView> views = new List<PhotonView>();

    public static bool offlineMode;
    public static bool isMessageQueueRunning = true;
    public static bool automaticallySyncScene;
    public static float BackgroundTimeout;
    public static PhotonPlayer player = new PhotonPlayer();
    public static PhotonPlayer masterClient = player;
    public static Room room { get; private set; }

    public static bool connected => offlineMode || inLobbyServer;
    public static bool inRoom => room != null;
    public static bool insideLobby => inLobbyServer && room == null;
    public static bool isMasterClient => masterClient == player;
    public static PhotonPlayer[] playerList => new[] { player }.Concat(remotes).ToArray();
    public static PhotonPlayer[] otherPlayers => remotes.ToArray();

    public static ClientState connectionStateDetailed =>
        inRoom ? ClientState.Joined : insideLobby ? ClientState.JoinedLobby : connected ? ClientState.ConnectedToMaster : ClientState.Disconnected;

    /// <summary>
    /// Here the lobby is joined at once and OnJoinedLobby is broadcast before the call returns; in
    /// PUN connecting is asynchronous and the callbacks come later.
    /// </summary>
    public static void ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        inLobbyServer = true;
        Debug.Log("Connected to region " + region + ", version " + gameVersion);
        Runtime.Broadcast("OnJoinedLobby");
    }

    public static void Disconnect()
    {
        offlineMode = inLobbyServer = false;
        LeaveQuietly();
        Runtime.Broadcast("OnDisconnectedFromPhoton");
    }

    /// <summary>Offline a room is joined at once; online this client is alone, so there is none.</summary>
    public static void JoinRandomRoom()
    {
        if (offlineMode) CreateRoom(null);
        else Runtime.Broadcast("OnPhotonRandomJoinFailed");
    }

    /// <summary>A null name lets the server name the room.</summary>
    public static void CreateRoom(string roomName, RoomOptions roomOptions = null, object typedLobby = null)
    {
        // Here creating always succeeds at once and only OnJoinedRoom is broadcast; PUN creates
        // the room on the server asynchronously and calls OnCreatedRoom before OnJoinedRoom.
        room = new Room { name = roomName ?? Guid.NewGuid().ToString("N"), MaxPlayers = roomOptions?.MaxPlayers ?? 0 };
        masterClient = player;
        Runtime.Broadcast("OnJoinedRoom");
    }

    public static void LeaveRoom(bool becomeInactive = true)
    {
        DestroyAll();
        LeaveQuietly();
        Runtime.Broadcast("OnLeftRoom");
    }

    static void LeaveQuietly()
    {
        room = null;
        remotes.Clear();
        masterClient = player;
    }

    public static void LoadLevel(string levelName) => SceneManager.LoadScene(levelName);

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null) =>
        Spawn(prefabName, position, rotation, data, player);

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data) =>
        Spawn(prefabName, position, rotation, data, null);

    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, object[] data, PhotonPlayer owner)
    {
        GameObject obj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName), position, rotation);
        PhotonView view = obj.GetComponent<PhotonView>();
        view.viewID = ++lastViewID;
        view.ownerPlayer = owner;
        view.instantiationData = data;
        views.RemoveAll(v => v == null);
        views.Add(view);
        obj.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo());
        return obj;
    }

    /// <summary>
    /// A plain local destroy with no ownership check; PUN's Destroy also removes the object for the
    /// other clients in the room.
    /// </summary>
    public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);

    public static void DestroyAll() => DestroyWhere(v => true);

    public static void DestroyPlayerObjects(PhotonPlayer targetPlayer) => DestroyWhere(v => v.ownerPlayer == targetPlayer);

    static void DestroyWhere(Func<PhotonView, bool> match)
    {
        foreach (PhotonView view in views.Where(v => v != null && match(v))) UnityEngine.Object.Destroy(view.gameObject);
    }

    public static void SetMasterClient(PhotonPlayer masterClientPlayer) => masterClient = masterClientPlayer;

    /// <summary>The master sends a player away: gone from the room with its objects.</summary>
    public static void CloseConnection(PhotonPlayer kickPlayer)
    {
        Debug.Log("Closed the connection of " + kickPlayer.NickName);
        DestroyPlayerObjects(kickPlayer);
        remotes.Remove(kickPlayer);
        if (masterClient == kickPlayer) masterClient = player;
    }

    public static PhotonPlayer JoinRemotePlayer(string nickName)
    {
        PhotonPlayer joined = new PhotonPlayer { NickName = nickName };
        remotes.Add(joined);
        return joined;
    }

    internal static void Clear()
    {
        offlineMode = inLobbyServer = false;
        isMessageQueueRunning = true;
        player.NickName = string.Empty;
        player.SetScore(0);
        LeaveQuietly();
        views.Clear();
    }
}
