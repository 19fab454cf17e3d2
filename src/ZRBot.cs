/*
 * Moves a bot by physics: each fixed step it turns toward the axis direction and adds velocity
 * along its facing plus a downward gravity term.
 */
using UnityEngine;

public class ZRBot : ZRVehicle
{
    public float angularSpeed = 100f;
    public float gravity = 10f;
    private Vector3 g;
    
    void Start()
    {
        g = Vector3.down * gravity;
    }

    void FixedUpdate()
    {
        if (destroyed)
            return;
        // A zero axis skips both torque and force.
        if(axis == Vector2.zero)
            return;
        Vector3 direction = new Vector3(axis.x, 0f, axis.y);
        Vector3 forward = transform.forward;
        rigidbody.AddTorque(0f, ZRMath.AngleSigned(forward, direction, Vector3.up), 0f, ForceMode.VelocityChange);
        rigidbody.AddForce(forward * settings[ZRSetting.Speed].current + g, ForceMode.VelocityChange);
    }

    public override void Death()
    {
        base.Death();
    }

    public override void Init()
    {

    }

    public override void Respawn()
    {
        base.Respawn();
    }
}
