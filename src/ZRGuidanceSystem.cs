/*
 * Chooses a target for a module's vehicle and turns a turret and cannon toward a point or a
 * direction. Start shares the game controller's allTargets list and finds the sibling module whose
 * owner Aiming reads, so Aiming depends on Start having run. Aiming returns the first usable
 * target in list order, not the nearest one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZRGuidanceSystem: MonoBehaviour 
{
#region Public variables
	public Transform turret;
	public Transform cannon;
		
	public int team = -1;
	
	public List<ZRCommonSettings> targets = new List<ZRCommonSettings>();

	#endregion
	
	#region Private variables
	
	private Vector2 forwXZ;
	private Vector2 dirXZ;

	private ZRModule module;
	#endregion
	
	#region Temp variables
	
	private ZRCommonSettings tmpTarget;
	private Transform tmpTargetTr;
	
	private Vector3 tmpCannonPos;
	private Vector3 tmpCannonForward;

	#endregion	
		
	void Start()
	{
		if(module == null)
		{
			module = GetComponent<ZRModule>();
		}
		
		// This assigns the shared list itself, so targets added to or removed from allTargets
		// later are seen here.
		targets = ZRGameController.instance.allTargets;		
	}
	
	public void Init(int team)
	{
		this.team = team;
	}
	
	void OnDestroy()
	{
	}

	public ZRCommonSettings Aiming()
	{
		if(cannon == null) return null;
						
		for(int i = 0; i < targets.Count; i++)
		{
			tmpTarget = targets[i];
			
			if(tmpTarget == null || tmpTarget.destroyed) continue;
			if(tmpTarget == module.owner.commonSettings) continue;
			
			tmpTargetTr = tmpTarget.transform;
			
			//проверяем команду
			if(tmpTarget.team != -1 && team == tmpTarget.team)
			{
				continue;
			}			
			
			tmpCannonPos = cannon.position;
			tmpCannonForward = cannon.forward;
	
			// Uses full 3D distance, so a difference in height counts toward the 30-unit limit.
			if(Vector3.Distance(tmpCannonPos, tmpTargetTr.position) > 30)
			{
				continue;
			}
			
			forwXZ.Set(tmpCannonForward.x, tmpCannonForward.z);

			Vector3 d = tmpTargetTr.position - tmpCannonPos;			
			dirXZ.Set(d.x, d.z);			
			
			return tmpTarget;
		}
		return null;
	}
	
	public void LookDirection(Vector3 direction)
	{
		RotateDirection(turret, direction);
		RotateDirection(cannon, direction);			
	}
	
	void RotateDirection(Transform tr, Vector3 direction)
	{
		Rotate(turret, direction, Vector3.up, 360, true);
		Rotate(cannon, direction, Vector3.right, 360, true);		
	}
	
	public void LookAt(Vector3 point)
	{
		Rotate(turret, point, Vector3.up);
		Rotate(cannon, point, Vector3.right, 30);
				
	}
		
	/// <summary>
	/// Aims tr along position (a point, or a direction when dir is true). It then keeps only the
	/// local Euler angle about axis, maps it to -180..180 and clamps it to plus or minus clamp. For
	/// example, a pitch of 340 becomes -20, which fits within LookAt's limit of 30.
	/// </summary>
	void Rotate(Transform tr, Vector3 position, Vector3 axis, float clamp = 360, bool dir = false)
	{
		if(tr == null) return;

		Vector3 d = (dir == false) ? position - tr.position : position;			
			
		tr.transform.rotation = Quaternion.LookRotation(d);					
		
		Vector3 c = tr.transform.localEulerAngles;
		
		float x = Vector3.Dot(c, axis);
		if(x > 180) x -= 360;			
		x = Mathf.Clamp(x, -clamp, clamp);			
		
		c = axis * x;
			
		tr.transform.localEulerAngles = c;
	}
}
