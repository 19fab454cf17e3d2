public enum ZRVehicleState
{
	Death
}

public delegate void OnVehicleState(ZRVehicleState state);

public delegate void OnInstalledModule(ZRBattleSlot slot, int id);

// The respawn countdown: the whole seconds left.
public delegate void OnTimerHandler(int time);
