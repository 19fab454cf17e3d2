/*
 * Makes a wheel mesh follow its WheelCollider. Each frame it sits at the ground contact, or hangs
 * at full suspension in the air, spins by rpm and turns by the steer angle; its effect plays only
 * while grounded.
 */
using UnityEngine;

public class ZRWheel : MonoBehaviour
{
    public float wheelOffset = 0.1f;
    public WheelCollider wheel;
    public Vector3 wheelStartPos;
    public float rotation;

    ZRBuffPoint buffPoint;

    public int effect = 12;
    ParticleSystem eff;

    void Start()
    {
        if (wheel == null)
        {
            // Without an assigned collider, the parent collider with the same object name is used.
            var col = GetComponentsInParent<WheelCollider>();
            for (int i = 0; i < col.Length; i++)
            {
                if (col[i].name == name)
                {
                    wheel = col[i];
                    break;
                }
            }
        }
        wheelStartPos = transform.localPosition;
        wheelOffset = wheel.suspensionDistance;

        buffPoint = wheel.gameObject.AddComponent<ZRBuffPoint>();
        // Only the first id counts, so the anchor sits one unit below the collider.
        buffPoint.buffIds.Add(0);
        buffPoint.buffIds.Add(4);
        buffPoint.Init();

        if (effect > 0)
        {
            eff = ZREffects.Play(effect, -1, transform.position, transform.rotation).GetComponent<ParticleSystem>();
            eff.transform.SetParent(wheel.transform);
            eff.transform.localPosition = Vector3.zero;
        }
    }

    void Update()
    {
        WheelHit hit;
        Vector3 pos = transform.localPosition;
        if (wheel.GetGroundHit(out hit))
        {
            if (eff != null && eff.isPlaying == false)
            {
                eff.Play();
            }
            // The wheel drops by its height above the hit minus the radius, so the rim touches the
            // ground: a height of 0.5 with a radius of 0.4 lowers it by 0.1.
            pos.y -= Vector3.Dot(transform.position - hit.point, wheel.transform.up) - wheel.radius;
        }
        else
        {
            if (eff != null && eff.isPlaying == true)
            {
                eff.Stop();
            }
            pos.y = wheelStartPos.y - wheelOffset;
        }
        transform.localPosition = pos;

        // rpm times 360 over 60 gives degrees per second, so 60 rpm turns 360 degrees a second;
        // Repeat keeps the angle between 0 and 360.
        rotation = Mathf.Repeat(rotation + Time.deltaTime * wheel.rpm * 360f / 60f, 360f);
        transform.localRotation = Quaternion.Euler(rotation, wheel.steerAngle, 0f);
    }
}
