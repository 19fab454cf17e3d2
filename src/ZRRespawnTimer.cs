/*
 * Shows the timer value reported by the chosen vehicle, and in multiplayer keeps the statistics
 * window open while that value is above zero.
 */
using UnityEngine;

public class ZRRespawnTimer : MonoBehaviour
{
    public UnityEngine.UI.Text label;

    ZRVehicle vehicle;

    void Awake()
    {
        Debug.Log("Start: " + name);
        ZRGameController.OnVehicleChooseEvent += OnVehicleChooseReaction;
    }

    void OnVehicleChooseReaction(ZRVehicle vehicle)
    {
        this.vehicle = vehicle;
        vehicle.commonSettings.OnTimerEvent += Timer;
    }

    void OnDestroy()
    {
        ZRGameController.OnVehicleChooseEvent -= OnVehicleChooseReaction;

        if (vehicle != null)
            vehicle.commonSettings.OnTimerEvent -= Timer;
    }

    void Timer(int t)
    {
        // A positive value opens statistics only in multiplayer, while zero or below closes them
        // in every mode.
        if (t > 0)
        {
            if (ZRGameController.instance.playerMode == ZRPlayerMode.Multiplayer)
                ZRWindowNetStatistic.instance.Show(true);
        }
        else
            ZRWindowNetStatistic.instance.Show(false);

        label.text = t.ToString();
    }
}
