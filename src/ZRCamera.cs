/*
 * Keeps the camera rig at its target's position every frame and does nothing while no target is
 * set. It subscribes to ZRInput actions in Awake and removes the handler in OnDestroy, so a
 * destroyed camera stays off the event.
 */
using UnityEngine;

public class ZRCamera : MonoBehaviour 
{
    public static ZRCamera instance;
    public Transform target;
    public Camera mCamera;

    void Awake()
    {
        instance = this;
        ZRInput.OnActionEvent += OnActionReaction;

        mCamera = GetComponentInChildren<Camera>();
    }

    

    void OnDestroy()
    {
        ZRInput.OnActionEvent -= OnActionReaction;
    }

    public void OnActionReaction(ZRAction action, ZRActionMode mode)
    {
        if (mode != ZRActionMode.Up) return;
        if (action != ZRAction.Shoot) return;
    }

    void Update()
    {
        if (target == null) return;
        transform.position = target.transform.position;
    }

    public static void SetTarget(Transform target)
    {
        instance.target = target;
    }
}
