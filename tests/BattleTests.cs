/*
 * Battle behaviour is tested end to end through the GameTest helpers. Do sends a scripted input
 * such as a click, key axes, joystick or button press. EngineHost.Run advances the game by the
 * given seconds, and EngineHost.Frame advances it by one frame. PlayerPrefs set before Restart
 * choose the vehicle, experience and money. Player, Bot and HP let each test place vehicles and
 * read their health.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : GameTest
{
	static int Muzzles(Transform point)
	{
		return point.GetComponentsInChildren<ParticleSystem>().Length;
	}

	[Fact]
	public void ToBattleBeginsTheQuestShowsItsStoryAndATapStartsTheBattle()
	{
		OpenMap();
		Do("click PointMain");
		Do("click BtnGo");
		EngineHost.Frame();
		// The battle scene is level 1, and Mode 2 is what the map's Go button stores.
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(2, PlayerPrefs.GetInt("Mode"));
		Assert.Equal(ZRTaskStatus.InProgress, ZRStaff.GetTask().status);
		Assert.Equal("Reach the points", Text("StoryTitle"));
		Assert.False(Active("Single(Clone)"));

		// The story screen holds the battle back until this tap.
		Do("tap");
		Assert.False(Active("StoryTitle"));
		Assert.True(Active("Single(Clone)") && Active("Statistic(Clone)"));
		Assert.Equal(3, ZRGameController.instance.resps.Length);
	}

	[Fact]
	public void TheStageTimerCountsDownTurnsRedBeepsAndEndsInTheHangar()
	{
		StartBattle();
		Build.Box(new GameObject("Crate"), Vector3.one).gameObject.AddComponent<ZRCommonSettings>(); // a prop, no vehicle
		ZRVehicle player = Player();
		Assert.Equal(GameObject.Find("Respawn-1").transform.position, player.transform.position);
		Assert.Same(player.transform, ZRCamera.instance.target);
		EngineHost.Run(1);
		// After Run(1) the timer shows 1:29, so the stage runs 1:30. After 84 more seconds, 85
		// have passed, 0:05 is left, and the text has turned red.
		Assert.Equal("1:29", Text("Timer"));
		Assert.Equal(Color.white, Get<Text>("Timer").color);

		EngineHost.Run(84);
		Assert.Equal("0:05", Text("Timer"));
		Assert.Equal(Color.red, Get<Text>("Timer").color);
		Assert.Contains(AudioSource.Played, c => c.name == "Beep");
		// Six more seconds take the clock past zero, 91 seconds in all. The game then goes back to
		// level 0, the hangar, with the result window shown.
		EngineHost.Run(6);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Active("WindowResult"));
	}

	[Fact]
	public void DrivingByKeysAndJoystickToBothPointsCompletesTheQuestSwitchesItsReactorOffAndCutsTheStage()
	{
		StartBattle();
		ZRVehicle player = Player();
		Transform tyre = player.GetComponentInChildren<ZRWheel>().transform;
		EngineHost.Run(2);
		Assert.Equal("Drive to both marked points.", Text("TaskDescription"));
		Assert.Equal("0|2", Text("TaskNeed"));
		Assert.Equal("Point1", Text("TaskPoint"));
		Assert.Equal("Warm: 40", Text("TaskDistance"));
		Do("axes 0 1");
		EngineHost.Run(4);
		Assert.True(player.transform.position.z > 35);
		Assert.Equal(player.transform.position, GameObject.Find("CameraRig").transform.position);
		// A spinning tyre shows in its local x angle.
		Assert.NotEqual(0, tyre.localEulerAngles.x);
		Assert.Equal("1|2", Text("TaskNeed"));

		// The joystick steers left towards the second point, which lies at negative x.
		Do("joy -1 0");
		EngineHost.Run(1);
		Assert.Equal("Point2", Text("TaskPoint"));
		Assert.True(Active("Gate"));
		Assert.False(Get<Toggle>("TaskDone").isOn);
		EngineHost.Run(5);
		Assert.True(player.transform.position.x < -25);
		Assert.Equal("2|2", Text("TaskNeed"));
		Assert.True(Get<Toggle>("TaskDone").isOn);
		Assert.False(Active("Gate"));
		Assert.Empty(Object.FindObjectsOfType<ZRTaskTarget>());
		// Finishing the quest cuts the stage down to five seconds, whatever time was left.
		Assert.Equal("0:05", Text("Timer"));
		Do("joy end");
		Do("axes 0 0");
		EngineHost.Run(2);
		// With both inputs released, two seconds bring the car below 3 units per second.
		Assert.True(player.rigidbody.velocity.magnitude < 3);
	}

	[Fact]
	public void PressingOnAgainstAnObstacleBacksTheCarAway()
	{
		StartBattle();
		// A bot six units ahead blocks the way. Holding forward into it must leave the player
		// behind its start, below z = -0.5.
		Bot(0, 6);
		Do("axes 0 1");
		EngineHost.Run(0.5f);
		Assert.True(Player().transform.position.z < -0.5f);
	}

	[Fact]
	public void ABotSpawnsOnTeam999WaitsAtHomeAndComesForThePlayerInVisionRange()
	{
		StartBattle();
		// The first bot spawns within these eight seconds.
		EngineHost.Run(8);
		ZRBot bot = Assert.Single(Object.FindObjectsOfType<ZRBot>());
		Assert.Equal(999, bot.team);
		Assert.Equal("GameController", bot.transform.parent.name);
		Assert.Equal(new Vector3(0, 0, 80), bot.transform.position);

		Do("axes 0 1");
		// Three seconds forward bring the player within the bot's vision range. The bot then
		// leaves its home at z = 80.
		EngineHost.Run(3);
		Do("axes 0 0");
		EngineHost.Run(6);
		Assert.True(bot.transform.position.z < 79);

		// A change of -100 HP kills a 60 HP bot, and six seconds later a second bot exists.
		bot.commonSettings.Change(ZRSetting.HP, -100, ZRDamageType.None, Player());
		EngineHost.Run(6);
		Assert.Equal(2, Object.FindObjectsOfType<ZRBot>().Length);
	}

	[Fact]
	public void OnAHardQuestTougherBotsFollowThePlayerFromBeyondVisionRange()
	{
		StartBattle("PointEvent1");
		EngineHost.Run(12);
		ZRBot bot = Assert.Single(Object.FindObjectsOfType<ZRBot>());
		// A hard quest's bot has 120 HP, twice the 60 of an ordinary bot, and it leaves home
		// without the player coming near.
		Assert.Equal(120, HP(bot));
		Assert.True(bot.transform.position.z < 75);
	}

	[Fact]
	public void ShootFiresByInputAndScreenButtonAtItsRateFromPointsInTurnOrTogether()
	{
		// Vehicle 2 carries its gun on two main mounts.
		PlayerPrefs.SetInt("Vehicle(2)_State", 2);
		PlayerPrefs.SetInt("Vehicle", 2);
		Restart();
		StartBattle();
		ZRModule gun = Player().slotModules[ZRBattleSlot.Main];
		Transform[] turret = GameObject.Find("Turret").GetComponent<ZRModule>().points;
		Do("press Shoot");
		Do("press Shoot");
		Assert.Equal("98", Text("AmmoShoot"));
		// Two presses fire the gun's mounts in turn, while the turret fires from both of its
		// points at once.
		Assert.Equal(new[] { 0, 1 }, gun.points.Select(Muzzles));
		Assert.Equal(new[] { 1, 1 }, turret.Select(Muzzles));

		Do("click BtnShoot");
		EngineHost.Run(1);
		Do("click BtnShootUp");
		int shots = gun.points.Sum(Muzzles);
		// Holding the screen button for one second fires about six shots. Firing in turn keeps the
		// two points within one shot of each other.
		Assert.InRange(shots, 5, 7);
		Assert.InRange(Muzzles(gun.points[0]) - Muzzles(gun.points[1]), -1, 1);
		Assert.Equal(Muzzles(turret[0]), Muzzles(turret[1]));
		EngineHost.Run(1);
		// No shot follows the release of the button.
		Assert.Equal(shots, gun.points.Sum(Muzzles));

		// Both copies fire, and neither once the vehicle is destroyed.
		var guns = Player().GetComponentsInChildren<ZRMachineGun>().Where(m => m.slot == ZRBattleSlot.Main).ToArray();
		Assert.Equal(new[] { shots, shots }, guns.Select(g => g.points.Sum(Muzzles)));
		Player().commonSettings.Death();
		Do("press Shoot");
		Assert.Equal(new[] { shots, shots }, guns.Select(g => g.points.Sum(Muzzles)));
	}

	[Fact]
	public void AnEmptyCageRefusesTheShieldUntilReductionFillsItThenItArmorsAndReflectsOnlyAnAttacker()
	{
		// The experience and money pay for the upgrades that the clicks below buy and apply before
		// the battle.
		PlayerPrefs.SetInt("Expa", 100);
		PlayerPrefs.SetInt("Money", 100);
		Restart();
		Do("click BtnPlus");
		EngineHost.Run(1);
		Do("click BtnAccelerate");
		Do("click TglAbility");
		StartBattle();
		ZRVehicle player = Player();
		player.slotModules[ZRBattleSlot.Unique].pointsMode = PointsMode.Together;
		ZRValue armor = player.slotModules[ZRBattleSlot.Unique].settings[ZRSetting.Armor];
		Do("press Ability");
		// Pressed at once, the cage is still empty, so the vehicle's armour does not take the
		// shield's value.
		Assert.NotEqual(armor.max, player.settings[ZRSetting.Armor].max);

		EngineHost.Run(10);
		// Ten seconds fill the cage to 100, and using the ability empties it to 0.
		Assert.Equal("100", Text("AmmoAbility"));
		Do("press Ability");
		Assert.Equal("0", Text("AmmoAbility"));
		Assert.Equal(armor.max, player.settings[ZRSetting.Armor].max);

		EngineHost.Run(1.1f);
		ZRVehicle bot = Bot(60, 60);
		EngineHost.Frame();
		float hp = HP(player), botHp = HP(bot);
		player.commonSettings.Change(ZRSetting.HP, -20, ZRDamageType.None, bot);
		// Of the 20 damage from the bot, the shielded player loses 10 and the attacking bot 5.
		Assert.Equal(10, hp - HP(player));
		Assert.Equal(5, botHp - HP(bot));
		EngineHost.Run(4);
		// Four seconds later the shield has ended.
		Assert.NotEqual(armor.max, player.settings[ZRSetting.Armor].max);

		// A bonus heals with no performer to reflect onto while the shield is on.
		EngineHost.Run(5.5f);
		Assert.Equal("100", Text("AmmoAbility"));
		Do("axes 0 1");
		Do("press Ability");
		Assert.Equal("0", Text("AmmoAbility"));
		// Driving forward with the shield on, the player picks the HP bonus up within 4.8 seconds,
		// and it disappears.
		EngineHost.Run(4.8f);
		Assert.False(Active("BonusHP"));
	}

	[Fact]
	public void TheMachineGunRayHitsTheBotAheadSometimesWithACriticalStrike()
	{
		StartBattle();
		Player().slotModules[ZRBattleSlot.Main].useEffect = -1; // a gun with no muzzle effect
		ZRVehicle bot = Bot(3, 6);
		bot.settings[ZRSetting.HP] = new ZRValue(1000);
		var hits = new List<float>();
		bot.commonSettings.OnSettingChangeEvent += (s, delta, by) => hits.Add(-delta);
		EngineHost.Run(0.5f);
		for (int i = 0; i < 10; i++)
		{
			Do("press Shoot");
			EngineHost.Run(0.5f);
		}
		// Ordinary hits fall between 8 and 12, and critical ones at double that, 16 to 24. Ten
		// shots should give at least one of each.
		Assert.Contains(hits, h => h >= 8 && h <= 12);
		Assert.Contains(hits, h => h >= 16 && h <= 24);
	}

	[Fact]
	public void ARocketExplodesOnTheTargetAndDamagesOnlyWhatIsAroundIt()
	{
		Do("click TglWeapon1");
		StartBattle();
		// The far bot stands well beyond the blast, to the left of the player, while the near bot
		// stands three units from the target.
		ZRVehicle target = Bot(6, 14), near = Bot(9, 16), far = Bot(-8, 14);
		EngineHost.Run(0.6f);
		Do("press Shoot");
		Assert.True(Active("Rocket(Clone)"));
		var rocket = Object.FindObjectOfType<ZRRocket>();
		// The rocket flies along the way it faces.
		Assert.True(Vector3.Dot(rocket.rigidbody.velocity.normalized, rocket.transform.forward) > 0.999f);
		EngineHost.Run(1);
		Assert.False(Active("Rocket(Clone)"));
		Assert.True(HP(target) < 60 && HP(near) < 60);
		Assert.Equal(60, HP(far));
	}

	[Fact]
	public void APickedUpBombExplodesWhenABotTouchesIt()
	{
		StartBattle();
		Assert.False(Active("BtnAlt"));
		Do("axes 0 1");
		// Driving 1.8 seconds and then waiting reaches the bomb pickup, which shows the
		// alternative button.
		EngineHost.Run(1.8f);
		Do("axes 0 0");
		EngineHost.Run(2.5f);
		Assert.True(Active("BtnAlt"));
		Player().slotModules[ZRBattleSlot.Additional].pointsMode = PointsMode.Together;
		Do("press Alternative");
		// One press lays a bomb and leaves 2 in stock.
		Assert.Equal("2", Text("AmmoAlt"));
		ZRBomb bomb = Object.FindObjectOfType<ZRBomb>();
		Do("axes 0 1");
		EngineHost.Run(1);
		Do("axes 0 0");
		Assert.True(bomb != null);

		Vector3 at = bomb.transform.position;
		// Bots placed on the bomb, five units from it, and twelve units away.
		ZRVehicle hit = Bot(at.x, at.z), near = Bot(at.x + 4, at.z - 3), far = Bot(at.x - 12, at.z);
		EngineHost.Run(0.1f);
		Assert.True(bomb == null);
		Assert.True(HP(hit) < 60 && HP(near) < 60);
		Assert.Equal(60, HP(far));
		// The player's own bomb leaves the player at full HP.
		Assert.Equal(120, HP(Player()));
	}

	[Fact]
	public void TheLaserBeamBurnsTheBotItPointsAt()
	{
		Do("click TglWeapon2");
		StartBattle();
		ZRVehicle bot = Bot(5, 9);
		Do("click BtnShoot");
		EngineHost.Run(1);
		Do("click BtnShootUp");
		ZRLaserEffect beam = Object.FindObjectOfType<ZRLaserEffect>();
		Assert.Same(bot.transform, beam.target);
		// One second of beam takes more than 24 of the bot's 60 HP.
		Assert.True(HP(bot) < 60 - 24);
	}

	// Once the cage has filled, the ability fired hits the bot beside the player and spares the far one.
	static void AbilityHitsOnlyTheBotInRange(int ability)
	{
		Assert.Equal(ability, Player().slotModules[ZRBattleSlot.Unique].id);
		EngineHost.Run(10);
		Vector3 at = Player().transform.position;
		// The near bot is about 7 units off the player, and the far bot 40 units off.
		ZRVehicle near = Bot(at.x + 5, at.z + 5), far = Bot(at.x, at.z + 40);
		Do("press Ability");
		EngineHost.Run(6);
		Assert.True(HP(near) < 60);
		Assert.Equal(60, HP(far));
	}

	[Fact]
	public void TheTanksStormHitsOnlyBotsInRange()
	{
		PlayerPrefs.SetInt("Expa", 600);
		PlayerPrefs.SetInt("Money", 3100);
		Restart();
		// These clicks choose and equip the vehicle whose unique ability has id 5, which the
		// helper then checks.
		Do("click BtnNext");
		Do("click BtnBuy");
		Do("click BtnBuy");
		Do("click BtnPlus");
		EngineHost.Run(1);
		Do("click BtnAccelerate");
		StartBattle();
		AbilityHitsOnlyTheBotInRange(5);
	}

	[Fact]
	public void TheExplosionGeneratorPickedUpOnTheMapHitsOnlyBotsInRange()
	{
		StartBattle();
		// Three seconds of steering right reach the generator pickup, which puts ability 6 into
		// the unique slot.
		Do("joy 1 0");
		EngineHost.Run(3);
		Do("joy end");
		AbilityHitsOnlyTheBotInRange(6);
	}

	[Fact]
	public void ABotKilledByThePlayerCountsDropsABonusFallsApartAndIsRemoved()
	{
		StartBattle();
		ZRVehicle bot = Bot(20, 20);
		var target = bot.gameObject.AddComponent<ZRTaskTarget>();
		// Marking the bot as a target of quest 1 makes its death count towards that quest.
		target.taskId = 1;
		target.deactivateOnComplete = false;
		EngineHost.Run(0.5f);
		bot.commonSettings.Change(ZRSetting.HP, -100, ZRDamageType.None, Player());
		EngineHost.Frame();
		var stats = Player().commonSettings.statistic.parameters;
		Assert.Equal(1, stats[ZRStatisticParam.Frags]);
		// The Damage statistic counts the full 100 of the change, not just the bot's 60 HP.
		Assert.Equal(100, stats[ZRStatisticParam.Damage]);
		Assert.Equal("1|2", Text("TaskNeed"));
		Assert.Contains(Object.FindObjectsOfType<ZRBonus>(), b => b.name == "BonusHP(Clone)");
		Assert.True(Active("Effect3(Clone)"));
		// On death, at least one exploding part is detached from the bot.
		Assert.Contains(bot.GetComponent<ZRExploder>().explodableObjects, p => p.transform.parent == null);
		Assert.True(bot.GetComponentInChildren<Animation>()["death_1"].enabled);

		EngineHost.Run(3.1f);
		// The collider is switched off after about three seconds, and the bot is removed about
		// eight seconds after its death.
		Assert.False(bot.collider.enabled);
		EngineHost.Run(5);
		Assert.True(bot == null);
	}

	[Fact]
	public void ARammedPlayerDamagesTheBotCountsDestroyedCannotFireAndRespawnsAfterTheCountdown()
	{
		StartBattle();
		ZRVehicle player = Player(), bot = Bot(0, 16);
		// Starting at 5 HP lets a single ram destroy the player.
		player.settings[ZRSetting.HP].current = 5;
		var hits = new List<float>();
		player.commonSettings.OnSettingChangeEvent += (s, delta, by) => hits.Add(-delta);
		Do("axes 0 1");
		// The loop stops on the frame the player is destroyed, and it allows up to 200 frames.
		for (int i = 0; i < 200 && !player.destroyed; i++) EngineHost.Frame();
		Do("axes 0 0");
		var stats = player.commonSettings.statistic.parameters;
		Assert.True(HP(bot) < 60);
		// The light bot's ram takes little from the heavier player.
		Assert.InRange(hits[0], 1, 4);
		Assert.True(stats[ZRStatisticParam.Damage] >= 60 - HP(bot));
		// The respawn countdown starts at 4.
		Assert.Equal("4", Text("RespawnTimer"));
		Assert.Equal(1, stats[ZRStatisticParam.Deaths]);
		Assert.Equal(1, stats[ZRStatisticParam.Destroy]);
		Do("press Shoot");
		// A destroyed vehicle cannot fire, so the ammo stays at 100.
		Assert.Equal("100", Text("AmmoShoot"));

		EngineHost.Run(4);
		Assert.Equal("0", Text("RespawnTimer"));
		Assert.True(player.destroyed);
		EngineHost.Run(1);
		// The player respawns between four and five seconds after the countdown began, at full 120
		// HP near the origin.
		Assert.False(player.destroyed);
		Assert.Equal(120, HP(player));
		Assert.True(player.transform.position.magnitude < 0.1f);
		Do("press Shoot");
		Assert.Equal("98", Text("AmmoShoot"));
	}
}
