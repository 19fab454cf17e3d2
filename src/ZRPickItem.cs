/*
 * Base for pickups: a live vehicle entering the trigger gets GetIt, and then the optional effect
 * plays; the gotten flag blocks both.
 */
using UnityEngine;

public abstract class ZRPickItem : MonoBehaviour
{
    public int effect = -1;
    public bool gotten;

    public virtual void Start()
    {
        // A sphere collider is added only when none exists and the item is not already gotten.
        if (collider == null && gotten == false)
            gameObject.AddComponent<SphereCollider>();
    }

    public abstract void GetIt(ZRVehicle vehicle);

    void OnTriggerEnter(Collider coll)
    {
        if (gotten)
        {
            return;
        }

        var vehicle = coll.GetComponent<ZRVehicle>();
        if (vehicle != null && vehicle.destroyed == false)
        {
            GetIt(vehicle);

            if (effect != -1)
            {
                ZREffects.Play(effect, -1, transform.position, transform.rotation);
            }
        }
    }
}
