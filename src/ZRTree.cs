/*
 * In the editor, while the object is selected, this snaps it to the nearest collider within 10
 * units below it, or above it if there is none below.
 */
using UnityEngine;

public class ZRTree : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    void OnDrawGizmosSelected()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 10))
        {
            transform.position = hit.point;
        }
        else
        if (Physics.Raycast(transform.position, Vector3.up, out hit, 10))
        {
            transform.position = hit.point;
        }
    }
}
