/*
 * Empty behaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class ZRVehicleButton : MonoBehaviour
{
	void Start ()
	{
	}	 

	void Update ()
	{	
	}
}
