using UnityEngine;

public static class ZRMath
{
	/// <summary>
	/// The angle in degrees from from to to around axis, signed the way a rotation about axis
	/// turns: with axis up, a target to the right gives a positive angle.
	/// </summary>
	public static float AngleSigned(Vector3 from, Vector3 to, Vector3 axis)
	{
		// The cross product of from and to, read along the axis, gives the sine side.
		float cx = from.y * to.z - from.z * to.y;
		float cy = from.z * to.x - from.x * to.z;
		float cz = from.x * to.y - from.y * to.x;
		float sin = axis.x * cx + axis.y * cy + axis.z * cz;
		float cos = Vector3.Dot(from, to);
		return (float)(System.Math.Atan2(sin, cos) * 180.0 / System.Math.PI);
	}
}
