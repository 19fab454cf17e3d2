/*
 * HUD element for one battle slot of the locally played vehicle. When a vehicle is chosen that
 * this client owns and that is not AI, it binds to that vehicle and shows or hides the button and
 * icon for the module in its slot. Install events update it, with id -1 meaning the slot was
 * emptied. Each frame it shows the module's Cage value as a raw-image height, a fill amount and a
 * text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRStatusBar : MonoBehaviour
{
	public ZRBattleSlot slot;
	public GameObject button;
	public Image image;
	public Image icon;
	public Text label;
	public RawImage raw;
	
	private ZRModule module;
	private ZRVehicle vehicle;

	private Rect uvRect;

	private void Awake()
	{
		raw = GetComponentInChildren<RawImage>();
		ZRGameController.OnVehicleChooseEvent += OnVehicleChooseReaction;
	}
	
	private void OnDestroy()
	{
		ZRGameController.OnVehicleChooseEvent -= OnVehicleChooseReaction;
		if(vehicle != null)
		{
			vehicle.OnInstalledModuleEvent -= OnInstalledModuleReaction;
		}
	}

	private void OnVehicleChooseReaction(ZRVehicle vehicle)
	{
		if(vehicle.sync != null && !vehicle.sync.photonView.isMine)
		{
			return;
		}
		
		if(vehicle.ai)
		{
			return;
		}
		
		// Drops the previous vehicle's event so that only one vehicle drives this bar.
		if(this.vehicle != null) this.vehicle.OnInstalledModuleEvent -= OnInstalledModuleReaction;
		this.vehicle = vehicle;
		if(vehicle.slotModules.ContainsKey(slot))
		{
			module = vehicle.slotModules[slot];
			if(module == null)
			{
				button.gameObject.SetActive(false);
			}
			else
			{
				button.gameObject.SetActive(true);
				if(ZRStaff.instance != null)
				{
					icon.sprite = ZRStaff.GetModules()[module.id].icon;
				}
			}
		}
		else
		{
			button.gameObject.SetActive(false);
		}

		vehicle.OnInstalledModuleEvent += OnInstalledModuleReaction;
	}
	
	private void OnInstalledModuleReaction(ZRBattleSlot slot, int id)
	{
		if(slot == this.slot)
		{
			if(id == -1)
			{
				button.gameObject.SetActive(false);
			}
			else
			{
				button.gameObject.SetActive(true);
				if(ZRStaff.instance != null)
				{
					icon.sprite = ZRStaff.GetModules()[id].icon;
				}
			}
		}
	}

	private void Update()
	{
		if(vehicle != null)
		{
			if(vehicle.slotModules.ContainsKey(slot))
			{
				if(vehicle.slotModules[slot] != module)
				{
					module = vehicle.slotModules[slot];			
				}
			}
		}
		
		if(module == null) return;
		
		ZRValue value = module.settings[ZRSetting.Cage];
		
		if(raw != null)
		{
			uvRect.Set(0, 0, 1, value.max);
			raw.uvRect = uvRect;
		}
		
		// Small changes are skipped: a fill of 0.5 stays when percent is 0.55.
		if(image != null && Mathf.Abs(image.fillAmount - value.percent) > 0.1f)
		{
			image.fillAmount = value.percent;
		}
		
		if(label != null)
		{
			float number = value.current;
			// A max of 1 or less means a fraction: current 0.35 shows "35%", while current 12.7
			// with max 30 shows "12".
			bool percent = value.max <= 1;
			
			if(percent) number *= 100f;
			
			string str = ((int)number).ToString();
			if(percent == true) str += "%";
			
			if(label.text != str)
			{
				label.text = str;			
			}
		}
	}
}
