/*
 * Fills the vehicle panel for the vehicle passed to Refresh: name, a random description, the cost
 * for its state, which buy and battle buttons show, level toggles, settings, upgrade slots and
 * ability. A coroutine started in Awake ticks once a second while the upgrade duration label is
 * visible. Each tick it completes the level-up once the timer has run out and chooses between the
 * video and money offers to speed it up. Refresh without an argument redraws the last vehicle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ZRVehicleInfo : MonoBehaviour
{
    public static ZRVehicleInfo instance;
    ZRVehicleStaff vehicle;

    public Text title;
    public GameObject descriptionAnimation;
    public Text description;

    public GameObject locker;
    public GameObject buy;
    public Image money;
    public Image expa;
    public Text cost;
    public GameObject plus;

    public ZRLockerUpgrade lockerUpgrade;
    public Text durationUpgrade;
    public Text upgradeCost;

    public Toggle[] levels;
    public Text level;

    public ZRSettingsInfo settingsInfo;
    public Toggle uniqWeapon;
    public ZRUpgradesInfo upgradesInfo;
    public ZRMainWeapons mainWeapons;

    public GameObject toBattle;
    public GameObject toBattleRent;
    public GameObject toBattleFree;

    public Text rent;
    public Text transportCost;
    public ZRAbilityButton ability;


    void Awake()
    {
        instance = this;

        StartCoroutine(TimerRoutine());
    }


    
    public static void Refresh(ZRVehicleStaff vehicle)
    {
        instance.vehicle = vehicle;
        instance.UpdateData();
       
    }

    public static void Refresh()
    {
        instance.UpdateData();
        
    }

    public void UpdateData()
    {
        if (vehicle == null) return;

        title.text = vehicle.name.Translate();

        // The animation object is disabled and enabled again around the text change, so it is
        // activated anew on each refresh.
        descriptionAnimation.SetActive(false);
        description.text = ZRExtensions.RandomIndex(vehicle.descriptions).Translate();
        descriptionAnimation.SetActive(true);


        var str = string.Empty;
        // The cost mirrors what ZRStaff.Buy charges in each state: experience to unlock, money to
        // buy, and the costTable entry at the current level to upgrade.
        switch (vehicle.state)
        {
            case ZRItemState.Locked: str = vehicle.expaCost.ToString(); break;

            case ZRItemState.Unlocked: str = vehicle.cost.ToString(); break;

            case ZRItemState.Bought: str = vehicle.expa.costTable[vehicle.expa.level].ToString();
                break;

            default: break;
        }
        cost.text = str;
        upgradeCost.text = str;

        // These checks compare ZRItemState values by their numeric order.
        locker.gameObject.SetActive(vehicle.state == ZRItemState.Locked);
        mainWeapons.gameObject.SetActive(vehicle.state != ZRItemState.Locked);
        expa.gameObject.SetActive(vehicle.state != ZRItemState.Unlocked);
        money.gameObject.SetActive(vehicle.state == ZRItemState.Unlocked);

        buy.SetActive(vehicle.state < ZRItemState.Bought);

        ZRLevelUp cLevel = vehicle.GetCurrentLevel();
        cLevel.timer.Init();
        
        // A level-up counts as in progress when its timer is started and Update returns true; the
        // plus button is hidden then.
        bool inProgress = cLevel.timer.Update() && cLevel.timer.started;
        plus.SetActive(vehicle.state >= ZRItemState.Bought && vehicle.state != ZRItemState.Upgraded && !inProgress);
        lockerUpgrade.gameObject.SetActive(inProgress);

        toBattle.SetActive(vehicle.state > ZRItemState.Locked);
        toBattleRent.SetActive(vehicle.state < ZRItemState.Bought);
        toBattleFree.SetActive(vehicle.state >= ZRItemState.Bought);
        rent.text = vehicle.rent.ToString();

        // Toggles are 1-based against the level, so with level 2 the first two are on; levels
        // beyond levels.Length are skipped.
        for (int i = 1; i < vehicle.expa.maxLevel + 1; i++)
        {
            if (i - 1 >= levels.Length) break;
            levels[i - 1].isOn = vehicle.expa.level >= i;
        }
        settingsInfo.UpdateValues(vehicle.GetSettings(), vehicle.GetSettings(0));
        upgradesInfo.SetSlots(vehicle.slots);
        upgradesInfo.gameObject.SetActive(vehicle.slotsCount > 0);
        uniqWeapon.gameObject.SetActive(vehicle.expa.level > 0);
        level.text = vehicle.expa.level.ToString();
        transportCost.text = vehicle.GetTransportCost().ToString();

        ability.Refresh(vehicle);
    }

    IEnumerator TimerRoutine()
    {
        while(true)
        {
            // The wait comes before each check, so the first update arrives one second after
            // Awake.
            yield return new WaitForSeconds(1);

            if (durationUpgrade.gameObject.activeSelf && vehicle != null)
            {
                ZRLevelUp lUp = vehicle.GetCurrentLevel();
                durationUpgrade.text = lUp.timer.ToString();

                // A started timer whose Update returns false has finished, so the level-up is
                // applied here before the buttons are recomputed.
                if (!lUp.timer.Update() && lUp.timer.started)
                {
                    vehicle.LevelUp();
                }

                bool inProgress = lUp.timer.Update() && lUp.timer.started;
                plus.SetActive(vehicle.state >= ZRItemState.Bought && vehicle.state != ZRItemState.Upgraded && !inProgress);
                if(lockerUpgrade.gameObject.activeSelf != inProgress) lockerUpgrade.gameObject.SetActive(inProgress);

                // Video is offered when the seconds left drop below videoTimeValue or the share
                // left drops below videoTimePercent. With duration 600, left 50 above
                // videoTimeValue and percent 0.1, 50.1 / 600 is about 0.084, so video is offered.
                if (lUp.timer.left < lUp.videoTimeValue || ((lUp.timer.left + 0.1f) / lUp.timer.duration) < lUp.videoTimePercent)
                {
                    lockerUpgrade.SetVideo();
                }
                else
                {
                    lockerUpgrade.SetMoney(lUp.cost);
                }
                
            }
        }
    }
}
