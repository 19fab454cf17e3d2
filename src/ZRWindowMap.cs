/*
 * Drives the task map window. Init gathers the map points and remembers which ones are event
 * points, Load lays out one act button per bought vehicle, and ChooseQuest fills the side panel
 * for the selected task. Every frame, InitEvents measures UTC seconds elapsed since two start
 * times kept in PlayerPrefs. It grants keys for each elapsed keysTimer interval, and when the
 * eventsTimer countdown runs out it frees all event points and has random ones query tasks.
 * Nothing ticks until Init has filled the events list, and ChooseQuest goes through the static
 * instance set in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ZRWindowMap : ZRWindow {
    public static ZRWindowMap instance;
    /// <summary>
    /// Filled only by SetPoints on the first Init; while it is empty, InitEvents returns at once.
    /// </summary>
    public List<ZRTaskMapPoint> events = new List<ZRTaskMapPoint>();
    public ZRTaskMapPoint[] points;
    public ZRActButton[] acts;

    private ZRTask current;

    public Image icon;
    public Text title;
    public Text description;

    public Text expa;
    public Text money;
	public Text keys;
    public Image keysIm;
    public Text complexity;
    public ZRLevelGroup completed;

    public Text timer;

    /// <summary>
    /// One-based act number; Load switches on the toggle of acts[act - 1].
    /// </summary>
    public int act;
    private int time;
    private System.DateTime date;
    /// <summary>
    /// Second-of-month stamps (see InitEvents) of the last event reset and the last key grant,
    /// saved under "DateEvent" and "DateKeys".
    /// </summary>
    private int lastTime;
    private int lastTimeKeys;
    /// <summary>
    /// Both timers are in seconds.
    /// </summary>
    public int eventsTimer = 30;
    public int keysTimer = 120;
    public int maxEvents = 3;

    public GameObject hint;

    public GameObject actSslider;
    public GameObject vehicles;

	void Start() {
        instance = this;
        Show(false);        
        lastTime = PlayerPrefs.GetInt("DateEvent", 0);
        lastTimeKeys = PlayerPrefs.GetInt("DateKeys", 0);
        // Removing the handler before adding it leaves Load subscribed only once.
        ZRStaff.OnNextActEvent -= Load;
        ZRStaff.OnNextActEvent += Load;
	}

    void OnDestroy() {
        ZRStaff.OnNextActEvent -= Load;
    }
	
	public override void Show (bool value) {
        if (value) {
            // Zeroing both offsets stretches the window over its parent's anchor area before Load
            // lays out the act buttons.
            RectTransform rect = (RectTransform)transform;
            rect.offsetMax = Vector3.zero;
            rect.offsetMin = Vector3.zero;
            Load();
        }
        base.Show(value);
	}

    void Update() {
        InitEvents();       
    }

    void InitEvents(){
        if (events.Count == 0) {
            return;
        }
        date = System.DateTime.UtcNow;
        // Seconds counted as if the month began on day 0; because Day starts at 1, the first of
        // the month at 00:00:10 gives 86410.
        time = date.Second + date.Minute * 60 + date.Hour * 3600 + date.Day * 3600 * 24;     
        // A start stored last month lies ahead of this month's seconds: count it back by that month's length.
        var month = System.DateTime.DaysInMonth(date.AddMonths(-1).Year, date.AddMonths(-1).Month) * 3600 * 24;
        if (lastTimeKeys > time) lastTimeKeys -= month;
        if (lastTime > time) lastTime -= month;
        var curTimeKeys = time - lastTimeKeys;
        // Only whole intervals count: 250 s elapsed with keysTimer 120 grants 2 keys, and
        // resetting lastTimeKeys to now drops the remaining 10 s.
        var newKeys = curTimeKeys / keysTimer;
        if (newKeys > 0) {
            lastTimeKeys = time;
            ZRPlayer.ChangeValue(ZRUserParam.Keys, newKeys);
            PlayerPrefs.SetInt("DateKeys", lastTimeKeys);
        }
        // Seconds left until the next event reset; eventsTimer 30 with 10 s elapsed leaves 20,
        // shown as 00:00:20.
        var left = eventsTimer - (time - lastTime);
        var minutes = left / 60 % 60;
        var seconds = left % 60;
        int hour = left / 3600;
        // 2419200 s is 28 days; a longer wait shows a translated label instead of a clock.
        if (left > 2419200) {
            timer.text = "lblComingSoon".Translate();
        }
        else {
            timer.text = (hour > 9 ? "" : "0") + hour.ToString() + ":" + (minutes > 9 ? "" : "0") + minutes.ToString() + ":" + (seconds > 9 ? "" : "0") + seconds.ToString();
        }        
        // On expiry the new start is saved first, then every event point is freed before new ones
        // are chosen.
        if (left <= 0) {
            lastTime = time;
            PlayerPrefs.SetInt("DateEvent", lastTime);
            var availableEvents = 0;
            foreach (var item in events) {
                item.Free();
            }
            // Draws random indices, skipping busy points, until maxEvents points have queried a
            // task.
            while (availableEvents < maxEvents) {               
                var r = Random.Range(0, events.Count);
                if (!events[r].busy) {
                    events[r].QueryTask();
                    availableEvents++;
                }                
            }
        }
    }	

    void Load() {
        act = ZRStaff.instance.act;
        // Includes inactive buttons so that hidden ones can be switched back on.
        acts = GetComponentsInChildren<ZRActButton>(true);
        var tempActs = new List<ZRActButton>();
        for (int i = 0; i < acts.Length; i++) {
            // Button i stands for vehicles[i + 1], and only indices below vehicles.Count - 2 can
            // show; every other button is hidden.
            if (i < ZRStaff.instance.vehicles.Count - 2) {
                if (ZRStaff.instance.vehicles[i + 1].state >= ZRItemState.Bought) {
                    tempActs.Add(acts[i]);
                }
                acts[i].gameObject.SetActive(ZRStaff.instance.vehicles[i + 1].state >= ZRItemState.Bought);                
            }
            else {
                acts[i].gameObject.SetActive(false);                
            }
            if (i == act - 1) {
                acts[i].toggle.isOn = true;
            }
            else {
                acts[i].toggle.isOn = false;
            }
        }
        // Spacing is the last visible button's width plus 32. With 100-wide buttons the step is
        // 132, so the buttons sit at x 64, 196 and 328 and the slider is 64 + 3 * 132 = 460 wide;
        // with no visible button it is 64.
        var width = 0f;
        for (var i = 0; i < tempActs.Count; i++) {
            var ractb = (RectTransform)tempActs[i].transform;
            width = ractb.rect.width + 32;
            ractb.anchoredPosition = new Vector2(i * width + 64, 0);
        }        
        var ract = (RectTransform)actSslider.transform;
        ract.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 64 + tempActs.Count * width);
    }

    public void Init(int act) {
        this.act = act;
        ZRStaff.instance.SetVehicleId(act);
        // Points are gathered once, inactive ones included; clearing events then lets SetPoints
        // rebuild the event list from them.
        if (points.Length == 0) {
            points = GetComponentsInChildren<ZRTaskMapPoint>(true);
            events.Clear();
        }
        // Events are collected only while the list is empty, so later calls just re-initialise
        // each point for the new act.
        SetPoints(events.Count == 0);
        ShowHint(false);
    }

    public void ShowHint(bool val) {
        hint.gameObject.SetActive(val);
        vehicles.gameObject.SetActive(!val);
    }

    void SetPoints(bool firstTime) {
        for (int i = 0; i < points.Length; i++)         {
            ZRTaskMapPoint p = points[i];
            if (firstTime && p.type == ZRTaskType.Event) {
                events.Add(p);
            }
            p.Init(i, act);
        }
    }

    public void Begin() {
        if (current == null) { return; }
        current.Begin();
    }

    public void Complete(float percent) {
        if (current == null) { return; }
        current.End(percent);
    }

    void Refresh() {
        // The selection, null included, goes to ZRStaff before the panel is updated; null hides
        // the hint and unchecks every point.
        ZRStaff.SetTask(current);
        if (current == null) {
            ShowHint(false);
            for (int i = 0; i < points.Length; i++) {
                if (points[i].toggle.isOn) {
                    points[i].toggle.isOn = false;
                }
            }
            return;
        }
        // The level badge shows only for main tasks; its number is the task's one-based position
        // in its type's list, or 0 if the task is not found there.
        completed.gameObject.SetActive(current.type == ZRTaskType.Main);
        var tasks = ZRStaff.instance.qsts[current.type];
        completed.SetLevel(tasks.IndexOf(current) + 1);
        ShowHint(true);
        title.text = current.name.Translate();
        description.text = current.description.Translate();
        icon.sprite = current.icon;
        expa.text = current.expa.ToString();
		// A negative keys value shows as a green "+", any other value as a red "-".
		keys.text = current.keys < 0?"+":"-";
        keysIm.color = current.keys < 0 ? Color.green : Color.red;
		money.text = current.money.ToString();
        // A complexity set on the task overrides the random draw; the result indexes
        // ZRStaff.instance.compl for its name and colour.
        var c = current.GetRandomComplexity();
        var s = current.complexity;
        if (s != null) {
            c = s.complexity;
        }
        var cs = ZRStaff.instance.compl[c];
        complexity.text = cs.name.Translate();
        complexity.color = cs.color;
    }

    /// <summary>
    /// Static entry point for the map points; it needs Start to have set instance.
    /// </summary>
    public static void ChooseQuest(ZRTask task) {
        instance.current = task;
        instance.Refresh();
    }

    public void Deselect() {
        ShowHint(false);
        for (int i = 0; i < points.Length; i++) {
            if (points[i].toggle.isOn) {
                points[i].toggle.isOn = false;
            }
        }
    }
}
