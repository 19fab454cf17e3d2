/*
 * Game modes window that registers as the static instance and starts hidden.
 */
using UnityEngine;

public class ZRWindowGameModes : ZRWindow
{
    public static ZRWindowGameModes instance;

    void Awake()
    {
        instance = this;
        Show(false);
    }

    public override void Show(bool value)
    {
        base.Show(value);
    }
}
