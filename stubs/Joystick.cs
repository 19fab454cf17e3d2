// Stand-in for the EasyTouch touch joystick (EasyJoystick, MovingJoystick), written from what the
// game's scripts use: static move events that the host raises as a finger would.
using UnityEngine;

public class MovingJoystick
{
    public Vector2 joystickAxis;
}

public class EasyJoystick : MonoBehaviour
{
    public delegate void JoystickMoveHandler(MovingJoystick move);
    public static event JoystickMoveHandler On_JoystickMove, On_JoystickMoveEnd;

    static EasyJoystick() { EngineHost.OnReset += () => { On_JoystickMove = null; On_JoystickMoveEnd = null; }; }

    // Host calls.
    public static void Move(Vector2 axis)
    {
        if (On_JoystickMove != null) On_JoystickMove(new MovingJoystick { joystickAxis = axis });
    }

    public static void MoveEnd()
    {
        if (On_JoystickMoveEnd != null) On_JoystickMoveEnd(new MovingJoystick());
    }
}
