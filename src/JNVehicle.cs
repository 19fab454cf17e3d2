// Vehicle prefab names (Resources VehiclesSingle/NAME and Vehicles/NAME), valued by vehicle id.
public enum JNVehicle
{
	Vehicle00 = 0,
	Vehicle01 = 1,
	Vehicle02 = 2,
	Vehicle03 = 3,
	Vehicle04 = 4,
	Vehicle05 = 5
}
