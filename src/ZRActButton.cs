/*
 * When its toggle is on, opens the map window for its act.
 */
using UnityEngine;

public class ZRActButton : MonoBehaviour
{
    public UnityEngine.UI.Toggle toggle;
    public int act;

	public void Send()
	{
        if (toggle.isOn)
            ZRWindowMap.instance.Init(act); 
    }
}
