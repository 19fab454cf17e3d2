/*
 * Base class for vehicles. Awake gathers mount points and modules, restores the saved Main and
 * Unique modules for human vehicles, calls the subclass Init, registers with the game controller
 * and scales settings from staff or task data. InstallModule puts one copy of a module on each
 * mount of its slot, and slotModules keeps only the last copy, so per-slot work goes through
 * SlotCopies. Death unsubscribes the Main and Unique copies and clears Additional, and Respawn
 * resubscribes the kept copies and moves the vehicle. Steering reaches axis from the sync, the
 * global input or the AI mover.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ZRControlMode
{
    Arcade,
    Rough,
}

/// <summary>
/// Base vehicle script. Needs ZRNetworkSync(Online mode) or ZRAIMover(AI) or ZRInput(Online, Offline) be attached above
/// </summary>
public abstract class ZRVehicle : MonoBehaviour
{
    #region NET
    public int id;
    #endregion

    #region COMMON
    public ZRCommonSettings commonSettings;
    public ZRModule[] modules;
    #endregion

    #region CONTROLLING
    public Vector2 axis;
    public ZRControlMode controlMode = ZRControlMode.Arcade;
    #endregion

    #region WEAPON
    /// <summary>
    /// Mount transforms for each slot, taken from ZRSlot children; a slot can have several.
    /// </summary>
    public Dictionary<ZRBattleSlot, List<Transform>> slots = new Dictionary<ZRBattleSlot, List<Transform>>();
    /// <summary>
    /// One module per slot: the last installed copy, a null after ClearSlot, or a child module
    /// added by MapModules.
    /// </summary>
    public Dictionary<ZRBattleSlot, ZRModule> slotModules = new Dictionary<ZRBattleSlot, ZRModule>();
    #endregion

    #region COMMON LINKS
    public ZRSettings settings
    {
        get { return commonSettings.currentSettings; }
    }
    public int team;
    public ZRNetworkSync sync;

    public bool ai;
    public ZRAIMover aiMover;

    public bool destroyed;
    public bool playerControlled;

    /// <summary>
    /// Hides the inherited property and holds the base transform cached first in Awake.
    /// </summary>
    public new Transform transform;
    public GameObject arrow;
    public ZRHPBar hpBar;
    ZRBuffPoint buffPoint;

    public event OnInstalledModule OnInstalledModuleEvent = delegate { };
    public event OnVehicleState OnVehicleStateEvent = delegate {};
    #endregion

    private void Awake()
    {
        #region Init COMMON
        transform = base.transform;
        // Slots are gathered before anything can install a module into them.
        InitSlots();
        modules = GetComponentsInChildren<ZRModule>();
        commonSettings = GetComponent<ZRCommonSettings>();

        // Buff id 1 puts this anchor two units above the vehicle.
        buffPoint = gameObject.AddComponent<ZRBuffPoint>();
        buffPoint.buffIds.Add(1);
        buffPoint.Init();

        arrow = (GameObject)Instantiate(Resources.Load("UI/UIArrowMap"));
        arrow.transform.parent = transform;
        arrow.transform.localPosition = Vector3.zero;

        if (sync == null)
        {
            sync = GetComponent<ZRNetworkSync>();
        }
        // A vehicle owned by another client is made kinematic, so local physics does not move it.
        if (sync != null && !sync.photonView.isMine)
        {
            rigidbody.isKinematic = true;
        }

        for (int i = 0; i < modules.Length; i++)
        {
            modules[i].Subscribe(this, sync);
        }
        // ai must already be set when Awake runs. Human vehicles restore their saved modules from
        // keys such as Vehicle(3)_Module(Main) for id 3; Main defaults to 0 and Unique to -1,
        // which clears that slot.
        if (!ai)
        {
            string name = "Vehicle(" + id + ")_Module(Main)";
            int modId = PlayerPrefs.GetInt(name, 0);
            Debug.Log(name.SetFormating("color:yellow") + ": " + modId);
            SetSlot(ZRBattleSlot.Main, modId);

            name = "Vehicle(" + id + ")_Module(Unique)";
            modId = PlayerPrefs.GetInt(name, -1);
            Debug.Log(name.SetFormating("color:green") + ": " + modId);
            SetSlot(ZRBattleSlot.Unique, modId);
        }
        // Init runs after the modules are restored and before registration with the game
        // controller.
        Init();

        ZRGameController.VehicleInstantiated(this);

        if (ZRStaff.instance != null)
        {
            if (ai == false)
            {
                commonSettings.settings.Multyply(ZRStaff.instance.vehs[id].GetSettings());
                // A start rebuild lets HP take the scaled base values instead of keeping the old
                // HP.
                commonSettings.UpdateCurrentSettings(true);
            }
            else
            {
                // Bots are scaled only when a task with a complexity exists.
                if (ZRStaff.GetTask() != null && ZRStaff.GetTask().complexity != null)
                {
                    commonSettings.settings.Multyply(ZRStaff.GetTask().complexity.settingsBotsKoef);
                    commonSettings.UpdateCurrentSettings(true);
                }
            }
        }
        #endregion
    }

    public void ShowHP(bool show)
    {
        if (hpBar == null) return;
        if (hpBar.gameObject.activeSelf != show)
        {
            hpBar.gameObject.SetActive(show);
        }
    }

    bool CheckModule(ZRBattleSlot slot)
    {
        if (slotModules.ContainsKey(slot) && slotModules[slot] != null)
        {
            return true;
        }
        return false;
    }

    public void SetTeam(int team)
    {
        this.team = team;
        // Both team fields are kept equal, because HPChange compares the performer's vehicle team
        // with the settings team.
        commonSettings.team = team;
    }

    public void SetMainSlot(int id)
    {
        var module = ZRModulesContainer.GetModule(id);
        module.gotten = true;
        module.GetIt(this);
    }

    public abstract void Init();

    public virtual void Death()
    {
        destroyed = true;
        OnVehicleStateEvent(ZRVehicleState.Death);
        gameObject.layer = LayerMask.NameToLayer("Destroyed");

        // The Main and Unique copies are only unsubscribed, so Respawn can resubscribe them; the
        // Additional slot is cleared and hidden, so it is gone after respawn.
        if (CheckModule(ZRBattleSlot.Main))
        {
            foreach (var m in SlotCopies(ZRBattleSlot.Main)) m.UnSubscribe();
        }

        if (CheckModule(ZRBattleSlot.Additional))
        {
            SetSlot(ZRBattleSlot.Additional, -1);
        }

        if (CheckModule(ZRBattleSlot.Unique))
        {
            foreach (var m in SlotCopies(ZRBattleSlot.Unique)) m.UnSubscribe();
        }
    }

    public virtual void Respawn()
    {
        destroyed = false;
        gameObject.layer = LayerMask.NameToLayer("Vehicle");

        ZRGameController.VehicleInstantiated(this);

        if (CheckModule(ZRBattleSlot.Main))
        {
            foreach (var m in SlotCopies(ZRBattleSlot.Main)) m.Subscribe(this, sync);
        }

        if (CheckModule(ZRBattleSlot.Unique))
        {
            foreach (var m in SlotCopies(ZRBattleSlot.Unique)) m.Subscribe(this, sync);
        }

        // Position and rotation are copied from the team's respawn point after the modules are
        // back.
        var resp = ZRGameController.GetRespawn(team);
        transform.position = resp.transform.position;
        transform.rotation = resp.transform.rotation;
    }

    public void SetSlot(ZRBattleSlot slot, int id)
    {
        // An id of -1 clears the slot; this is how a saved Unique of -1 empties it.
        if (id == -1)
        {
            ClearSlot(slot);
            return;
        }

        // A null entry is added so that the indexer below does not throw on a new slot.
        if (!slotModules.ContainsKey(slot))
        {
            slotModules.Add(slot, null);
        }

        if (slotModules[slot] != null)
        {
            // Asking for the module already in the slot does nothing; the Debug lines only log.
            if (slotModules[slot].id == id)
            {
                return;
            }
            else
            {
                Debug.Log("Gun: " + slot + "_" + id + " != " + slotModules[slot].id);
            }
        }
        else
        {
            Debug.Log("slotModules[slot] == null");
        }

        // Otherwise the container's module for the id is handed to GetIt.
        var module = ZRModulesContainer.GetModule(id);
        module.GetIt(this);
    }

    void InitSlots()
    {
        var conts = GetComponentsInChildren<ZRSlot>();
        for (int i = 0; i < conts.Length; i++)
        {
            // For example, two ZRSlot children for Main give slots[Main] two transforms.
            if (!slots.ContainsKey(conts[i].slot))
                slots.Add(conts[i].slot, new List<Transform>());
            slots[conts[i].slot].Add(conts[i].transform);
        }
    }

    public void InstallModule(ZRModule module)
    {
        // A module for a slot that has no mounts on this vehicle is ignored.
        if (!slots.ContainsKey(module.slot))
        {
            Debug.Log("!slots.ContainsKey(module.slot)");
            return;
        }

        if (slotModules.ContainsKey(module.slot))
        {
            Debug.Log("slotModules.ContainsKey: " + module.slot);
            ClearSlot(module.slot);
        }

        // One copy is made per mount: with two Main mounts, two copies are made, the event fires
        // twice and slotModules keeps the second copy.
        for (int i = 0; i < slots[module.slot].Count; i++)
        {
            ZRModule copy = (ZRModule)Instantiate(module);
            copy.gotten = true;
            copy.name = module.name;
            copy.transform.parent = slots[module.slot][i];
            copy.transform.localPosition = Vector3.zero;
            copy.transform.localRotation = Quaternion.identity;
            copy.transform.localScale = Vector3.one;
            if (copy.collider != null)
            {
                copy.collider.enabled = false;
            }

            copy.Subscribe(this, sync);

            // Human vehicles add their staff settings to each copy's settings.
            if (ZRStaff.instance != null && ai == false)
            {
                var sett = ZRStaff.instance.vehs[id].GetSettings();
                copy.settings.Addition(sett);
            }

            if (slotModules.ContainsKey(module.slot))
            {
                slotModules[module.slot] = copy;
            }
            else
            {
                slotModules.Add(module.slot, copy);
            }
            OnInstalledModuleEvent(module.slot, module.id);
        }
        module.gameObject.SetActive(false);
    }

    public void ChangeWeaponSettings(ZRSettings setts, ZRSetMode mode)
    {
        // The change reaches every active copy in all three slots.
        if (CheckModule(ZRBattleSlot.Main))
        {
            foreach (var m in SlotCopies(ZRBattleSlot.Main)) m.ChangeSettings(setts, mode);
        }

        if (CheckModule(ZRBattleSlot.Additional))
        {
            foreach (var m in SlotCopies(ZRBattleSlot.Additional)) m.ChangeSettings(setts, mode);
        }

        if (CheckModule(ZRBattleSlot.Unique))
        {
            foreach (var m in SlotCopies(ZRBattleSlot.Unique)) m.ChangeSettings(setts, mode);
        }
    }

    /// <summary>
    /// Returns early when the slot is empty. Otherwise each copy of the module is unsubscribed and
    /// hidden but not destroyed, and listeners get -1 for the slot.
    /// </summary>
    void ClearSlot(ZRBattleSlot slot)
    {
        if (!CheckModule(slot))
        {
            return;
        }

        foreach (var m in SlotCopies(slot))
        {
            m.UnSubscribe();
            m.gameObject.SetActive(false);
        }
        slotModules[slot] = null;
        OnInstalledModuleEvent(slot, -1);
    }

    /// <summary>
    /// The active modules of a slot: the copies on its mount points, as slotModules keeps only the
    /// last one.
    /// </summary>
    List<ZRModule> SlotCopies(ZRBattleSlot slot)
    {
        var copies = new List<ZRModule>();
        // GetComponentsInChildren skips inactive objects by default, so copies hidden by ClearSlot
        // are not returned.
        var all = GetComponentsInChildren<ZRModule>();
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].slot == slot)
                copies.Add(all[i]);
        }
        return copies;
    }

    private void OnDestroy()
    {
        UnSubscribe();
    }

    public void OnAxisReaction(Vector2 axis)
    {
        this.axis = axis;
    }

    public void SetPosAndRot(Vector3 pos, Quaternion rot)
    {
        rigidbody.MovePosition(pos);
        rigidbody.MoveRotation(rot);
    }

    public void Subscribe(bool net = false)
    {
        // Only one source is hooked: the network sync when net is true, otherwise the global input
        // for humans or the AI mover for bots.
        if (net)
        {
            sync.OnAxisEvent += OnAxisReaction;
        }
        else if(!ai)
        {
            ZRInput.OnAxisEvent += OnAxisReaction;
        }
        else
        {
            aiMover = GetComponent<ZRAIMover>();
            if (aiMover != null)
            {
                aiMover.OnAxisEvent += OnAxisReaction;
            }
        }
    }

    public void MapModules()
    {
        for (int i = 0; i < modules.Length; i++)
        {
            // The first module found for each slot is kept, and slots that are already filled are
            // left alone.
            if(!slotModules.ContainsKey(modules[i].slot))
                slotModules.Add(modules[i].slot, modules[i]);
        }
    }

    void UnSubscribe()
    {
        // Every source is unhooked; removing a handler that was never added does nothing.
        ZRInput.OnAxisEvent -= OnAxisReaction;
        if (sync != null)
        {
            sync.OnAxisEvent -= OnAxisReaction;
        }
        if (aiMover != null)
        {
            aiMover.OnAxisEvent -= OnAxisReaction;
        }
    }
}
