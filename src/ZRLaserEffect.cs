/*
 * Draws a two-layer laser line from shootPoint and hides its object once activeTime runs out;
 * Shoot refills that timer, and ZRLaser reactivates the object. While activated, both layers pulse
 * in width, and the end point comes from a forward raycast or from the assigned target. That end
 * point is published in targetHitPosition for the firing module. When not activated, the line
 * collapses to zero length at shootPoint.
 */
using UnityEngine;

public class ZRLaserEffect: MonoBehaviour
{	
	public Transform shootPoint;
	public Transform target;
	public bool activated;
	
	public LineRenderer  InnerLaserLineRender;
	public LineRenderer  OuterLaserLineRender;
	
	public Color LaserBeamColor;
	
	public ZRValue innerLaserStartWidth = new ZRValue(1);
	public ZRValue innerLaserEndWidth = new ZRValue(1);
	public ZRValue outerLaserStartWidth = new ZRValue(1);
	public ZRValue outerLaserEndWidth = new ZRValue(1);
	public ZRValue activeTime = new ZRValue(1);
	
	public float thicknessSpeed = 1.0f;
	
	public bool offsetTexture = true;
	public float offsetSpeed = 5.0f;
	public bool lineSight = true;
	
	Vector3 laserStartPoint;	
	Vector3 laserEndPoint;
	
	Ray shootRay;
	RaycastHit hit;
	
	public Vector3 targetHitPosition;
	
	int dirInner = 1;
	int dirOuter = 1;
	
	void Update()
	{
		UpdateLaserBeam();			
	}

	public void Shoot()
	{
		activeTime.Refresh();
	}
	
	void UpdateLaserBeam()
	{
		// The rest of this frame still runs after deactivation; Update then stops until the object
		// is activated again.
		activeTime.current -= Time.deltaTime;
		if(activeTime.current < 0)
		{
			gameObject.SetActive(false);
		}
				
		laserStartPoint = shootPoint.position;
		
		if(activated)
		{	   			
			OuterLaserLineRender.SetColors(LaserBeamColor, LaserBeamColor);	
			InnerLaserLineRender.SetColors(LaserBeamColor, LaserBeamColor);			
			
			// Direction flips only at the limits of the start width, and the end width follows the
			// same direction. Because the check runs before the step, a width can pass max or min
			// by one step.
			if(dirInner > 0)
			{
				if(innerLaserStartWidth.current >= innerLaserStartWidth.max)
				{
					dirInner = - 1;
				}
			}
			else
			{
				if(innerLaserStartWidth.current <= innerLaserStartWidth.min)
				{
					dirInner = 1;
				}
			}
			
			if(dirOuter > 0)
			{
				if(outerLaserStartWidth.current >= outerLaserStartWidth.max)
				{
					dirOuter = - 1;
				}
			}
			else
			{
				if(outerLaserStartWidth.current <= outerLaserStartWidth.min)
				{
					dirOuter = 1;
				}
			}
			

			// For example, thicknessSpeed 1 at 50 frames per second changes each width by 0.02 per
			// frame.
			innerLaserStartWidth += dirInner * thicknessSpeed * Time.deltaTime;
			innerLaserEndWidth += dirInner * thicknessSpeed * Time.deltaTime;
			
			outerLaserStartWidth += dirOuter * thicknessSpeed * Time.deltaTime;
			outerLaserEndWidth += dirOuter * thicknessSpeed * Time.deltaTime;			
			
			

			InnerLaserLineRender.SetWidth(innerLaserStartWidth, innerLaserEndWidth);
			OuterLaserLineRender.SetWidth(outerLaserStartWidth, outerLaserEndWidth);
			
			if(!InnerLaserLineRender.enabled)
			{
				InnerLaserLineRender.enabled = true;
			}
			
			if(!OuterLaserLineRender.enabled)
			{
				OuterLaserLineRender.enabled = true;
			}			
		
		   	// With lineSight off and no target, the end stays at shootPoint, which gives a
		   	// zero-length beam.
		   	targetHitPosition = shootPoint.position;
			if(lineSight)
			{
				targetHitPosition = CheckLOSOnTarget();
			}
			else if(target != null)
			{
				targetHitPosition = target.position;	
			}			
						
			laserEndPoint = targetHitPosition;
		}
		else
		{
			if(InnerLaserLineRender.enabled)
			{
				InnerLaserLineRender.enabled = false;
			}
			
			if(OuterLaserLineRender.enabled)
			{
				OuterLaserLineRender.enabled = false;
			}
			
			laserEndPoint = laserStartPoint;			
		}
		
		
		if(offsetTexture)
		{	
			// Only the inner layer's texture scrolls, and its offset keeps growing with Time.time.
			float d = Time.time * offsetSpeed;
			InnerLaserLineRender.material.SetTextureOffset("_MainTex", new Vector2(-d,0));		
		}
		
		if(InnerLaserLineRender != null)
		{				
			InnerLaserLineRender.SetPosition(0, laserStartPoint);
			InnerLaserLineRender.SetPosition(1, laserEndPoint);
		}

		if(OuterLaserLineRender != null)
		{				
			OuterLaserLineRender.SetPosition(0, laserStartPoint);
			OuterLaserLineRender.SetPosition(1, laserEndPoint);
		}
	}
	
	Vector3 CheckLOSOnTarget()
	{
		// Casts up to 100 units forward. On a hit it records the hit transform as target;
		// otherwise it clears target and returns the point 100 units ahead.
		Vector3 endPoint = shootPoint.position + shootPoint.forward * 100;
		Vector3 endDir = shootPoint.forward;
			
		shootRay = new Ray(shootPoint.position, endDir);
		if(Physics.Raycast(shootRay ,out hit, 100.0f))
		{
			endPoint = hit.point;
			target = hit.transform;
		}
		else
		{
			target = null;
		}
		
		return endPoint;
	}	
}
