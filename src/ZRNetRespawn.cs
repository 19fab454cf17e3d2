/*
 * Marks a team's spawn position, drawn in the editor as a 10-unit sphere.
 */
using UnityEngine;

public class ZRNetRespawn : MonoBehaviour
{
	public int team = -1;

	private void OnDrawGizmos()
	{
		Gizmos.DrawSphere(transform.position, 10.0f);
	}
}
