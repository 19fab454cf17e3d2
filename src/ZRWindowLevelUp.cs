/*
 * Describes one level-up reward and shows it in a window. ZRLevelUp holds the texts, timer, costs
 * and settings for a level. Complete finishes the timer, then buys a slot for slot rewards, or
 * installs or levels up the vehicle's ability for unique rewards. ZRWindowLevelUp fills its labels
 * from a ZRLevelUp, translating the texts, and then opens.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ZRLevelUp
{
    public int level = 0;

    public string text = "LevelUp!";

    public ZRLevelType type = ZRLevelType.Settings;

    public Sprite icon;
    public string title = "Ultimate is opened";
    [Multiline(5)]
    public string description = "EEEE";
    public ZRTimer timer;
    public int cost = 1000;
    public int transportCost = 0;
    public float videoTimePercent = 0.2f;
    public int videoTimeValue = 3600;

    public ZRSettings settings = new ZRSettings();

    public ZRLevelUp()
    {
    }

    public ZRLevelUp(int level, string text, Sprite icon, string title, string description)
    {
        this.level = level;
        this.text = text;
        this.icon = icon;
        this.title = title;
        this.description = description;
    }

    public ZRLevelUp Clone()
    {
        // Shallow copy, so the clone shares reference fields such as settings with the source.
        return (ZRLevelUp)MemberwiseClone();
    }

    public void Complete(ZRVehicleStaff vehicle)
    {
        Debug.Log(title + ": " + type);

        timer.Complete();

        // Other level types only complete the timer.
        switch (type)
        {
            case ZRLevelType.Slot:
                vehicle.BuySlot();
                break;

            case ZRLevelType.Uniq:
                // When abilityInstalled is -1, the ability is put into the Unique slot; otherwise
                // its module is levelled up.
                if (vehicle.abilityInstalled == -1)
                    ZRStaff.SetWeapon(vehicle.id, ZRBattleSlot.Unique, vehicle.abilityId);
                else
                    ZRStaff.GetModules()[vehicle.abilityId].LevelUp();
                break;
        }
    }
}

public class ZRWindowLevelUp : ZRWindow
{
    public static ZRWindowLevelUp instance;
    public Text level;
    public Text text;
    public Image icon;
    public Text title;
    public Text description;
    public Text duration;

    void Awake()
    {
        instance = this;
        Show(false);
    }

    public static void Show(ZRLevelUp levelUp)
    {
        // Logs and returns when no window has registered yet.
        if (instance == null)
        {
            Debug.Log("instance == null");
            return;
        }

        instance.level.text = levelUp.level.ToString();
        instance.text.text = levelUp.text.Translate();
        instance.icon.sprite = levelUp.icon;
        instance.title.text = levelUp.title.Translate();
        instance.description.text = levelUp.description.Translate();
        instance.duration.text = levelUp.timer.DurationToString();
        instance.Show(true);
    }
}
