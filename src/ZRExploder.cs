/*
 * Knocks random parts off a vehicle and puts them back later. Start gathers the parts, by default
 * each child with a BoxCollider and a renderer, inactive ones included. It leaves an empty marker
 * beside each part holding its parent and local pose. Explode detaches a random share and throws
 * the parts and the body with explosion forces. Restore removes the added rigidbodies and copies
 * each pose back from its marker, so Start must have run first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  Класс-расчлененка для техники
/// </summary>
public class ZRExploder : MonoBehaviour
{
    /// <summary>
    /// Объекты, которые можно оторвать
    /// </summary>
    public List<GameObject> explodableObjects = new List<GameObject>();
    /// <summary>
    /// Шанс отрывания объектов
    /// </summary>
    [Tooltip("Шанс отрывания объектов")]
    [Range(0f, 1f)]
    public float explosionChance = 0.3f;
    public int effect = -1;
    public float bodyForce = 500f, force = 1500f, radius = 10f;

    /// <summary>
    /// Maps each part to its pose marker; duplicate list entries share one marker.
    /// </summary>
    private Dictionary<GameObject, Transform> explodablePlaces = new Dictionary<GameObject, Transform>();

    void Start()
    {
        if (explodableObjects.Count == 0)
        {
            BoxCollider[] bcs = GetComponentsInChildren<BoxCollider>(true);
            for (int i = 0; i < bcs.Length; i++)
            {
                if (bcs[i].renderer != null)
                    explodableObjects.Add(bcs[i].gameObject);
            }
        }
        for (int i = 0; i < explodableObjects.Count; i++)
        {
            if (!explodablePlaces.ContainsKey(explodableObjects[i]))
            {
                GameObject place = new GameObject();
                GameObject key = explodableObjects[i];
                place.name = key.name + "_Place";
                SetPosition(place.transform, key.transform);
                explodablePlaces.Add(key, place.transform);
            }
        }
    }

    void SetPosition(Transform target, Transform source)
    {
        target.parent = source.parent;
        target.localPosition = source.localPosition;
        target.localEulerAngles = source.localEulerAngles;
        target.localScale = source.localScale;
        // In Start the target is a fresh marker without ZRWheel; in Restore it is the part, whose
        // ZRWheel is switched back on.
        if(target.GetComponent<ZRWheel>() != null)
            target.GetComponent<ZRWheel>().enabled = true;
    }

    /// <summary>
    /// Вызывается транспортом при его смерти
    /// </summary>
    public void Explode()
    {
        for (int i = 0; i < explodableObjects.Count; i++)
        {
            // A part is skipped when the roll exceeds explosionChance, so 0.3 detaches about 30
            // percent of parts and 1 detaches all.
            if (Random.Range(0f, 1f) > explosionChance)
                continue;
            GameObject item = explodableObjects[i];
            if (item.rigidbody == null)
            {
                item.AddComponent<Rigidbody>();
                item.rigidbody.mass = 250;
            }
            item.rigidbody.WakeUp();
            item.collider.enabled = true;
            item.transform.parent = null;
            if (item.GetComponent<ZRWheel>() != null)
                item.GetComponent<ZRWheel>().enabled = false;
            Vector3 pos = Random.insideUnitSphere * 3;
            // The force is scaled by mass, and its center is jittered within 3 units of the
            // vehicle so parts fly in varied directions.
            item.rigidbody.AddExplosionForce(force * item.rigidbody.mass, transform.position + pos, radius);
        }
        Vector3 rndp = Random.insideUnitSphere * 3;
        rigidbody.AddExplosionForce(bodyForce * rigidbody.mass, transform.position + rndp, radius);
    }

    /// <summary>
    /// Вызывается спавнер транспорта
    /// </summary>
    public void Restore()
    {
        for (int i = 0; i < explodableObjects.Count; i++)
        {
            GameObject obj = explodableObjects[i];
            if (obj.rigidbody != null)
                Destroy(obj.rigidbody);
            obj.collider.enabled = false;
            SetPosition(obj.transform, explodablePlaces[obj]);
        }
    }
}
