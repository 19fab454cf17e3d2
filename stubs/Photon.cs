// Stand-in for the Photon network service (PUN, ExitGames.Client.Photon), written from what the
// game's scripts call: an in-process service for one local player. Requests are answered on a
// later frame with the messages the game listens for; RPCs to All run here, to Others reach nobody.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
    // A missing key reads null.
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object v; return TryGetValue(key, out v) ? v : null; }
            set { base[key] = value; }
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

public enum PhotonTargets { All, Others }

public class PhotonPlayer
{
    /// <summary>
    /// Always 1 here, whereas PUN gives each player the actor number the server assigned in the
    /// room.
    /// </summary>
    public int ID { get { return 1; } }
    public readonly bool isLocal = true;
    public Hashtable customProperties = new Hashtable();

    // Merges into customProperties; a null value removes its key.
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        if (propertiesToSet == customProperties) return;
        // Changes stay local here, while PUN also sends them to the server for the room's other
        // players.
        foreach (var kv in new List<KeyValuePair<object, object>>(propertiesToSet))
            if (kv.Value == null) customProperties.Remove(kv.Key); else customProperties[kv.Key] = kv.Value;
    }
}

public class RoomInfo
{
    public string name;
    public Hashtable customProperties = new Hashtable();
    public int playerCount;
    public byte maxPlayers;
    public override string ToString() { return "Room: '" + name + "' " + playerCount + "/" + maxPlayers + " players."; }
}

public class RoomOptions
{
    public bool isVisible = true;
    public byte maxPlayers;
    public Hashtable customRoomProperties;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    public int ownerId; // 0: a scene object, held by the master client (the local player in a room)
    public bool isMine { get { return ownerId == 0 || ownerId == PhotonNetwork.player.ID; } }

    // All runs the method here at once; Others reach nobody, as no other player exists.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others) return;
        bool found = false;
        foreach (var b in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            var m = EngineHost.FindMethod(b.GetType(), methodName, parameters.Length, parameters.Length);
            if (m != null) { m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, parameters, null); found = true; }
        }
        if (!found) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" that takes " + parameters.Length + " argument(s)");
    }
}

public static class PhotonExtensions
{
    public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}

public static class PhotonNetwork
{
    public static PhotonPlayer player { get; private set; }
    public static RoomInfo room { get; private set; }
    public static bool connected { get; private set; }
    public static bool inRoom { get { return room != null; } }
    public static bool isMasterClient { get { return inRoom; } }
    public static PhotonPlayer[] playerList { get { return inRoom ? new[] { player } : new PhotonPlayer[0]; } }

    static bool connecting;
    static int lastViewID;
    static readonly List<GameObject> instantiated = new List<GameObject>();

    static PhotonNetwork()
    {
        Clear();
        EngineHost.OnReset += Clear;
    }

    static void Clear()
    {
        player = new PhotonPlayer();
        room = null;
        connected = connecting = false;
        lastViewID = 0;
        instantiated.Clear();
    }

    static void Send(string message)
    {
        var objects = new HashSet<GameObject>();
        foreach (var b in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
            if (b != null && objects.Add(b.gameObject)) b.gameObject.SendMessage(message);
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected || connecting) return false;
        connecting = true;
        // Only OnJoinedLobby is sent, a frame later, without the connection messages PUN sends
        // before it, and gameVersion is ignored.
        EngineHost.NextFrame(() =>
        {
            if (!connecting) return;
            connecting = false;
            connected = true;
            Send("OnJoinedLobby");
        });
        return true;
    }

    public static RoomInfo[] GetRoomList() { return inRoom ? new RoomInfo[] { room } : new RoomInfo[0]; }

    // No room of another player exists, so this always fails.
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (!connected || inRoom) return false;
        EngineHost.NextFrame(() => { if (connected && !inRoom) Send("OnPhotonRandomJoinFailed"); });
        return true;
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected || inRoom) return false;
        EngineHost.NextFrame(() =>
        {
            if (!connected || inRoom) return;
            var r = new RoomInfo { name = roomName, playerCount = 1, maxPlayers = roomOptions.maxPlayers };
            foreach (var kv in roomOptions.customRoomProperties) r.customProperties[kv.Key] = kv.Value;
            room = r;
            Send("OnCreateRoom");
            Send("OnJoinedRoom");
        });
        return true;
    }

    public static void LoadLevel(int level) { Application.LoadLevel(level); }

    /// <summary>
    /// Group and data are ignored here, whereas PUN hands data to the new object's PhotonView as
    /// its instantiation data.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
    {
        return Spawn(prefabName, position, rotation, player.ID);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        return Spawn(prefabName, position, rotation, 0);
    }

    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int owner)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName), position, rotation);
        foreach (var v in go.GetComponentsInChildren<PhotonView>(true))
        {
            // IDs count up from 1 across all owners here, whereas PUN draws each player's view IDs
            // from a range of its own.
            v.viewID = ++lastViewID;
            v.ownerId = owner;
        }
        instantiated.Add(go);
        return go;
    }

    public static void DestroyAll()
    {
        foreach (var go in instantiated) if (go != null) UnityEngine.Object.Destroy(go);
        instantiated.Clear();
    }

    /// <summary>
    /// Takes effect at once and sends no message, whereas PUN disconnects asynchronously and then
    /// calls OnDisconnectedFromPhoton.
    /// </summary>
    public static void Disconnect()
    {
        connected = connecting = false;
        room = null;
    }
}
