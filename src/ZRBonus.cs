/*
 * Pickup that works only for human-driven vehicles: it applies its settings in the chosen mode
 * either to the vehicle or to every weapon copy, or it starts a buff by id, and then it hides
 * itself.
 */
using UnityEngine;

public class ZRBonus : ZRPickItem
{
    public ZRInfluence influence;
    [Header("Настройки баффа")]
    public ZRSettings settings;
    [Header("Тип изменения: добавление, либо умножение")]
    public ZRSetMode mode;
    [Header("Либо непосредственно сам бафф, настраивается в контроллере!")]
    public int buffId = -1;

    public override void GetIt(ZRVehicle vehicle)
    {
        if (vehicle.ai)
        {
            return;
        }

        // A buffId of -1 selects the settings path; any other value ignores influence and
        // settings.
        if (buffId == -1)
        {
            switch (influence)
            {
                case ZRInfluence.Vehicle:
                    vehicle.commonSettings.Change(settings, mode);
                    break;
                case ZRInfluence.Weapons:
                    vehicle.ChangeWeaponSettings(settings, mode);
                    break;
            }
        }
        else
        {
            vehicle.commonSettings.BuffOn(ZRBuffController.GetById(buffId), null);
        }
        gameObject.SetActive(false);
    }
}
