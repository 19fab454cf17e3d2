/*
 * Turns keyboard, gamepad and on-screen joystick input into static events each frame. The movement
 * axis comes from the joystick while it is being dragged, otherwise from the Horizontal and
 * Vertical axes, and each configured action is polled using its enum name as a button name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZRInput : MonoBehaviour
{
	public ZRAction[] actions = new[] { ZRAction.Shoot, ZRAction.Alternative, ZRAction.Ability };

	private List<string> actionsNames = new List<string>();

	public static event OnActionHandler OnActionEvent = delegate{};
	public static event OnAxisHandler OnAxisEvent;

	private Vector2 axis = Vector3.zero;

	private bool fromJoy = false;

	/// <summary>
	/// Button names are cached once from the enum names, so the Input Manager must define buttons
	/// with exactly those names.
	/// </summary>
	void Awake()
	{
		for (int i = 0; i < actions.Length; i++)
		{
			actionsNames.Add(actions[i].ToString());
		}
		Subscribe();
	}

	void OnDestroy()
	{
		UnSubscribe();
	}

	private void Subscribe()
	{
		EasyJoystick.On_JoystickMove += OnGetJoysticks;
		EasyJoystick.On_JoystickMoveEnd += OnGetJoysticksEnd;
	}

	private void UnSubscribe()
	{
		EasyJoystick.On_JoystickMove -= OnGetJoysticks;
		EasyJoystick.On_JoystickMoveEnd -= OnGetJoysticksEnd;
	}

	/// <summary>
	/// Releasing the joystick zeroes the axis and hands control back to the keyboard axes on the
	/// next Update.
	/// </summary>
	private void OnGetJoysticksEnd(MovingJoystick move)
	{
		fromJoy = false;
		axis = Vector3.zero;

	}

	private void OnGetJoysticks(MovingJoystick move)
	{
		fromJoy = true;
		axis = move.joystickAxis;
	}

	void Update()
	{
		Axis();
		Actions();
	}

	private void Axis()
	{
		if (!fromJoy)
		{
			axis.Set(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
		}
		if (OnAxisEvent != null)
		{
			OnAxisEvent(axis);
		}
	}

	private void Actions()
	{
		for (int i = 0; i < actionsNames.Count; i++)
		{
			// A held button raises Down every frame; on the release frame GetButton is false and
			// only Up is raised.
			if (Input.GetButton(actionsNames[i]))
			{
				Action(actions[i], ZRActionMode.Down);
			}
			if (Input.GetButtonUp(actionsNames[i]))
			{
				Action(actions[i], ZRActionMode.Up);
			}
		}
	}

	public static void Action(ZRAction action, ZRActionMode mode = ZRActionMode.Down)
	{
		OnActionEvent(action, mode);
	}

	IEnumerator ActionFixedUpdate()
	{
		yield return new WaitForFixedUpdate();
	}
}

public delegate void OnActionHandler(ZRAction action, ZRActionMode mode);

public delegate void OnAxisHandler(Vector2 axis);
