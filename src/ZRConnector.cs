/*
 * Keeps one persistent Photon connection for the match and spawns the local player's vehicle in
 * the chosen map. Start connects; on joining the lobby the player's properties are published and a
 * random room is tried, and if that fails a room carrying a "map" property is joined or created.
 * On joining a room a team is picked for the game mode and the map scene is loaded. Each non-zero
 * scene load groups respawn points by team, spawns the vehicle at one of them, then waits for a
 * stage controller and announces the player with a "Connected" RPC. Later game events go to other
 * clients as RPCs through that same stage controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public enum ZRGameMode
{
	DeathMatch,
	TeamDeathMatch,
	Race
}

public class ZRConnector : Photon.MonoBehaviour
{
	/// <summary>
	/// Set in Start and again after every level load; the static Connect and OnActionReaction
	/// dereference it, so Start must have run first.
	/// </summary>
	public static ZRConnector instance;
	
	public ZRGameMode mode;
	public ZRStageController stageController;
	
	public ZRNetRespawn[] resps;
	public ZRNetRespawn[] startResps;
	
	private JNVehicle vehicle;
	public JNGameModeUI gameMode = JNGameModeUI.None;

    public string login = "Player_1";
	
    /// <summary>
    /// Passed to ConnectUsingSettings; Photon keeps clients with different version strings apart.
    /// </summary>
    private string version = "0.04";
    private Hashtable hash = new Hashtable();
	/// <summary>
	/// Used both as the filter for JoinRandomRoom and as the new room's properties. It starts
	/// empty, so the first random join accepts any room; once a join fails it also carries "map".
	/// </summary>
	private Hashtable props = new Hashtable();
	
	/// <summary>
	/// Respawn points keyed by their team value, rebuilt on each level load; CreateVehicle picks
	/// from the list for the player's team.
	/// </summary>
	public Dictionary<int, List<ZRNetRespawn>> respsD = new Dictionary<int, List<ZRNetRespawn>>();
	
	void Start()
    {
		instance = this;
		// Keeps the connector alive through LoadLevel, so that OnLevelWasLoaded runs on it.
		DontDestroyOnLoad(this);
		ZRGameController.OnVehicleDestroyedEvent += OnVehicleDestroyedReaction;

		ConnectToPhoton();
    }
	
	public static void Connect()
	{
		instance.ConnectToPhoton();
	}

    private void ConnectToPhoton()
    {
        PhotonNetwork.ConnectUsingSettings(version);
    }

    void OnJoinedLobby()
    {
		Debug.Log("OnJoinedLobby()");
		
		// With no saved login a name such as "Player_37" is made; the integer Random.Range
		// excludes its upper bound, so the suffix is 0 to 254.
		login = PlayerPrefs.GetString("login", "Player_" + Random.Range(0, 255));
		
        hash["login"] = login; //login
        hash["rank"] = 0; //rank
        hash["frags"] = 0; //frags
        hash["deaths"] = 0; //deaths

        PhotonNetwork.player.SetCustomProperties(hash);
		
		RoomInfo[] rm = PhotonNetwork.GetRoomList();
		for(int i=0; i<rm.Length; i++)
		{
			Debug.Log(rm[i].ToString());
		}
		
		vehicle = (JNVehicle)PlayerPrefs.GetInt("Vehicle", 0);
		
		// Asks for a room matching props with 10 as the expected player limit; when no room fits,
		// Photon calls OnPhotonRandomJoinFailed.
		PhotonNetwork.JoinRandomRoom(props, 10);
    }

    void OnPhotonRandomJoinFailed()
    {
		Debug.Log("OnPhotonRandomJoinFailed(); LevelsCount: " + Application.levelCount);

		// A positive task map id wins; otherwise a scene index from 1 to levelCount-1 is drawn, so
		// scene 0 is never chosen. With 4 scenes the map is 1, 2 or 3.
		int map = ZRStaff.GetTask().mapId > 0 ? ZRStaff.GetTask().mapId : Random.Range(1, Application.levelCount);
		
		props["map"] = map;
		
		RoomOptions roomOptions = new RoomOptions() { isVisible = true, maxPlayers = 10, customRoomProperties = props };
		
        // The name gets a random 0 to 254 suffix; if a room with that name exists it is joined
        // instead of created.
        PhotonNetwork.JoinOrCreateRoom("SBattle" + Random.Range(0, 255), roomOptions, TypedLobby.Default);
    }

    void OnCreateRoom()
    {
        Debug.Log("OnCreateRoom()");
    }

    void OnJoinedRoom()
    {
        Debug.Log("OnJoinedRoom(), map: " + PhotonNetwork.room.customProperties["map"]);
		
        // Sets a default team of 0 locally before the mode code runs, so the reads below always
        // find the key.
        if(!PhotonNetwork.player.customProperties.ContainsKey("team")) PhotonNetwork.player.customProperties.Add("team", 0);
		
		// DeathMatch sets team -1, TeamDeathMatch sets 0 or 1, and Race keeps whatever value is
		// already there.
		switch(mode)
		{
		case ZRGameMode.TeamDeathMatch:
			TeamDeathMatch();
			break;
		case ZRGameMode.DeathMatch:
			DeathMatch();
			break;
		case ZRGameMode.Race:
			
			break;
		}
		
		// The edits above only touched the local table; this call sends it so other clients see
		// the team.
		PhotonNetwork.player.SetCustomProperties(PhotonNetwork.player.customProperties);
        PhotonNetwork.LoadLevel((int)PhotonNetwork.room.customProperties["map"]);
    }

    void OnLevelWasLoaded(int id)
    {
		// Scene 0 gets no respawn setup and no vehicle.
		if(id == 0) return;

		instance = this;
		
		stageController = FindObjectOfType<ZRStageController>();
		
		gameMode = JNGameModeUI.Battle;
		
		vehicle = (JNVehicle)PlayerPrefs.GetInt("Vehicle", 0);

		respsD.Clear();
		// Points assigned in the Inspector take priority over searching the scene.
		if(startResps.Length > 0) resps = startResps;
		else resps = FindObjectsOfType<ZRNetRespawn>();
		
		// Points with teams -1, 0, 0, 1 give keys -1 with one point, 0 with two and 1 with one.
		// CreateVehicle indexes respsD by the player's team, so the scene needs a point for that
		// team or the lookup throws.
		for(int i=0; i<resps.Length; i++)
		{
			if(!respsD.ContainsKey(resps[i].team)) respsD.Add(resps[i].team, new List<ZRNetRespawn>());
			
			respsD[resps[i].team].Add(resps[i]);
		}
			
		CreateVehicle(vehicle);
    }

	private void DeathMatch()
	{
		PhotonNetwork.player.customProperties["team"] = -1;
	}
	
	private void TeamDeathMatch()
	{
		// red counts other players on team 0, and blue counts every other value, -1 included.
		int red = 0, blue = 0;
		
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			if(player.customProperties == null || player.isLocal) continue;
			
			if(player.customProperties["team"] == null) continue;
			
			int team = (int)player.customProperties["team"];

			if(team == 0)
			{
				red ++;
			}
			else
			{
				blue ++;
			}
		}
		
		// Team 1 is taken only when more other players are on team 0: red 3 and blue 2 gives 1,
		// while a 2 to 2 tie gives 0.
		SetCustomProps("team", red > blue ? 1 : 0);
	}
	
	public static void SetCustomProps(string key, object value)
	{
		// Edits the local player's own property table in place, then sends the whole table.
		Hashtable hash = PhotonNetwork.player.customProperties;
		
		hash[key] = value;
		
		PhotonNetwork.player.SetCustomProperties(hash);
	}

	void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        UpdatePlayerList();
    }
	
	public static event OnUpdatePlayerListHandler OnUpdatePlayerListEvent;

    public static void UpdatePlayerList()
    {
        if (OnUpdatePlayerListEvent != null)
        {
            OnUpdatePlayerListEvent();
        }
    }

    void CreateVehicle(JNVehicle vehicle)
    {
		Debug.Log("Create Vehicle");
		
        if (PhotonNetwork.player.customProperties["team"] == null) PhotonNetwork.player.customProperties.Add("team", 0);

        int team = (int)PhotonNetwork.player.customProperties["team"];

        // The prefab path is "Vehicles/" plus the enum name, and the position is a random respawn
        // point of the player's team.
        GameObject go = PhotonNetwork.Instantiate("Vehicles/" + vehicle, respsD[team][Random.Range(0, respsD[team].Count)].transform.position, Quaternion.identity, 0);
		ZRVehicle zvehicle = go.GetComponent<ZRVehicle>();
		zvehicle.team = team;
		zvehicle.commonSettings.team = team;

        PhotonNetwork.player.SetCustomProperties(PhotonNetwork.player.customProperties);

        ZRCamera.SetTarget(go.transform);
        go.name = login + "(I)";

        resps = FindObjectsOfType<ZRNetRespawn>();

        // Only the copy this client owns becomes the controlled vehicle.
        if (go.GetPhotonView().isMine) ZRGameController.SetController(zvehicle);
		
        // Only the master client creates the shared stage controller; the other clients pick it up
        // in StageControllerWaiter once it arrives over the network.
        if (PhotonNetwork.isMasterClient) 
			stageController = PhotonNetwork.InstantiateSceneObject("System/StageController", Vector3.zero, Quaternion.identity, 0, null).GetComponent<ZRStageController>();
			
		StartCoroutine(StageControllerWaiter());
    }
	
	/// <summary>
	/// Checks once a second until a stage controller exists, then sends "Connected" to every
	/// client, this one included.
	/// </summary>
	IEnumerator StageControllerWaiter()
	{
		while(stageController == null)
		{
			stageController = FindObjectOfType<ZRStageController>();
			yield return new WaitForSeconds(1.0f);
		}
			
		stageController.photonView.RPC("Connected", PhotonTargets.All);
	}

	void OnDestroy()
	{
		ZRGameController.OnVehicleDestroyedEvent -= OnVehicleDestroyedReaction;
	}
	
	public static void OnActionReaction(int photonViewId, ZRAction action, ZRActionMode mode)
	{
		// Relays a local module action to the other clients; this needs stageController to be
		// assigned already.
		instance.stageController.photonView.RPC("Applied", PhotonTargets.Others, photonViewId, (int)action, (int)mode);
	}
	
	private void OnVehicleDestroyedReaction(ZRVehicle vehicle, ZRVehicle performer)
	{
		// Both vehicles are identified by their view IDs, so performer must be non-null here.
		stageController.photonView.RPC("Destroyed", PhotonTargets.Others, vehicle.sync.photonView.viewID, performer.sync.photonView.viewID);
	}

	public static void OnSpawnerGot()
	{
	}
	
	IEnumerator DestroyMaster(float t)
	{
		yield return new WaitForSeconds(t);
		PhotonNetwork.DestroyAll();
		PhotonNetwork.Disconnect();
	}
}
