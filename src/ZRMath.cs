using UnityEngine;

public static class ZRMath
{
	/// <summary>
	/// The angle in degrees from from to to around axis, signed the way a rotation about axis
	/// turns: with axis up, a target to the right gives a positive angle.
	/// </summary>
	public static float AngleSigned(Vector3 from, Vector3 to, Vector3 axis)
	{
		float sin = Vector3.Dot(axis, Vector3.Cross(from, to));
		return (float)System.Math.Atan2(sin, Vector3.Dot(from, to)) * Mathf.Rad2Deg;
	}
}
