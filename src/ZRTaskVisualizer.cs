/*
 * Shows the current task in the UI and decides when it is won or lost. Start reads the task from
 * ZRStaff and hides the panel when there is none or its action is None. Otherwise it fills the
 * icon and description, hooks the player vehicle's statistic changes to CheckTask, and starts a
 * loop that names the nearest target and colors a distance label. OnDestroy unhooks and passes the
 * task to ZRStatistic.SetTask.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class ZRTaskVisualizer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read by CompleteTask, so it refers to the visualizer that woke last.
    /// </summary>
    public static ZRTaskVisualizer instance;

    #region Events

    public static event OnTaskEndHandler OnTaskEnd = () => { }; 

    #endregion

    #region UI

    public Toggle toggle;
    public Image failed;
    public Image icon;
    public Text description, need, point, distanceToPoint;

    #endregion

    #region Fields

    private ZRTask task;
    private ZRVehicle vehicle;

    public bool showDistance = true;
    public float distanceUpdateTimer = 1f;
    public List<ZRDistanceVisualSetting> distanceSettings = new List<ZRDistanceVisualSetting>();

    private int value;

    #endregion

    #region MonoBehaviour

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (ZRStaff.instance != null)
            task = ZRStaff.GetTask();
        if (task != null && task.action != ZRTaskActionType.None)
        {
            Subscribe();
            // Picks up a vehicle that was chosen before this subscription existed.
            OnVehicleChooseReaction(ZRGameController.GetController());
            task.Init();
            icon.sprite = task.icon;
            description.text = task.description.Translate();

            Refresh();
            if (task.type == ZRTaskType.Survival)
                need.gameObject.SetActive(false);
            StartCoroutine(DistanceRoutine(distanceUpdateTimer));
        }
        else
            gameObject.SetActive(false);
    }

    void Subscribe()
    {
        ZRGameController.OnVehicleChooseEvent += OnVehicleChooseReaction;
    }

    void UnSubscribe()
    {
        ZRGameController.OnVehicleChooseEvent -= OnVehicleChooseReaction;
    }

    IEnumerator DistanceRoutine(float t)
    {
        while(true)
        {
            yield return new WaitForSeconds(t);
            // Until a vehicle is accepted, each tick retries with the controller's current
            // vehicle.
            if (vehicle == null)
                OnVehicleChooseReaction(ZRGameController.GetController());
            else
            {
                distanceToPoint.gameObject.SetActive(task.targets.Count > 0);
                point.gameObject.SetActive(task.targets.Count > 0);
                if(task.targets.Count > 0)
                {
                    // The search starts at 1000 and uses <=, so if every target is farther than
                    // 1000, targets[0] is shown with distance 1000; among equal distances the
                    // later target wins.
                    float distance = 1000;
                    ZRTaskTarget currentTarget = task.targets[0];
                    for (int i = 0; i < task.targets.Count; i++)
                    {
                        ZRTaskTarget trgt = task.targets[i];
                        float dist = Vector3.Distance(vehicle.transform.position, trgt.transform.position);
                        if(dist <= distance)
                        {
                            distance = dist;
                            currentTarget = trgt;
                        }
                    }
                    // Bands are read in list order, and the first whose distance is below the
                    // current distance wins, falling back to the last entry. With thresholds 500,
                    // 200 and 0, a distance of 300 picks the 200 band. The list needs at least one
                    // entry.
                    ZRDistanceVisualSetting set = distanceSettings[distanceSettings.Count - 1];
                    for (int i = 0; i < distanceSettings.Count; i++)
                    {
                        if(distance > distanceSettings[i].distance)
                        {
                            set = distanceSettings[i];
                            break;
                        }
                    }
                    point.text = currentTarget.title;
                    // The distance is truncated, so 123.7 shows as "Hot: 123".
                    distanceToPoint.text = set.text + (showDistance ? ": " + (int)distance : string.Empty);
                    distanceToPoint.color = set.color;
                }
            }
        }
    }

    public void OnVehicleChooseReaction(ZRVehicle vehicle)
    {
        if (vehicle == null)
            return;
        // Vehicles owned by another Photon client and AI vehicles are ignored.
        if(vehicle.sync != null && !vehicle.sync.photonView.isMine)
          return;
        if(vehicle.ai)
          return;
        this.vehicle = vehicle;
        Debug.Log("OnVehicleChooseReaction: " + vehicle.name.SetFormating("color:orange;style:b;"));
        vehicle.commonSettings.statistic.OnStatisticParamChangedEvent += CheckTask;
        return;
    }

    void CheckTask(ZRStatisticParam param)
    {
        if(task == null)
            return;
        if(!task.conds.ContainsKey(param))
            return;
        if(task.conds[param].Count == 0)
            return;
        if(task.status == ZRTaskStatus.Complete || task.status == ZRTaskStatus.Fail)
        {
            Debug.Log("task.status == " + task.status);
            return;
        }
        // Only the first condition registered for this statistic is checked.
        var cond = task.conds[param][0];

        if (task.condsComplete[cond.peakAction].Count == 0)
          return;
        // The statistic is cast to int, so 2.9 counts as 2.
        cond.current = (int)vehicle.commonSettings.statistic.parameters[param];
        // When the condition's maximum flag is set, its peak action either completes the condition
        // or fails the task.
        if(cond.maximum)
        {
            switch(cond.peakAction)
            {
                case ZRPeakParamAction.Complete:
                    // Shows the target value on both sides of the bar.
                    need.text = task.condsComplete[ZRPeakParamAction.Complete][0].value + "|" + task.condsComplete[ZRPeakParamAction.Complete][0].value;
                    task.conds[param].Remove(cond);
                    task.condsComplete[cond.peakAction].Remove(cond);
                    // Met conditions leave both lists, so the task ends only when the last
                    // Complete condition is met.
                    if(task.condsComplete[cond.peakAction].Count == 0)
                    {
                        task.End(1f);
                        OnTaskEnd.Invoke();
                    }
                    break;
                case ZRPeakParamAction.Fail:
                    task.Fail();
                    break;
            }
        }
        Refresh();
    }

    public static void CompleteTask()
    {
        if(instance.task != null)
            instance.task.End(1f);
    }

    void Refresh()
    {
       // Shows current|value of the first remaining Complete condition; once none remain, the
       // previous text stays.
       if (task.condsComplete[ZRPeakParamAction.Complete].Count != 0)
          need.text = task.condsComplete[ZRPeakParamAction.Complete][0].current + "|" + task.condsComplete[ZRPeakParamAction.Complete][0].value;
       toggle.isOn = task.status == ZRTaskStatus.Complete;
       failed.gameObject.SetActive(task.status == ZRTaskStatus.Fail);
    }

    void OnDestroy()
    {
        if(vehicle != null)
            vehicle.commonSettings.statistic.OnStatisticParamChangedEvent -= CheckTask;
        ZRStatistic.SetTask(task);
        UnSubscribe();
    }

    #endregion
}

/// <summary>
/// One band of the distance label: the text and color used when the target is farther than distance
/// and no earlier band matched.
/// </summary>
[Serializable]
public class ZRDistanceVisualSetting
{
    public Color color;
    public string text = "Hot";
    public float distance = 500f;
}
