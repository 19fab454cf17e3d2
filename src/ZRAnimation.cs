/*
 * Plays the run, idle and death clips of the child Animation on layers 1, 0 and 2, scales the run
 * clip with rigidbody speed, and switches to the death clip when the vehicle reports the Death
 * state.
 */
using UnityEngine;

public class ZRAnimation : MonoBehaviour
{
    private Animation animation;
    public ZRVehicle vehicle;
    public float walkFactor = 0.1f;
    public string run = "run";
    public string death = "death_1";
    public string idle = "idle_1";

    void Start()
    {
        animation = GetComponentInChildren<Animation>();
        animation[run].layer = 1;
        animation[death].layer = 2;
        if(idle != string.Empty)
        {
            animation[idle].layer = 0;
            animation[idle].normalizedTime = 1f;
            animation.Play(idle);
        }
        animation.Play(run);
        vehicle = GetComponent<ZRVehicle>();
        vehicle.OnVehicleStateEvent += OnVehicleStateReaction;
    }

    void Update()
    {
        if(vehicle == null)
            return;
        if(vehicle.destroyed)
            return;
        Walk(rigidbody.velocity.magnitude);
    }

    void Walk(float speed)
    {
        // Clip speed follows body speed, so 10 units per second times walkFactor 0.1 gives normal
        // speed; the run weight fades to 1 while moving and to 0 when stopped.
        animation[run].speed = speed * walkFactor;
        animation.Blend(run, speed > 0 ? 1 : 0, 0.2f);
    }

    void OnVehicleStateReaction(ZRVehicleState state)
    {
        if(state == ZRVehicleState.Death)
        {
            animation.Play(death);
            animation.Blend(death, 1, 0.2f);
        }
    }
}
