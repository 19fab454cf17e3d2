/*
 * Shows a level as a row of child toggles and switches on the first level of them; level 2 of 5
 * turns on toggles 0 and 1.
 */
using UnityEngine;

public class ZRLevelGroup : MonoBehaviour
{
    public UnityEngine.UI.Toggle[] toggles;
    public int level;

    void Start()
    {
        toggles = GetComponentsInChildren<UnityEngine.UI.Toggle>();
        SetLevel(level);
    }

    public void SetLevel(int level)
    {
        this.level = level;
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].isOn = i < level;
        }
    }
}
