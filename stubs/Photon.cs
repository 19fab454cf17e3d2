// Stand-in for the Photon network service (PUN, ExitGames.Client.Photon), written from what the
// game's scripts call: an in-process service for one local player. Requests are answered on a
// later frame with the messages the game listens for; RPCs to All run here, to Others reach nobody.
using System;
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

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer }

public class PhotonPlayer
{
    public string name { get; set; } = "";
    public int ID { get { return 1; } }
    public readonly bool isLocal = true;
    public Hashtable customProperties = new Hashtable();
    public bool isMasterClient { get { return PhotonNetwork.isMasterClient; } }

    // Merges into customProperties; a null value removes its key.
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        if (propertiesToSet == null || propertiesToSet == customProperties) return;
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

public class Room : RoomInfo { }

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
    [SerializeField] int m_ViewID;
    public int ownerId; // 0: a scene object, held by the master client (the local player in a room)
    public int viewID { get { return m_ViewID; } set { m_ViewID = value; } }
    public bool isMine { get { return ownerId == 0 || ownerId == PhotonNetwork.player.ID; } }

    static MethodInfo FindMethod(Type t, string name, int count)
    {
        for (; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == name && m.GetParameters().Length == count) return m;
        return null;
    }

    public static PhotonView Find(int viewID)
    {
        foreach (var v in FindObjectsOfType<PhotonView>())
            if (v.viewID == viewID) return v;
        return null;
    }

    // All and MasterClient targets run the method here at once (the local player is the master);
    // Others reach nobody, as no other player exists.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
        if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) return;
        parameters = parameters ?? new object[0];
        bool found = false;
        foreach (var b in GetComponents<UnityEngine.MonoBehaviour>())
        {
            var m = FindMethod(b.GetType(), methodName, parameters.Length);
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
    public static Room room { get; private set; }
    public static bool connected { get; private set; }
    public static bool insideLobby { get; private set; }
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
        connected = connecting = insideLobby = false;
        lastViewID = 0;
        instantiated.Clear();
    }

    // The message goes to every behaviour of the active objects.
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
        EngineHost.NextFrame(() =>
        {
            if (!connecting) return;
            connecting = false;
            connected = insideLobby = true;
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
            var r = new Room { name = roomName, playerCount = 1 };
            if (roomOptions != null)
            {
                r.maxPlayers = roomOptions.maxPlayers;
                if (roomOptions.customRoomProperties != null)
                    foreach (var kv in roomOptions.customRoomProperties) r.customProperties[kv.Key] = kv.Value;
            }
            room = r;
            insideLobby = false;
            Send("OnCreateRoom");
            Send("OnJoinedRoom");
        });
        return true;
    }

    public static void LoadLevel(int level) { Application.LoadLevel(level); }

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
        if (!inRoom) { Debug.LogError("PhotonNetwork: can't instantiate " + prefabName + " outside a room."); return null; }
        var prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null) { Debug.LogError("PhotonNetwork: no prefab in Resources at " + prefabName); return null; }
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        foreach (var v in go.GetComponentsInChildren<PhotonView>(true))
        {
            v.viewID = ++lastViewID;
            v.ownerId = owner;
        }
        instantiated.Add(go);
        return go;
    }

    public static void Destroy(GameObject go)
    {
        instantiated.Remove(go);
        if (go != null) UnityEngine.Object.Destroy(go);
    }

    public static void DestroyAll()
    {
        foreach (var go in instantiated) if (go != null) UnityEngine.Object.Destroy(go);
        instantiated.Clear();
    }

    public static void Disconnect()
    {
        connected = connecting = insideLobby = false;
        room = null;
    }
}
