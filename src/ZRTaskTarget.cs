/*
 * Marks a point that completes part of the current task when the chosen player vehicle touches it.
 * Start attaches a map arrow and registers with the task only when ZRStaff exists and the task id
 * equals taskId; otherwise the object is switched off. The chosen vehicle is tracked through
 * OnVehicleChooseEvent and is credited with one Target statistic on completion.
 */
using System;
using UnityEngine;

public class ZRTaskTarget : MonoBehaviour
{
    #region Fields

    [Header("Введите Id задачи")]
    public int taskId = -1;
    [Header("Либо тип задачи и вероятность выпадения")]
    public ZRTaskActionType action;

    private ZRVehicle current;
    private ZRTask task = null;
    private GameObject arrow;
    [Header("Название точки")]
    public string title = "Point1";
    [Range(0f, 1f)]
    public float probability = 1f;
    public bool deactivateOnComplete = true;

    #endregion

    #region MonoBehaviour

    void Start()
    {
        arrow = Instantiate(Resources.Load("UI/UITargetMap")) as GameObject;
        arrow.transform.parent = transform;
        arrow.transform.localPosition = Vector3.zero;
        if (Init())
            Subscribe();
        else
            gameObject.SetActive(false);
    }

    bool Init()
    {
        if (ZRStaff.instance == null)
            return false;
        task = ZRStaff.GetTask();
        if(task.id != taskId)
            return false;
        task.AddTarget(this);
        current = ZRGameController.GetController();
        return true;
    }

    void OnDestroy()
    {
        UnSubscribe();
    }

    void Subscribe()
    {
        ZRGameController.OnVehicleChooseEvent += OnVehicleChooseReaction;
    }

    void UnSubscribe()
    {
        ZRGameController.OnVehicleChooseEvent -= OnVehicleChooseReaction;
    }

    void OnVehicleChooseReaction(ZRVehicle vehicle)
    {
        current = vehicle;
    }

    public void Complete()
    {
        // Membership in the task's list lets completion run once; later hits return here.
        if (!task.targets.Contains(this))
          return;
        Debug.Log("TaskTarget Complete", this);
        UnSubscribe();
        task.RemoveTarget(this);
        if(deactivateOnComplete)
            gameObject.SetActive(false);
        // CheckCollider calls this only after current is set.
        current.commonSettings.statistic.AdditionParameter(ZRStatisticParam.Target, 1f);
    }

    void OnTriggerEnter(Collider col)
    {
        CheckCollider(col);
    }

    void OnCollisionEnter(Collision col)
    {
        CheckCollider(col.collider);
    }

    void CheckCollider(Collider col)
    {
        // Returns when this object's own collider is named Terrain, whatever it touched.
        if (collider.name == "Terrain")
            return;
        if (current == null)
        {
            Debug.Log("current == null", this);
            return;
        }
        // Only the chosen vehicle's own collider counts, so other vehicles and its child colliders
        // are ignored.
        if (current.collider != col)
            return;
        Complete();
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position + Vector3.up * 2, "quest", false); 
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position, 13f);
    }

    #endregion
}
