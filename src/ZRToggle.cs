/*
 * Mirrors one weapon slot of the selected vehicle in UI toggles. On each vehicle choice it reads
 * the saved weapon for that vehicle and slot, switches the toggles to match and writes the choice
 * back through ZRStaff.SetWeapon. With several toggles the weapon id is the index of the toggle
 * that is on; a single toggle means installed or not.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRToggle : MonoBehaviour 
{
    public ZRToggleType type;
    public int vehicleId;
    public ZRBattleSlot slot;
    public Toggle[] toggles;

    void Awake()
    {
        ZRStaff.OnVehicleChoosenEvent += SetVehicleId;
    }



    void OnDestroy()
    {
        ZRStaff.OnVehicleChoosenEvent -= SetVehicleId;
    }

    public void SetVehicleId(int id)
    {
        if (toggles == null || toggles.Length == 0) toggles = GetComponentsInChildren<Toggle>(true);
        vehicleId = id;

        string tag = "Vehicle(" + vehicleId + ")_Module(" + slot.ToString() + ")";
        // Defaults to weapon 0 for the main slot and -1, meaning none, for other slots.
        int weaponId = PlayerPrefs.GetInt(tag, slot == ZRBattleSlot.Main ? 0 : -1);

        if(toggles.Length > 1)
        {
            for (int i = 0; i < toggles.Length; i++)
            {
                toggles[i].isOn = i == weaponId;
            }


        }
        else if (toggles.Length > 0)
        {
            toggles[0].isOn = weaponId >= 0;
        }
        else
        {
            Debug.Log("Toggles Length = 0", this);
        }


        ZRStaff.SetWeapon(vehicleId, slot, weaponId);
    }

    public void SetSlot(int weaponId)
    {
        if (toggles.Length < weaponId) return;
        // Toggle change callbacks also fire when a toggle turns off; only the one turned on is
        // applied.
        if (!toggles[weaponId].isOn) return;

        ZRStaff.SetWeapon(vehicleId, slot, weaponId);
    }

    public void SetSlot()
    {
        if (toggles == null || toggles.Length == 0) toggles = GetComponentsInChildren<Toggle>();
        ZRStaff.SetWeapon(vehicleId, slot, toggles[0].isOn ? 1 : 0);
    }

}
