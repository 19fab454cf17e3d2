/*
 * Moving water volume: it bobs between its start height and offset below it at speed units per
 * second, applies a vertical force to each rigidbody inside the trigger, scaled by gravity, force
 * and depth, and sets their drag on entry and exit.
 */
using UnityEngine;

public class ZRWater : MonoBehaviour
{
	public ForceMode mode = ForceMode.Force;
	
	private float maxBorder = 0;
	
	private float minBorder = 0;
	
	public float force = -1500f;
	
	public float drag = 2f;
	
	public float minY = 0.25f;
	
	public float offset = 5f;
	
	public float speed = 1f;
	
	private int dir = -1;
	
	void Start()
	{
		maxBorder = transform.position.y;
		minBorder = maxBorder - offset;
		dir = -1;
	}
	
	void FixedUpdate()
	{
		var pos = transform.position;
		pos.y += dir * speed * Time.fixedDeltaTime;
		if (pos.y < minBorder)
		{
			pos.y = minBorder;
			dir = 1;
		}
		if (pos.y > maxBorder)
		{
			pos.y = maxBorder;
			dir = -1;
		}
		rigidbody.MovePosition(pos);
	}
	
	void OnTriggerStay(Collider coll)
	{
		if (coll.rigidbody != null)
		{
			// An object whose top is 0.5 below the water's top gets half strength, 1 or more below
			// gets full strength, and near or above the surface gets minY.
			float ncoef = Mathf.Clamp(collider.bounds.max.y - coll.bounds.max.y, minY, 1f);
			coll.rigidbody.AddForce(Vector3.up * Physics.gravity.y * force * ncoef, mode);
		}
	}
	
	void OnTriggerEnter(Collider coll)
	{
		if (coll.rigidbody != null)
		{
			coll.rigidbody.drag = 2f;
		}
	}
	
	void OnTriggerExit(Collider coll)
	{
		if (coll.rigidbody != null)
		{
			coll.rigidbody.drag = 0f;
		}
	}
}
