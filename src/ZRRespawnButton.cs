/*
 * Keeps the respawn button's interactable state and its fill bar in step with the shared respawn
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRRespawnButton : MonoBehaviour
{
	public Button btn;
    public Image bar;

	public ZRValue value;

	public void Init(ZRValue value)
	{
		this.value = value;
	}

	void Update()
	{
		if (btn == null)
			return;

		// The button is clickable only while percent is at most 0.01.
		if (1f - value.percent < 0.99f)
        {
			if (btn.interactable)
				btn.interactable = false;
        }
		else
		{
			if (!btn.interactable)
				btn.interactable = true;				
		}

        if (bar.fillAmount != value.percent)
        	bar.fillAmount = value.percent;
	}
}
