/*
 * Base class for equipment a vehicle can pick up and trigger. Start multiplies in table settings,
 * adds a buff point on the first fire point, creates a laser line for Default slots and turns RPM
 * into a cooldown. Subscribe attaches the module to its owner and picks the input source: local
 * input for an own or unsynced vehicle, or the sync's replayed actions for a remote copy.
 * OnActionReaction checks ammo, press mode, action and cooldown, chooses a fire point, starts the
 * cooldown, forwards the action, spends ammo and calls the subclass's Use. FixedUpdate runs the
 * cooldown and ammo refill and turns the guidance system, while the Aiming coroutine picks a
 * target every half second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Decides which fire point each use comes from.
/// </summary>
public enum PointsMode
{
	Random,
	Alternately,
	Together
}

public abstract class ZRModule : ZRPickItem
{
	public int id;
	public Sprite icon;
	public PointsMode pointsMode;
	public Transform[] points;
	public ZRGuidanceSystem guidanceSystem;
	
	public ZRCommonSettings target;
	
	public ZRAction action = ZRAction.Shoot;
	public ZRBattleSlot slot;

	public ZRSettings settings = new ZRSettings();
	public int useEffect;
	public string useSound = "Rifle";
	public int hitEffect;
	public string hitSound = "Ricochet";
	public int buffId = -1;
	public ZRDamageType damageType;
	
	public ZRVehicle owner;
	private ZRBuffPoint buffPoint;

	/// <summary>
	/// The cooldown between uses: current counts down in FixedUpdate and is refreshed on every use.
	/// </summary>
	protected ZRValue rate = new ZRValue();
	/// <summary>
	/// The owner's current buffed settings, reloaded on every buff change so that subclasses can
	/// scale their effect.
	/// </summary>
	protected ZRSettings koefs = new ZRSettings();

	/// <summary>
	/// Index into points, or -1 in Together mode.
	/// </summary>
	protected int pointCurrent;

	/// <summary>
	/// True when actions come from the network sync instead of local input; UnSubscribe uses it to
	/// detach from the right event.
	/// </summary>
	private bool net;
	private ZRNetworkSync sync;
	protected AudioSource audioSourceUse;
	private LineRenderer lineRenderer;

	private bool subscribed;

	public override void Start()
	{
		// Only Default and Unique slots are multiplied by the table entry at id, and only when
		// ZRStaff exists.
		if(slot == ZRBattleSlot.Default || slot == ZRBattleSlot.Unique)
		{
			if(ZRStaff.instance != null)
			{
				ZRSettings setts = ZRStaff.GetModules()[id].GetSettings();
				setts.Init();
				settings.Multyply(setts);
			}
		}
		// Needs at least one point; the buff point is set up with the three buff ids added below.
		buffPoint = points[0].gameObject.AddComponent<ZRBuffPoint>();
		buffPoint.buffIds.Add(2);
		buffPoint.buffIds.Add(3);
		buffPoint.buffIds.Add(5);
		buffPoint.Init();
		
		if(slot == ZRBattleSlot.Default && lineRenderer == null)
		{
			lineRenderer = gameObject.AddComponent<LineRenderer>();
			lineRenderer.SetVertexCount(2);
			lineRenderer.useWorldSpace = true;
			lineRenderer.material = ZRGameController.instance.laserMaterial;
			lineRenderer.SetColors(ZRGameController.instance.laserStartColor, ZRGameController.instance.laserEndColor);
			lineRenderer.SetWidth(ZRGameController.instance.laserStartWidth, ZRGameController.instance.laserEndWidth);
		}
		
		UpdateRate();
		
		base.Start();
	}

	private void UpdateRate()
	{
		// Turns RPM into seconds per use: 600 RPM gives 60/600 = 0.1 s. If RPM is not above zero,
		// rate keeps its earlier value.
		float t = settings[ZRSetting.RPM].max;
		if(t > 0) rate = new ZRValue(60/t);
		
		settings.Init();
	}

	void OnDestroy()
	{
		UnSubscribe();
	}

	public void Subscribe(ZRVehicle owner, ZRNetworkSync sync)
	{
		// Blocks a second subscription, which would attach the handler twice.
		if(subscribed)
		{
			Debug.Log("Already Subscribed!!!");
			return;
		}

		subscribed = true;
		
		// Default slots call Refresh on Cage and Unique slots call Reset.
		if(slot == ZRBattleSlot.Default) settings[ZRSetting.Cage].Refresh();
		else if(slot == ZRBattleSlot.Unique) settings[ZRSetting.Cage].Reset();

		this.owner = owner;
		this.sync = sync;
		audioSourceUse = owner.audio;
		
		if(guidanceSystem != null)
		{
			guidanceSystem.Init(owner.team);
		}
		
		// An unsynced or own vehicle reads local input; a remote copy replays the actions its sync
		// receives.
		if(sync == null || sync.photonView.isMine)
		{
			ZRInput.OnActionEvent += OnActionReaction;
			net = false;
		}
		else
		{
			sync.OnActionEvent += OnActionReaction;
			net = true;
		}
		
		owner.commonSettings.OnBuffStatusChangedEvent += OnBuffStatusChangedReaction;
		// Runs once now so koefs match the owner before any buff event fires.
		OnBuffStatusChangedReaction();
		
		// Stops any earlier aiming loop, and any other coroutine on this component, before
		// starting a new one.
		StopAllCoroutines();
		StartCoroutine(Aiming(0.5f));
	}
	
	private void OnBuffStatusChangedReaction()
	{
		if(owner == null) return;
		
		owner.commonSettings.UpdateCurrentSettings(false);
		koefs = owner.commonSettings.currentSettings;
		koefs.Init();
	}
	
	public virtual void UnSubscribe()
	{
		subscribed = false;
		
		if(net == false)
		{
			ZRInput.OnActionEvent -= OnActionReaction;
		}
		else
		{
			sync.OnActionEvent -= OnActionReaction;
		}
		
		if(owner != null)
		{
			owner.commonSettings.OnBuffStatusChangedEvent -= OnBuffStatusChangedReaction;
		}
		
		// Reloads koefs one last time when an owner is still set.
		OnBuffStatusChangedReaction();
	}

	public void FixedUpdate()
	{
		// Only the vehicle the game controller currently controls draws the laser.
		if(owner == ZRGameController.GetController())
		{
			Laser();
		}
		
		Rotate();
		UpdateSettings();
	}
	
	public override void GetIt(ZRVehicle vehicle)
	{
		vehicle.InstallModule(this);
		
		Debug.Log(name.SetFormating("color:magenta") + " GetIt!");
	}

	private void UpdateSettings()
	{
		if(rate.current > 0) rate.current -= Time.fixedDeltaTime;
		
		// Reduction is a percent of Cage max per second: Reduction 10 with max 50 adds 5 per
		// second until the value peaks.
		if(settings[ZRSetting.Reduction].current > 0)
		{
			ZRValue value = settings[ZRSetting.Cage];
			if(value.peaked == false)
			{
				value.current += settings[ZRSetting.Reduction].current*value.max*0.01f*Time.fixedDeltaTime;
			}
			
			if(value.peaked == true) value.Refresh();
		}
	}

	IEnumerator Aiming(float t)
	{
		while(true)
		{
			yield return new WaitForSeconds(t);
			
			if(guidanceSystem == null) continue;
			ZRCommonSettings nTarget = guidanceSystem.Aiming();
			
			// Only the local or unsynced side shows HP bars, but every copy keeps the target for
			// turning.
			if(sync == null || (sync != null && sync.photonView.isMine))
			{
				if(target != nTarget && target != null)
				{
					target.ShowHP(false);
				}
				
				if(nTarget != null)
				{
					nTarget.ShowHP(true);
				}
			}
		
			target = nTarget;
		}
	}

	private void Laser()
	{
		if(lineRenderer == null)
		{
			return;
		}
		
		if(target != null)
		{			
			lineRenderer.enabled = true;
			

			lineRenderer.SetPosition(0, points[0].transform.position);
			// The beam runs 15 units along the first point's forward, and only while there is a
			// target.
			lineRenderer.SetPosition(1, points[0].transform.position + points[0].transform.forward*15);
			
		}
		else
		{
			lineRenderer.enabled = false;
		}
	}

	private void Rotate()
	{
		if(guidanceSystem == null) return;

		if(target == null)
		{
			if(owner != null)
			{
				guidanceSystem.LookDirection(owner.transform.forward);
			}
		}
		else guidanceSystem.LookAt(target.transform.position + Vector3.up*2);
	}

	public void OnActionReaction(ZRAction action, ZRActionMode mode)
	{
		// A use that costs ammo needs Cage above its minimum and enough left: Cage 3 with Spending
		// 5 gives -2 and is refused.
		if(settings[ZRSetting.Spending].current != 0)
		{
			if(settings[ZRSetting.Cage].minimum) return;
			if(settings[ZRSetting.Cage].current - settings[ZRSetting.Spending].current < 0) return;
		}
		
		if(mode != ZRActionMode.Down) return;
		if(this.action != action) return;

		if(rate > 0) return;
		
		switch(pointsMode)
		{
		case PointsMode.Random:
			pointCurrent = Random.Range(0, points.Length);
			break;
		case PointsMode.Alternately:
			// Steps through the points and wraps: with 3 points, index 2 goes to 3 and is reset to
			// 0.
			pointCurrent ++;
			if(pointCurrent > points.Length-1) pointCurrent = 0;
			break;
		case PointsMode.Together:
			pointCurrent = -1;
			break;
		}
		
		rate.Refresh();
		// The action is forwarded before the ammo is spent, so the remote copy sees it through its
		// sync event.
		if(sync != null) sync.OnActionReaction(action, mode);
		if(settings[ZRSetting.Spending].current != 0) settings[ZRSetting.Cage].current -= settings[ZRSetting.Spending].current;
		
		Perform();
	}
	
	public void ChangeSettings(ZRSettings setts, ZRSetMode mode)
	{
		setts.Init();
		settings.Koef(setts);
		
		// Rate is recomputed only when the incoming set contains RPM.
		if(setts.Contains(ZRSetting.RPM)) UpdateRate();
	}
	
	public abstract void Use(ZRCommonSettings target);

	private void Perform()
	{
		ZRSounds.PlayForce(audioSourceUse, useSound);
		Use(target);
	}
	
	public void OnTargetReaction(ZRCommonSettings target)
	{
		this.target = target;
	}
}
