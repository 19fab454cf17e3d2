/*
 * Shows the end-of-battle summary and pays it out when the window closes. The static Show stores
 * the battle statistics and task, and Refresh computes the award, adds the task's reward if it is
 * complete, scales it by the account multipliers and fills the texts. Hiding the window credits
 * money, experience and one battle to the player, then clears the stored statistic so that a
 * second hide pays nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class ZRWindowResult : ZRWindow {
    public static ZRWindowResult instance;
    private ZRStatisticSystem statistic;

    public int vehicleId = -1;

    public Text damage;
    public Text frags;
    public Text destroy;
    public Text deaths;

    public Toggle quest;
    public Image questIcon;
    public Image questFail;
    public Text questName;
    public Text questResult;

    public Image premiumBlocker;
    public Text premiumExpa;
    public Text premiumMoney;

    public Image blocker;
    public Text expa;
    public Text money;

    private ZRTask task;

    void Awake() {
        instance = this;
        // statistic is still null here, so this hide pays nothing.
        this.Show(false);
    }

    public static void Show(ZRStatisticSystem statistic, ZRTask task) {
        if (instance == null) {
            Debug.Log("instance == null");
            return;
        }
        instance.statistic = statistic;
        instance.task = task;
        instance.Refresh();        
    }

    void Refresh() {
        vehicleId = PlayerPrefs.GetInt("Vehicle", -1);
        damage.text = ((int)statistic.parameters[ZRStatisticParam.Damage]).ToString();
        frags.text = statistic.parameters[ZRStatisticParam.Frags].ToString();
        destroy.text = statistic.parameters[ZRStatisticParam.Destroy].ToString();
        deaths.text = statistic.parameters[ZRStatisticParam.Deaths].ToString();
        // With no saved vehicle (-1), transport cost is 0.
        var transportCost = vehicleId >= 0 ? ZRStaff.instance.vehicles[vehicleId].GetTransportCost() : 0;
        statistic.CalculateAward(1.0f, 1.0f, transportCost, task != null ? task.type : default(ZRTaskType));
        // The task reward is added only if the task is already complete; tournaments are marked
        // complete further down, after this check.
        if (task != null && task.status == ZRTaskStatus.Complete) {
            statistic.expa += task.expa;
            statistic.money += task.money;
        }
        // The main texts show the amounts before the account multipliers are applied.
        expa.text = statistic.expa.ToString();
        money.text = statistic.money.ToString();
        var acc = ZRStaff.GetAccount();
        // From here on, statistic holds the multiplied amounts that hiding pays out and that
        // analytics reports.
        statistic.expa = (int)(statistic.expa * acc.expa);
        statistic.money = (int)(statistic.money * acc.money);
        premiumBlocker.gameObject.SetActive(!(acc.type == ZRAccountType.VIP));
        blocker.gameObject.SetActive(acc.type == ZRAccountType.VIP);
        // VIP accounts see their actual total; other accounts see 1.5 times it as the premium
        // offer, so 200 shows as 300.
        premiumExpa.text = acc.type == ZRAccountType.VIP ? statistic.expa.ToString() : (statistic.expa * 1.5f).ToString();
        premiumMoney.text = acc.type == ZRAccountType.VIP ? statistic.money.ToString() : (statistic.money * 1.5f).ToString();
        if (task != null) {
            // The quest block is questName's parent, and it is hidden when there is no task.
            questName.transform.parent.gameObject.SetActive(true);
            if (task.type == ZRTaskType.Tournament) {
                task.status = ZRTaskStatus.Complete;
            }
            quest.isOn = task.status == ZRTaskStatus.Complete;
            questResult.text = task.status == ZRTaskStatus.Complete ? "lblDone".Translate() : "lblFail".Translate();
            questFail.gameObject.SetActive(task.status != ZRTaskStatus.Complete);
            questName.text = task.name.Translate();
            questIcon.sprite = task.icon;
        }
        else {
            questName.transform.parent.gameObject.SetActive(false);
            Debug.Log("Task is null!!!".SetFormating("color:red"));
        }
        this.Show(true);
        ZRAnalytics.SendData(ZRAnalyticsEvent.BattleResult, ZRAnalyticsParam.Money, vehicleId.ToString(), statistic.money);
        ZRAnalytics.SendData(ZRAnalyticsEvent.BattleResult, ZRAnalyticsParam.Expa, vehicleId.ToString(), statistic.expa);
        ZRAnalytics.SendData(ZRAnalyticsEvent.BattleResult, ZRAnalyticsParam.Damage, vehicleId.ToString(), (int)statistic.parameters[ZRStatisticParam.Damage]);
    }

    public override void Show(bool value) {
        if (!value && statistic != null) {
            ZRPlayer.ChangeValue(ZRUserParam.Money, statistic.money);
            ZRPlayer.ChangeValue(ZRUserParam.Expa, statistic.expa);
            ZRPlayer.ChangeValue(ZRUserParam.Battles, 1);
            ZRStaff.ExpaWeapon(statistic.expa);
            statistic = null;
        }
        base.Show(value);
	}
}
