/*
 * Toggle for a vehicle's unique ability: Refresh copies the ability id and its icon and shows the
 * button only when one is installed, and Change sets or clears the Unique slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRAbilityButton : MonoBehaviour
{
    public Toggle toggle;
    public int vehicleId;
    public Image icon;
    public int weaponId = 4;

    public void Refresh(ZRVehicleStaff vehicle)
    {
        // Without a staff instance nothing is updated, not even the ids.
        if (ZRStaff.instance == null)
        {
            return;
        }

        vehicleId = vehicle.id;
        weaponId = vehicle.abilityId;
        if (weaponId >= 0)
        {
            icon.sprite = ZRStaff.GetModules()[weaponId].icon;
        }
        gameObject.SetActive(vehicle.abilityInstalled != -1);
    }

    public void Change()
    {
        ZRStaff.SetWeapon(ZRBattleSlot.Unique, toggle.isOn ? weaponId : -1);
    }
}
