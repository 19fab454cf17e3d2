/*
 * Central persistent game state: Awake indexes the inspector lists of vehicles, upgrades,
 * purchasable items and display settings into lookup dictionaries, restores the saved account from
 * PlayerPrefs with its countdown, and initializes ads. Other components reach everything through
 * the static instance, so it must have awoken before they call in. Choosing a vehicle stores its
 * id as the current act, regroups the quests for that act and raises OnVehicleChoosenEvent, which
 * ZRToggle uses to restore saved weapon slots. ToBattle starts the selected task and loads its
 * level. Purchases go through ZRPlayer.ChangeValue and act only when it returns true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public delegate void OnVehicleChoosenHandler(int id);
public delegate void OnNextActHandler();
public delegate void OnWindowOpenedHandler(ZRWindow window);

[System.Serializable]
public class ZRPurchasableItem
{
    public Sprite icon;
    public string uniId = "com.company.game.item";
    public ZRPurchaseType type;
    /// <summary>
    /// Buy reads this as an amount for Money and as an account index for Premium.
    /// </summary>
    [Header("Деньги - количество; премиум, тачка - id")]
    public int value = 10000;

    /// <summary>
    /// Money adds value to the player's money, Premium switches to the account at index value, and
    /// Vehicle does nothing.
    /// </summary>
    public void Buy()
    {
        switch (type)
        {
            case ZRPurchaseType.Money: ZRPlayer.ChangeValue(ZRUserParam.Money, value); break;
            case ZRPurchaseType.Premium: ZRStaff.BuyVIPAccount(value); break;
            case ZRPurchaseType.Vehicle: break;
        }
        
    }
}

[System.Serializable]
public class ZRAccount
{
    public ZRAccountType type;
    public string name = "account1";
    /// <summary>
    /// Duration in seconds, compared in AccountTimer with the seconds elapsed since the account was
    /// set.
    /// </summary>
    public int time = -1;
    public float expa = 1f;
    public float money = 1f;
}

[System.Serializable]
public class ZRRank
{
    public string name = "Newbee";
    public string description = "Rank 01";
    public Color color = Color.red;
    /// <summary>
    /// Upper bound of battles for this rank, as GetRank compares it.
    /// </summary>
    public int battles = 10;
}

public class ZRStaff : MonoBehaviour
{
    public static ZRStaff instance;
    public string version = "0.1";
    public Text accountInfo;
    /// <summary>
    /// Selected vehicle; Buy, SetWeapon, ExpaWeapon, LevelUpFaster and the ad reward all act on it,
    /// so it must be set before they run.
    /// </summary>
    [NonSerialized] public ZRVehicleStaff current;
    /// <summary>
    /// Set to the chosen vehicle id; TasksPrepare keeps only quests whose act is -1 or equal to it.
    /// </summary>
    public int act;
    public Transform dragTransform;
    public Image dragImage;
    /// <summary>
    /// Index into accounts; 0 is the base account and ends the VIP countdown loop.
    /// </summary>
    int account;
    /// <summary>
    /// Moment the current account was set, on the same seconds scale that AccountTimer computes.
    /// </summary>
    int accountDate;

    public List<ZRVehicleStaff> vehicles = new List<ZRVehicleStaff>();
    public List<ZRModuleStaff> modules = new List<ZRModuleStaff>();
    public List<ZRUpgradeStaff> upgrades = new List<ZRUpgradeStaff>();
    public List<ZRTask> quests = new List<ZRTask>();
    public List<ZRComplexityVisualSettings> complexityVisualSettings = new List<ZRComplexityVisualSettings>();
    public List<ZRPurchasableItem> purchasableItems = new List<ZRPurchasableItem>();
    public List<ZRAccount> accounts = new List<ZRAccount>();
    public List<ZRRank> ranks = new List<ZRRank>();

    /// <summary>
    /// Rebuilt by TasksPrepare with only the current act's quests, grouped by type and kept in list
    /// order.
    /// </summary>
    public Dictionary<ZRTaskType, List<ZRTask>> qsts = new Dictionary<ZRTaskType, List<ZRTask>>();
    public Dictionary<int, ZRVehicleStaff> vehs = new Dictionary<int, ZRVehicleStaff>();
    public Dictionary<string, ZRPurchasableItem> pItems = new Dictionary<string, ZRPurchasableItem>();
    public Dictionary<int, ZRUpgradeStaff> upgs = new Dictionary<int, ZRUpgradeStaff>();
    public Dictionary<ZRComplexity, ZRComplexityVisualSettings> compl = new Dictionary<ZRComplexity, ZRComplexityVisualSettings>();
    /// <summary>
    /// Gets every quest regardless of act and is never cleared, so ZRTaskMapPoint can look up saved
    /// ids from any act.
    /// </summary>
    public Dictionary<int, ZRTask> questsById = new Dictionary<int, ZRTask>();
    /// <summary>
    /// Upgrade being dragged, or -1; ZRUpgradesInfo.OnDrop reads it.
    /// </summary>
    public int dragUpgradeId = -1;

    private ZRTask task;
    private int time;
    private DateTime date;
    /// <summary>
    /// Position of current in vehicles; -1 until SetNextVehicleid or SetVehicleId computes it.
    /// </summary>
    int currentIndex = -1;

    /// <summary>
    /// The events start with empty handlers, so raising them needs no null check.
    /// </summary>
    public static event OnVehicleChoosenHandler OnVehicleChoosenEvent = (a) => { };
    public static event OnNextActHandler OnNextActEvent = () => { };
    public static event OnWindowOpenedHandler OnWindowOpenedEvent = (a) => { };

    /// <summary>
    /// -1 hides the drag image; any other id shows it with that upgrade's icon and records the id
    /// for the drop target.
    /// </summary>
    public static void SetDrag(int id)
    {
        instance.dragTransform.gameObject.SetActive(id != -1);

        if (id != -1)
        {
            instance.dragImage.sprite = GetUpgradeById(id).icon;
        }

        instance.dragUpgradeId = id;
    }

    /// <summary>
    /// Moves the drag image to the mouse only while it is shown; to track the cursor it has to be
    /// called every frame.
    /// </summary>
    public static void DragImageForCursor()
    {
        if (instance.dragImage == null) return;
        if (!instance.dragImage.gameObject.activeSelf) return;

        instance.dragTransform.position = Input.mousePosition;
    }



    void Awake()
    {
        
        instance = this;

        // Kept across scene loads, so the lookups built here survive level changes.
        DontDestroyOnLoad(this);
        CheckVersion();

        // Restores the saved account; because the id is unchanged, SetAccount keeps the saved
        // start time and only restarts the countdown for a VIP account.
        account = PlayerPrefs.GetInt("Account", 0);
        accountDate = PlayerPrefs.GetInt("AccountDate", 0);
        SetAccount(account);

        for (int i = 0; i < vehicles.Count; i++)
        {
            var v = vehicles[i];
            v.Init();
            // For duplicate ids the first vehicle stays in the lookup; later duplicates are still
            // initialized but cannot be reached by id.
            if (vehs.ContainsKey(v.id)) continue;
            vehs.Add(v.id, v);
        }

        for (int i = 0; i < modules.Count; i++)
        {
            modules[i].Init();
        }

        for (int i = 0; i < upgrades.Count; i++)
        {
            var u = upgrades[i];
            // For duplicate ids the first upgrade stays in the lookup.
            if (upgs.ContainsKey(u.id)) continue;
            upgs.Add(u.id, u);
        }

        for (int i = 0; i < complexityVisualSettings.Count; i++)
        {
            // Unlike the loops above, Add throws on a duplicate complexity.
            compl.Add(complexityVisualSettings[i].complexity, complexityVisualSettings[i]);
        }

        for (int i = 0; i < purchasableItems.Count; i++)
        {
            // Add throws on a duplicate uniId.
            pItems.Add(purchasableItems[i].uniId, purchasableItems[i]);
        }

        for (int i = 0; i < upgrades.Count; i++)
        {
            // Runs only after the whole upgrade index has been built.
            upgrades[i].Init();
        }


        // Starts with no drag in progress and the drag image hidden.
        SetDrag(-1);

        InitAds();
    }


    /// <summary>
    /// Walks ranks in order and stops at the first whose bound is at least the given count. Past
    /// the last bound it returns the last rank, and with no ranks it returns null. With bounds 10,
    /// 50 and 100, a count of 30 gives the second rank and 200 gives the third.
    /// </summary>
    public static ZRRank GetRank(int battles)
    {
        ZRRank current = null;
        for (int i = 0; i < instance.ranks.Count; i++)
        {
            current = instance.ranks[i];
            if (battles <= instance.ranks[i].battles) break;
        }
        return current;
    }

    /// <summary>
    /// Loops while a VIP account is active. Each pass updates the label, then sleeps for a day, an
    /// hour or a minute depending on the time left. Once nothing is left it falls back to the base
    /// account.
    /// </summary>
    IEnumerator AccountTimer()
    {
        while (account != 0)
        {
            date = DateTime.UtcNow;
            // Same scale as accountDate in SetAccount, so the difference is the elapsed time.
            time = date.Second + date.Minute * 60 + date.Hour * 3600 + date.Day * 3600 * 24;
            int to = accounts[account].time - (time - accountDate);
            if (to <= 0)
            {
                SetAccount(0);
                break;
            }

            // Splits the remaining seconds into hours and leftover minutes; for 3700 seconds this
            // gives minutes 61, hours 1 and days 0, leaving 1 minute after the hour is subtracted.
            int minutes = to / 60;
            int hours = to / 3600;
            int days = to / 86400;
            minutes -= days * 60 * 24;
            minutes -= hours * 60;

            if (accountInfo != null)
            {
                // With at least one day left, only the day count is shown.
                accountInfo.text = "VIP: " + (days > 0 ?
                    "" + days + ZRExtensions.Translate("lblDay") :
                    "" + hours + ZRExtensions.Translate("lblHour") + minutes + ZRExtensions.Translate("lblMinute"));
            }

            // A day when more than one day remains, an hour when any hour remains, otherwise a
            // minute.
            int step = days > 1 ? 86400 : hours > 0 ? 3600 : 60;
            yield return new WaitForSeconds(step);
        }
        yield break;
    }

    /// <summary>
    /// Saves the id and a fresh start time only when the id changes, so applying the same id again
    /// keeps the remaining time. A non-zero id starts the countdown; 0 shows the base account
    /// label.
    /// </summary>
    public void SetAccount(int id)
    {
        if (account != id)
        {
            account = id;
            PlayerPrefs.SetInt("Account", account);

            date = DateTime.UtcNow;
            accountDate = date.Second + date.Minute * 60 + date.Hour * 3600 + date.Day * 3600 * 24;
            PlayerPrefs.SetInt("AccountDate", accountDate);
        }

        if (account != 0)
        {
            StartCoroutine(AccountTimer());
        }
        else if (accountInfo != null)
        {
            accountInfo.text = ZRExtensions.Translate("lblBaseAccount");
        }
    }

    /// <summary>
    /// Last window passed to WindowOpened; Escape hides it.
    /// </summary>
    ZRWindow openedWindow;

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && openedWindow != null)
        {
            openedWindow.Show(false);
        }
    }

    /// <summary>
    /// ZRPurchasableItem.Buy calls this with the item value as the account index.
    /// </summary>
    public static void BuyVIPAccount(int id)
    {
        Debug.Log("BuyVIPAccount: " + id);
        instance.SetAccount(id);
    }

    public static ZRPurchasableItem GetPurchasableItem(string uniId)
    {
        if (!instance.pItems.ContainsKey(uniId)) return null;
        return instance.pItems[uniId];
    }

    /// <summary>
    /// Indexes accounts by the active account, so entry 0 must exist for the base account.
    /// </summary>
    public static ZRAccount GetAccount()
    {
        return instance.accounts[instance.account];
    }

    public static void WindowOpened(ZRWindow window)
    {
        instance.openedWindow = window;
        OnWindowOpenedEvent(window);
    }

    private void CheckVersion()
    {

    }


    public static ZRTask GetTask()
    {
        return instance.task;
    }


    public static void SetTask(ZRTask task)
    {
        instance.task = task;
    }

    public static void TasksPrepare()
    {
        TasksPrepare(instance.act);
    }

    /// <summary>
    /// Awards the selected task only once its status is Complete.
    /// </summary>
    public static void TaskAward()
    {
        if (GetTask() != null && GetTask().status == ZRTaskStatus.Complete)
        {
            GetTask().Award(1);
        }
    }

    /// <summary>
    /// Clears and regroups qsts, where act -1 means every act. With act 2, quests of acts -1 and 2
    /// are kept and act 3 is skipped.
    /// </summary>
    public static void TasksPrepare(int act)
    {
        instance.qsts.Clear();
        for (int i = 0; i < instance.quests.Count; i++)
        {
            var qst = instance.quests[i];

            if (!instance.questsById.ContainsKey(qst.id)) instance.questsById.Add(qst.id, qst);
            if (qst.act != -1 && qst.act != act) continue;           

            if (!instance.qsts.ContainsKey(qst.type)) instance.qsts.Add(qst.type, new List<ZRTask>());

            instance.qsts[qst.type].Add(qst);
        }
    }

    /// <summary>
    /// Returns null when the current act has no quests of this type; otherwise the next one is
    /// taken from that type's list.
    /// </summary>
    public static ZRTask GetNextTask(ZRTaskType type, ZRTask current)
    {
        if (!instance.qsts.ContainsKey(type)) return null;
        return instance.qsts[type].GetNext(current);
    }
 
    #region Engine & Starting methods
    /// <summary>
    /// Runs after Awake has built vehs, so the saved vehicle, or 1 by default, can be looked up.
    /// </summary>
    void Start()
    {
        Debug.Log(ZRExtensions.SetFormating(this.name + " Start", "color:cyan"));
        SetVehicleId(PlayerPrefs.GetInt("Vehicle", 1));
        act = PlayerPrefs.GetInt("Vehicle", 1);

        // With cheatBild set, an ad is shown when the game starts in scene 0; OnLevelWasLoaded
        // does the same on later loads of scene 0.
        if (cheatBild && Application.loadedLevel == 0)
        {
            ShowAds();
        }
    }

    /// <summary>
    /// 0 opens the game modes window and 1 opens the map window. Any other value starts the
    /// selected task, and with no task set nothing more happens.
    /// </summary>
    public void ToBattle(int mode)
    {
        switch (mode)
        {
            case 0:
                {
                    ZRWindowGameModes.instance.Show(true);
                    break;
                }
            case 1:
                {
                    ZRWindowMap.instance.Show(true);
                    break;
                }
            default:
                {
                    if (task != null)
                    {
                        task.Begin();                     
                    }



                    if (task == null) break;
                    if (task.type == ZRTaskType.Tournament)
                    {
                        // A Tournament is saved as Multiplayer, and that mode skips the level
                        // load because the connector handles it.
                        mode = (int)ZRPlayerMode.Multiplayer;
                        if (ZRConnector.instance == null)
                        {
                            Instantiate(Resources.Load("System/Connector"));
                        }
                        else
                        {
                            ZRConnector.Connect();
                        }
                    }
                    // SetMode only stores the mode in PlayerPrefs under Mode.
                    SetMode((ZRPlayerMode)mode);
                    ZRScreenStory.Show(task.screen, task.name, task.part, task.text);
                    if (task.type != ZRTaskType.Tournament)
                    {
                        // A mapId of 0 or less picks a random scene. Integer Random.Range excludes
                        // its upper bound, so with 5 scenes it picks 1 to 4 and never scene 0.
                        int levelIndex = task.mapId > 0 ? task.mapId : UnityEngine.Random.Range(1, Application.levelCount);
                        Application.LoadLevel(levelIndex);
                    }
                    if (task != null) ZRAnalytics.SendData(ZRAnalyticsEvent.QuestChoose, ZRAnalyticsParam.Id, task.type.ToString(), task.id);

                    break;
                }
        }

        
    }

    /// <summary>
    /// The main slot stores the weapon id and shows that weapon model. Any other slot stores the id
    /// as the installed ability and shows ability model 1 for a positive id, else 0, so weaponId 3
    /// shows model 1. The fields are written on the current vehicle, while the saved key, which
    /// ZRToggle reads back, is built from vehicleId.
    /// </summary>
    public static void SetWeapon(int vehicleId, ZRBattleSlot slot, int weaponId)
    {
        ZRModelType type = ZRModelType.Weapon;

        int modelId = weaponId;

        if (slot == ZRBattleSlot.Main)
        {
            instance.current.mainWeaponId = weaponId;
        }
        else
        {
            instance.current.abilityInstalled = weaponId;
            modelId = weaponId > 0 ? 1 : 0;
            type = ZRModelType.Ability;
        }

        ZRModelDispatcher.SetModel(modelId.ToString(), type);

        string tag = "Vehicle(" + vehicleId + ")_Module(" + slot.ToString() + ")";
        PlayerPrefs.SetInt(tag, weaponId);
    }


    /// <summary>
    /// Steps through vehicles by dir with wrap-around and skips disabled entries by recursing in
    /// the same direction. With 3 vehicles at index 2 and dir 1, the index goes to 3 and wraps to
    /// 0.
    /// </summary>
    public void SetNextVehicleid(int dir)
    {
        if (currentIndex == -1)
        {
            if (current == null)
            {
                currentIndex = 0;
            }
            else
            {
                currentIndex = vehicles.IndexOf(current);
            }
        }


        currentIndex += dir;
        if (currentIndex < 0) currentIndex = vehicles.Count - 1;
        if (currentIndex > vehicles.Count -1) currentIndex = 0;

        if(!vehicles[currentIndex].enabled)
        {
            SetNextVehicleid(dir);
            return;
        }

        int id = vehicles[currentIndex].id;
        SetVehicleId(id);
    }

    /// <summary>
    /// Quests are regrouped for the new act and current is switched before OnVehicleChoosenEvent
    /// fires, so listeners already see the new vehicle and its quests.
    /// </summary>
    public void SetVehicleId(int id)
    {
        PlayerPrefs.SetInt("Vehicle", id);
        act = id;

        TasksPrepare();
        SetCurrent(id);
        currentIndex = vehicles.IndexOf(current);

        ZRModelDispatcher.SetModel(id.ToString(), ZRModelType.Vehicle);
        OnVehicleChoosenEvent(id);
    }

    public static void SetWeapon(ZRBattleSlot slot, int weaponId)
    {
        int id = instance.current.id;
        SetWeapon(id, slot, weaponId);
    }
    #endregion


    /// <summary>
    /// An unknown id leaves current and the info panel unchanged.
    /// </summary>
    public static void SetCurrent(int id)
    {
        if (instance.vehs.ContainsKey(id))
        {
            instance.current = instance.vehs[id];
            ZRVehicleInfo.Refresh(instance.current);
        }
    }

    public static ZRUpgradeStaff GetUpgradeById(int id)
    {
        // Returns null for an unknown id.
        if (!instance.upgs.ContainsKey(id)) return null;
        return instance.upgs[id];
    }



    public static ZRVehicleStaff GetCurrentVehicle()
    {
        return instance.current;
    }

    public static List<ZRModuleStaff> GetModules()
    {
        return instance.modules;
    }

    
    #region UI methods
    // ui methods

    public void Buy()
    {
        // Spends the resource that matches the vehicle state and advances it: experience to
        // unlock, money to buy, then the costTable entry for the current level to upgrade. Each
        // step happens only when ChangeValue succeeds. The panel is refreshed afterwards unless
        // the cost table is exhausted.
        switch (current.state)
        {
            case ZRItemState.Locked: //unlock
                if (ZRPlayer.ChangeValue(ZRUserParam.Expa, -current.expaCost))
                    current.Unlock();
                break;

            case ZRItemState.Unlocked: //buy
                if (ZRPlayer.ChangeValue(ZRUserParam.Money, -current.cost))
                    current.Buy();
                break;

            case ZRItemState.Bought:
                // Guards the cost table index.
                if(current.expa.costTable.Count <= current.expa.level)
                {
                    return;
                }

                if (ZRPlayer.ChangeValue(ZRUserParam.Expa, -current.expa.costTable[current.expa.level]))
                    current.Upgrade(false);
                break;

            default: break;
        }
        ZRVehicleInfo.Refresh();
    }


    public void ShowLevelUp()
    {
        current.ShowLevelUp();
    }


    public void SetMode(ZRPlayerMode mode)
    {
        PlayerPrefs.SetInt("Mode", (int)mode);
    }

    /// <summary>
    /// Passes a tenth of delta, truncated, to the module at the main weapon id, so that id also
    /// serves as an index into modules; a delta of 25 gives 2.
    /// </summary>
    public static void ExpaWeapon(int delta)
    {
        int weaponID = instance.current.mainWeaponId;

        instance.modules[weaponID].ChangeExpa((int)(delta * 0.1f));

        ZRMainWeapons.Refresh();
    }
    #endregion

    #region Ads
    private void InitAds()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            Advertisement.Initialize(adsId, false);

        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }

    void OnLevelWasLoaded(int id)
    {
        if (cheatBild && id == 0)
        {
            ShowAds();
        }
    }

    public string adsId = "YOUR_ADS_GAME_ID";
    public bool cheatBild;
    /// <summary>
    /// Shows an ad only when one is ready, pausing the game, and routes the result to
    /// OnAdsComplete.
    /// </summary>
    public static void ShowAds()
    {
        if (Advertisement.isReady())
        {
            ShowOptions options = new ShowOptions();
            options.pause = true;
            options.resultCallback = instance.OnAdsComplete;


            Advertisement.Show(null, options);
        }
    }
    #endregion


    /// <summary>
    /// Completes the current vehicle's level-up at once, but only if the money payment succeeds.
    /// </summary>
    public static void LevelUpFaster(int cost)
    {
        if (ZRPlayer.ChangeValue(ZRUserParam.Money, -cost))
        {
            instance.current.LevelUp();
        }
    }


    #region Ads callbacks



    /// <summary>
    /// Only a fully watched ad grants the level-up; every other result does nothing.
    /// </summary>
    void OnAdsComplete(ShowResult result)
    {
        Debug.Log("OnAdsComplete:" + result.ToString());
        switch (result)
        {
            case ShowResult.Finished:
                current.LevelUp();
                break;
        }
    }
    #endregion
}
