/*
 * Sets up the battle UI and routes its buttons to game input. Awake seeds held states for four
 * actions, finds the canvas and subscribes to vehicle creation. It also adds the task visualizer,
 * the story screen and the HPBars container, then hands the respawn value to the respawn button.
 * Each newly created vehicle gets one HP bar under HPBars. Held buttons resend their action every
 * frame until released, while the respawn value counts down.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class ZRUIDispatcher : MonoBehaviour
{
    Canvas canvas;
    Transform hpBars;

    ZRAction[] actions = new ZRAction[4] { ZRAction.Shoot, ZRAction.Alternative, ZRAction.Ability, ZRAction.Respawn };
    /// <summary>
    /// Update reads only the four keys in actions, so other ids are stored but never repeated.
    /// </summary>
    Dictionary<ZRAction, bool> acts = new Dictionary<ZRAction, bool>();

    public List<ZRVehicle> already = new List<ZRVehicle>();

    /// <summary>
    /// Respawn is allowed once current reaches zero or below, and Refresh resets it after each
    /// respawn.
    /// </summary>
    public ZRValue respawnTimer = new ZRValue(30);

    void Awake()
    {
        for (int i = 0; i < actions.Length; i++)
            acts.Add(actions[i], false);

        if (canvas == null)
            canvas = FindObjectOfType<Canvas>();

        Subscribe();

        Debug.Log(name + " Awake".SetFormating("color:cyan"));

        GameObject go;

        if (FindObjectOfType<ZRTaskVisualizer>() == null)
        {
            go = (GameObject)Instantiate(Resources.Load("System/TaskVisualizer"));
            // Parents the visualizer under the InfoPlayer object, which must exist in the scene.
            go.transform.SetParent(GameObject.Find("InfoPlayer").transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }

        go = (GameObject)Instantiate(Resources.Load("UI/StoryScreen"));
        go.transform.SetParent(canvas.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        go = GameObject.Find("HPBars");

        if (go == null)
        {
            go = new GameObject("HPBars");
            go.transform.SetParent(canvas.transform);
        }

        hpBars = GameObject.Find("HPBars").transform;

        FindObjectOfType<ZRRespawnButton>().Init(respawnTimer);
    }

    void OnDestroy()
    {
        UnSubscribe();
    }

    void Subscribe()
    {
        ZRGameController.OnVehicleInstantiatedEvent += OnVehicleInstantiatedReaction;
    }

    void UnSubscribe()
    {
        ZRGameController.OnVehicleInstantiatedEvent -= OnVehicleInstantiatedReaction;
    }

    void OnVehicleInstantiatedReaction(ZRVehicle vehicle)
    {
        // Stops a second bar from being built when the same vehicle is announced twice.
        if (already.Contains(vehicle))
            return;

        already.Add(vehicle);

        GameObject go = (GameObject)Instantiate(ZRReferenceContainer.GetRef("hpBar"));
        ZRHPBar current = go.GetComponent<ZRHPBar>();
        current.transform.SetParent(hpBars);
        current.transform.localPosition = Vector3.zero;
        current.transform.localScale = Vector3.one;

        current.Init(vehicle);
    }

    void Update()
    {
        for (int i = 0; i < actions.Length; i++)
        {
            ZRAction action = actions[i];
            // Held buttons send a Down action every frame, not only on the first press.
            if (acts[action])
                Action(action);
        }

        if (Input.GetKeyUp(KeyCode.Escape))
            ShowStats();

        // Keeps falling below zero, which Respawn still treats as ready.
        respawnTimer.current -= Time.deltaTime;
    }

    public void OnButton(int id)
    {
        ZRAction action = (ZRAction)id;
        acts[action] = true;
    }

    public void OnButtonUp(int id)
    {
        ZRAction action = (ZRAction)id;
        acts[action] = false;

        // Release sends a single Up after the repeated Downs.
        Action(action, ZRActionMode.Up);
    }

    void Action(ZRAction action, ZRActionMode mode = ZRActionMode.Down)
    {
        ZRInput.Action(action, mode);
    }

    public void ToHangar()
    {
        // In multiplayer the battle is ended before disconnecting and loading scene 0.
        if (ZRGameController.instance.playerMode == ZRPlayerMode.Multiplayer)
            ZRGameController.EndBattle();
        PhotonNetwork.Disconnect();
        Application.LoadLevel(0);
    }

    public void Respawn()
    {
        if (respawnTimer.current > 0)
            return;

        ZRVehicle vehicle = ZRGameController.GetController();

        if (vehicle == null)
            return;

        respawnTimer.Refresh();
        vehicle.commonSettings.Respawn(true);
    }

    public void ShowStats()
    {
        ZRWindowNetStatistic.instance.Show(true);
    }
}
