/*
 * Steers an AI vehicle by raising axis events toward a target vehicle or back to a home place. Two
 * looping coroutines, each with its own random period of 0.5 to 2 seconds, choose the destination
 * in moveTo and set canMoving. Update caches the vehicle position and, while canMoving holds,
 * sends a unit XZ heading, so the coroutines measure distances from the last frame's position.
 */
using UnityEngine;
using System.Collections;

public class ZRAIMover : MonoBehaviour
{
    public event OnAxisHandler OnAxisEvent = a => { };

    public ZRVehicle vehicle;
    public ZRVehicle target;
    public Transform place;
    public float vision = 50f;
    public float minDistance = 0f;
    private Transform moveTo;
    private float dist;
    private Vector3 position;
    private bool canMoving = false;

    void Start()
    {
        vehicle = GetComponent<ZRVehicle>();
        vehicle.Subscribe(false);
        if(place == null)
        {
            // With no place assigned, a sibling marker is created at the vehicle's start position
            // so it has a spot to return to.
            place = new GameObject(name + "_Place").transform;
            place.transform.SetParent(transform.parent);
            place.transform.position = vehicle.transform.position;
        }
        StartCoroutine(GetTargetRoutine(Random.Range(0.5f, 2f)));
        StartCoroutine(CanMoveRoutine(Random.Range(0.5f, 2f)));
    }

    public void SetPlace(Transform transform)
    {
        place = transform;
    }

    IEnumerator GetTargetRoutine(float t)
    {
        WaitForSeconds wfs = new WaitForSeconds(t);
        while(true)
        {
            yield return wfs;
            GetTarget();
        }
    }

    IEnumerator CanMoveRoutine(float t)
    {
        WaitForSeconds wfs = new WaitForSeconds(t);
        while(true)
        {
            yield return wfs;
            canMoving = CanMove();
        }
    }

    void Update()
    {
        position = vehicle.transform.position;
        if(canMoving)
        {
            Vector3 dir = moveTo.position - position;
            // Height is dropped and the vector normalized, so only heading is sent: a difference
            // of (3, 5, 4) gives (0.6, 0.8).
            Vector2 axis = new Vector2(dir.x, dir.z).normalized;
            OnAxisEvent(axis);
        }
    }

    void GetTarget()
    {
        moveTo = place;
        // With no target yet, one is fetched from the game controller, but moveTo stays the place
        // until the next tick; a destroyed target or one beyond vision also falls back to the
        // place.
        if(target != null)
            moveTo = target.transform;
        else
            target = ZRGameController.GetController();
        dist = Vector3.Distance(position, moveTo.position);
        if(target.destroyed || dist > vision)
            moveTo = place;
    }

    bool CanMove()
    {
        if(moveTo == null)
          return false;
        dist = Vector3.Distance(position, moveTo.position);
        // Stops within 5 units of the place or within minDistance of a target, sending one zero
        // axis per check.
        if (moveTo == place)
        {
            if (dist < 5f)
            {
                OnAxisEvent(Vector2.zero);
                return false;
            }
        }
        else
        {
            if (dist < minDistance)
            {
                OnAxisEvent(Vector2.zero);
                return false;
            }
        }
        return true;
    }
}
