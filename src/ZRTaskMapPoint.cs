/*
 * A map marker that holds one quest of its type. It shows the quest's name, icon and position in
 * that type's list, and when its toggle is on it reports the quest to the map window. Regular
 * markers take the next quest from ZRStaff.GetNextTask, while Event markers restore the quest id
 * saved under a key built from act and index. SetTask is the single path for changing the quest:
 * it moves the status subscription, then refreshes visibility, reselects and saves. When the
 * selected quest completes, regular markers advance and Event markers clear.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZRTaskMapPoint : MonoBehaviour
{
    public ZRTaskType type;
    public Text title;
    public Image icon;
    public Toggle toggle;
    public GameObject checkMark;
    public Text completed;

    ZRTask task;

    int index;
    int act;

    public bool busy
    {
        get
        {
            return task != null;
        }
    }

    public void Init(int index, int act)
    {
        this.index = index;
        this.act = act;

        if (type == ZRTaskType.Event)
        {
            Load(act);
        }
        else
        {
            QueryTask();
        }
    }


    void OnDestroy()
    {
        if (task != null)
        {
            task.OnTaskStatusChangedEvent -= OnTaskStatusChangedReaction;
        }
    }


    public void Free()
    {
        SetTask(null);
    }

    void OnTaskStatusChangedReaction(ZRTaskStatus status)
    {
        if (!toggle.isOn) return;

        switch (status)
        {
            case ZRTaskStatus.Complete:
                {
                    
                    if (type != ZRTaskType.Event)
                    {
                        QueryTask();
                    }
                    else
                    {
                        Free();
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Whenever a task is given, qsts must hold this marker's type. The counter shows a 1-based
    /// position, so the third of five quests reads 3|5.
    /// </summary>
    private void SetTask(ZRTask task)
    {
        if (this.task != null)
        {
            this.task.OnTaskStatusChangedEvent -= OnTaskStatusChangedReaction;
        }

        this.task = task;

        if(task != null)
        {
            task.OnTaskStatusChangedEvent += OnTaskStatusChangedReaction;
            List<ZRTask> list = ZRStaff.instance.qsts[type];
            completed.text = "" + (list.IndexOf(task) + 1) + "|" + list.Count;
        }

        Refresh();
        Select();
        Save();
    }

    public void QueryTask()
    {
        SetTask(ZRStaff.GetNextTask(type, task));
    }

    string key
    {
        get
        {
            return "TaskPoint(" + act + ")_(" + index + ")";
        }
    }

    int value
    {
        get
        {
            return task == null ? -1 : task.id;
        }
    }

    void Save()
    {
        PlayerPrefs.SetInt(key, value);
    }

    void Load(int act)
    {
        int taskId = PlayerPrefs.GetInt(key, -1);

        // An id of 0 or less means no saved quest; a saved id needs questsById already filled by
        // TasksPrepare.
        if (taskId > 0)
        {
            SetTask(ZRStaff.instance.questsById[taskId]);
        }
        else
        {
            Free();
        }
    }

    void Refresh()
    {
        if (task == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        title.text = task.name.Translate();
        icon.sprite = task.icon;
    }

    public void Select()
    {
        checkMark.SetActive(toggle.isOn);

        if (!toggle.isOn) return;

        checkMark.transform.position = transform.position;
        ZRWindowMap.ChooseQuest(task);
    }
}
