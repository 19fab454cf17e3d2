/*
 * Drives a wheeled car from the axis input. Each fixed step CalculateAxis turns the input into
 * throttle and steer. CarMove picks a brake torque and a speed-dependent steering range. BodyMove
 * then steers the castor wheels, pushes and turns the rigidbody while a driving wheel is grounded,
 * brakes the driving wheels and calls AntiRoll to right the body.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZRCar : ZRVehicle
{
    public Transform CoM, rayPoint;
    public List<WheelCollider> drivingWheels = new List<WheelCollider>();
    public List<WheelCollider> castorWheels = new List<WheelCollider>();
    public ZRValue steerAngle = new ZRValue(40f, 40f);
    public float bodyAngularForce = 2500f;
    public float zAlignForce = 0.01f;
    public float maxBrake = 150f;
    public float bodyForce = 1.3f;
    public float forwardForce = 1.1f;
    public float g = 10f;
    private Vector3 euler;
    private float z;
    private Vector3 vel;
    private float magnitude;
    private WheelHit hit;
    private Vector2 axRes = new Vector2();
    private float accel = 0f;
    private float steer = 0f;
    private float angle;
    private Vector3 zAxis = Vector3.back;
    /// <summary>
    /// Set to -1 while BackRoutine runs, which reverses both the push and the castor steering.
    /// </summary>
    private float sign = 1f;

    public override void Init()
    {
        if(rayPoint == null)
            rayPoint = transform;
        if(CoM != null)
            this.GetComponent<Rigidbody>().centerOfMass = CoM.localPosition;
        settings.Init();
    }

    void FixedUpdate()
    {
        if (destroyed)
            return;
        CalculateAxis();
        CarMove(axRes.x, axRes.y);
    }

    void CalculateAxis()
    {
        accel = 0f;
        steer = 0f;
        Vector3 direction = new Vector3(axis.x, 0f, axis.y);
        // Rough mode maps the stick directly, y to throttle and x to steer. Otherwise throttle is
        // the stick length and never negative, and steer is the ZRMath.AngleSigned value over the
        // steer range. A value of 20 with a range of 40 gives 0.5, which CarMove multiplies back
        // to 20.
        if (controlMode == ZRControlMode.Rough)
        {
            accel = Mathf.Clamp(axis.y, -1f, 1f);
            steer = Mathf.Clamp(axis.x, -1f, 1f);
        }
        else
        {
            accel = direction.magnitude;
            angle = ZRMath.AngleSigned(transform.forward, direction, Vector3.up);
            steer = Mathf.Clamp(angle / steerAngle, -1f, 1f);
        }
        axRes.Set(accel, steer);
    }

    void CarMove(float accel, float steer)
    {
        magnitude = GetComponent<Rigidbody>().velocity.magnitude;
        // The range shrinks linearly with speed: with max 40, min 20 and a speed setting of 20,
        // moving at 10 gives 40 - 10/20*20 = 30; above the speed setting it falls below min.
        steerAngle.current = (steerAngle.max - (magnitude / settings[ZRSetting.Speed].current * (steerAngle.max - steerAngle.min)));
        float currentBrake = 0f;
        float currentAccel = 0f;
        vel = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity); // convert world velocity to local car velocity required to check if we are reversing.
        if (Mathf.Abs(accel) > 0) //If accelorator is pressed
        {
            if (GetComponent<Rigidbody>().velocity.magnitude > settings[ZRSetting.Speed].current)
                currentBrake = maxBrake;
            else
                currentBrake = 0;
            if (Mathf.Sign(vel.z) != Mathf.Sign(accel) && Mathf.Abs(vel.z) > 0.1f) //if the direction of our velocity is not same as the direction we are facing car is reversing note- compare sign of velocity from world to force direction.
                currentBrake = maxBrake * 3;
            currentAccel = accel * settings[ZRSetting.Accelerate].current;
        }
        else//brakes
        {
            // Releasing the throttle applies full brake.
            currentBrake = maxBrake;
        }
        BodyMove(currentBrake, currentAccel, steer * steerAngle);
    }

    void BodyMove(float brakeC, float accelC, float steerAngle)
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        bool grounded = false;
        for (int i = 0; i < drivingWheels.Count; i++)
        {
            if (IsGrounded(drivingWheels[i]))
                grounded = true;
        }
        for (int i = 0; i < castorWheels.Count; i++)
        {
            castorWheels[i].steerAngle = sign * steerAngle;
        }
        if (grounded)
        {
            // Mathf.Sign returns 1 for zero, so yaw torque follows the steer angle even without
            // throttle.
            rb.AddTorque(0f, steerAngle * Mathf.Sign(accelC) * bodyAngularForce, 0f);
        }
        if (Mathf.Abs(accelC) > 0f)
        {
            if (grounded)
            {
                if (rb.velocity.magnitude < settings[ZRSetting.Speed].current)
                {
                    if (sign > 0f)
                    {
                        RaycastHit rch;
                        // A stopped car with an obstacle within 5 units ahead reverses for half a
                        // second; sign is -1 meanwhile, so no second routine starts.
                        if (rb.velocity.magnitude < 0.1f && Physics.Raycast(rayPoint.position, transform.forward, out rch, 5f))
                            StartCoroutine(BackRoutine(0.5f));
                    }
                    // Multiplying by mass makes bodyForce act as an acceleration whatever the
                    // mass.
                    rb.AddForce(transform.forward * sign * accelC * bodyForce * rb.mass, ForceMode.Force);
                }
            }
        }
        for (int i = 0; i < drivingWheels.Count; i++)
        {
            WheelCollider wc = drivingWheels[i];
            wc.brakeTorque = brakeC;
        }
        AntiRoll();
    }

    IEnumerator BackRoutine(float t)
    {
        sign = -1f;
        yield return new WaitForSeconds(t);
        sign = 1f;
        yield break;
    }

    void AntiRoll()
    {
        euler = transform.eulerAngles;
        z = euler.z;
        // Euler z runs from 0 to 360; this maps it to -180 to 180, so 350 becomes -10, a small
        // roll.
        if (z > 180f) z -= 360f;
        Rigidbody rb = GetComponent<Rigidbody>();
        // Rolls up to 10 degrees are left alone; beyond that an impulse torque about the back
        // axis, scaled by roll angle and mass, is applied.
        if (Mathf.Abs(z) > 10f)
            rb.AddRelativeTorque(zAxis * zAlignForce * z * rb.mass, ForceMode.Impulse);
    }

    bool IsGrounded(WheelCollider coll)
    {
        return coll.GetGroundHit(out hit);
    }
}
