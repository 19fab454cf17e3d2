/*
 * Exercises battle scenes through the GameTest helpers: StartBattle loads a battle, Do feeds axes,
 * clicks and keys, and EngineHost.Run or Frame advances simulated time before assertions read the
 * scene, PlayerPrefs and network properties. The steps share the player from Player() and the bots
 * from Bot(x, z), so the order of input changes and time steps decides what each check sees.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleWorldTests : GameTest
{
	[Fact]
	public void RespawnButtonMovesThePlayerToARespawnAfterItsCooldown()
	{
		StartBattle();
		// Two seconds of forward driving move the player away from the spawn, so the later
		// teleport to near the origin can be told apart.
		Do("axes 0 1");
		EngineHost.Run(2);
		Do("axes 0 0");
		var button = Get<Button>("BtnRespawn");
		Assert.False(button.interactable);
		Assert.InRange(Get<Image>("RespawnBar").fillAmount, 0.6f, 0.8f);

		// Eight more seconds end the cooldown; the player is still past z = 10, so only the click
		// returns it to within 0.5 of the origin, and the click locks the button again.
		EngineHost.Run(8);
		Assert.True(button.interactable);
		Assert.True(Player().transform.position.z > 10);
		Do("click BtnRespawn");
		Assert.True(Player().transform.position.magnitude < 0.5f);
		Assert.False(button.interactable);
	}

	[Fact]
	public void PickupsChangeSettingsAndStartATimedBuffButBotsTakeNone()
	{
		StartBattle();
		// The bot at (0, 52) is next to the HP pickup, which stays active, so bots do not collect
		// pickups.
		var bot = Bot(0, 52);
		EngineHost.Run(0.1f);
		Assert.True(Active("BonusHP"));
		Object.Destroy(bot.gameObject);

		ZRVehicle p = Player();
		// Base values are read first so the buffs can be checked as speed × 1.5 and damage × 2.
		float speed = p.settings[ZRSetting.Speed].current, damage = p.slotModules[ZRBattleSlot.Main].settings[ZRSetting.Damage].max;
		Do("axes 0 1");
		EngineHost.Run(5);
		Do("axes 0 0");
		Assert.Equal(speed * 1.5f, p.settings[ZRSetting.Speed].current, 3);
		Assert.Equal(damage * 2, p.slotModules[ZRBattleSlot.Main].settings[ZRSetting.Damage].max, 3);
		Assert.False(Active("BonusSpeed") || Active("BonusDamage") || Active("BonusHP"));

		EngineHost.Run(8);
		Assert.Equal(speed, p.settings[ZRSetting.Speed].current, 3);

		// Weighted drops, three bonuses weighted 1 each: not only the last one drops.
		for (int i = 0; i < 3; i++)
		{
			// RemoveAt(3) leaves three bonuses, each weighted 1; the frame lets the bot initialise
			// before the player's 100-point hit kills it.
			var drops = Bot(-60 + 20 * i, -40).GetComponent<ZRBonusSystem>();
			drops.randomType = ZRRandomType.Weight;
			drops.bonuses.RemoveAt(3);
			drops.bonuses.ForEach(b => b.probability = 1);
			EngineHost.Frame();
			drops.GetComponent<ZRCommonSettings>().Change(ZRSetting.HP, -100, ZRDamageType.None, p);
		}
		// Three speed drops from equal weights would mean the roll always picks the last entry.
		Assert.NotEqual(3, Object.FindObjectsOfType<ZRBonus>().Count(b => b.name == "BonusSpeed(Clone)"));
	}

	[Fact]
	public void APeriodicBuffTakesHPEachStepWithItsEffectAtTheBuffPoint()
	{
		StartBattle();
		var bot = Bot(-20, -10);
		EngineHost.Run(1);
		// The trailing 3 adds a periodic buff to the 10-point hit, leaving 50 HP and one effect
		// under the bot's buffPoint child.
		bot.commonSettings.Change(ZRSetting.HP, -10, ZRDamageType.Explosion, Player(), 3);
		EngineHost.Run(0.1f);
		Assert.Equal(50, bot.settings[ZRSetting.HP].current);
		Assert.Equal("buffPoint", bot.GetComponentsInChildren<ParticleSystem>().Single().transform.parent.name);

		EngineHost.Run(6);
		// Six seconds give five ticks, each keeping 95% of the HP: 50 × 0.95^5 ≈ 38.69; the effect
		// is gone once the buff ends.
		Assert.Equal(50 * 0.95f * 0.95f * 0.95f * 0.95f * 0.95f, bot.settings[ZRSetting.HP].current, 2);
		Assert.Empty(bot.GetComponentsInChildren<ParticleSystem>());
	}

	[Fact]
	public void HPBarsFollowAndShowDamageAndTheGuidanceAimsAtTheNearestEnemy()
	{
		StartBattle();
		ZRVehicle p = Player();
		var turret = p.GetComponentsInChildren<ZRModule>().First(m => m.name == "Turret");
		Assert.True(p.hpBar.gameObject.activeSelf);
		Assert.False(turret.GetComponent<LineRenderer>().enabled);

		p.commonSettings.currentSettings[ZRSetting.Armor] = null;
		// With armor cleared the 30 points land in full, and the expected 0.75 fill makes them a
		// quarter of the bar.
		p.commonSettings.Change(ZRSetting.HP, -30, ZRDamageType.None);
		Do("axes 0 1");
		EngineHost.Run(0.5f);
		Assert.Equal("-30", p.hpBar.text.text);
		Assert.Equal(0.75f, p.hpBar.sprite.fillAmount, 3);

		Do("axes 0 0");
		// Placed 10 to the right and 10 ahead, the bot lies near a 45-degree yaw, which is checked
		// loosely as 20 to 70.
		var bot = Bot(p.transform.position.x + 10, p.transform.position.z + 10);
		Assert.False(bot.hpBar.gameObject.activeSelf);
		EngineHost.Run(1);
		float aim = Quaternion.LookRotation(bot.transform.position - turret.transform.position).eulerAngles.y;
		Assert.InRange(turret.transform.eulerAngles.y - aim, -3, 3);
		Assert.InRange(aim, 20, 70);
		Assert.True(turret.GetComponent<LineRenderer>().enabled);
		Assert.True(bot.hpBar.gameObject.activeSelf);
		Assert.True(((RectTransform)bot.hpBar.transform).anchoredPosition.x > ((RectTransform)p.hpBar.transform).anchoredPosition.x + 50);
	}

	[Fact]
	public void AFailConditionFailsTheQuestAndAnotherQuestsTargetsAndReactorsHide()
	{
		PlayerPrefs.SetInt("DateEvent", Now());
		PlayerPrefs.SetInt("TaskPoint(1)_(1)", 2);
		Restart();
		StartBattle("PointEvent1");
		Assert.Equal(2, ZRStaff.GetTask().id);
		Assert.False(Active("Gate"));
		Assert.Empty(Object.FindObjectsOfType<ZRTaskTarget>());

		// Each death is followed by six seconds for the respawn; only the third death meets the
		// fail condition.
		for (int i = 0; i < 3; i++)
		{
			Assert.False(Active("TaskFailed"));
			Player().commonSettings.Death();
			EngineHost.Run(6);
		}
		Assert.True(Active("TaskFailed"));
		Assert.False(Get<Toggle>("TaskDone").isOn);
		Assert.Equal("0|2", Text("TaskNeed"));
	}

	[Fact]
	public void ATournamentGoesOnlineListsFragsAndDeathsAndEndsWithItsResultsInTheHangar()
	{
		Do("type LoginField Neo");
		Do("click BtnLoginOk");
		OpenMap();
		Do("click PointTournament");
		Do("click BtnGo");
		Do("click BtnGo");
		Assert.Equal(3, PlayerPrefs.GetInt("Mode"));
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal("Tournament", Text("StoryTitle"));
		// After one second the connection is up and level 1 is loaded, and the room, the player's
		// properties and the spawn point all reflect team 0.
		EngineHost.Run(1);
		Assert.NotNull(ZRConnector.instance);
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(Active("StoryTitle"));
		Assert.Equal(ZRPlayerMode.Multiplayer, ZRGameController.instance.playerMode);
		Assert.Equal(1, PhotonNetwork.room.customProperties["map"]);
		Assert.Equal("Neo", PhotonNetwork.player.customProperties["login"]);
		Assert.Equal(0, PhotonNetwork.player.customProperties["team"]);
		Assert.Equal("Neo(I)", Player().name);
		Assert.Equal(0, Player().team);
		Assert.Equal(GameObject.Find("Respawn0").transform.position, Player().transform.position);
		Assert.NotNull(ZRStageController.instance);
		Assert.Single(Object.FindObjectsOfType<ZRCar>());

		Do("press Shoot");
		Assert.Equal("98", Text("AmmoShoot"));
		Do("key Escape");
		Assert.Equal("Neo", Text("NetLogin"));
		Assert.Equal("0", Text("NetFrags"));
		var bot = Bot(-20, -50, "Enemies/Bot01");
		EngineHost.Frame();
		bot.commonSettings.Change(ZRSetting.HP, -100, ZRDamageType.None, Player());
		Assert.Equal(1, PhotonNetwork.player.customProperties["frags"]);
		Assert.Equal("1", Text("NetFrags"));
		Player().commonSettings.Death(bot);
		EngineHost.Frame();
		Assert.Equal(1, PhotonNetwork.player.customProperties["deaths"]);
		Assert.Equal("1", Text("NetDeaths"));
		// The connection drops, so the player leaves the room: the reopened list has no row.
		Do("click BtnCloseStats");
		PhotonNetwork.Disconnect();
		Do("key Escape");
		Assert.False(Active("NetLogin"));

		Do("click BtnToHangar");
		EngineHost.Frame();
		Assert.Equal(0, Application.loadedLevel);
		Assert.False(PhotonNetwork.connected);
		// The results read 100 damage, 1 frag, 0 destroyed, 1 death and a done quest; clicking OK
		// then credits 270 experience and 680 money.
		Assert.Equal("100 1 0 1 Done", Text("ResDamage") + " " + Text("ResFrags") + " " + Text("ResDestroy") + " " + Text("ResDeaths") + " " + Text("ResQuestResult"));
		Assert.Equal("270 680", Text("ResExpa") + " " + Text("ResMoney"));
		Do("click BtnResultOk");
		Assert.Equal("680 270", Text("Money") + " " + Text("Expa"));
	}

	[Fact]
	public void WaterLiftsAndSlowsABodyUntilItLeaves()
	{
		StartBattle();
		var crate = new GameObject("Crate");
		crate.transform.position = new Vector3(30, 0.5f, 30);
		Build.Box(crate, Vector3.one);
		var body = crate.AddComponent<Rigidbody>();
		// Half a second after the crate is placed at y = 0.5, the water sets a drag of 2 and
		// pushes it up; 1.5 seconds later it has left the water and the drag is 0.
		EngineHost.Run(0.5f);
		Assert.Equal(2, body.drag);
		Assert.True(body.velocity.y > 0 && crate.transform.position.y > 0.5f);

		EngineHost.Run(1.5f);
		Assert.Equal(0, body.drag);
	}

	[Fact]
	public void TheRoadAndASelectedTreeSettleOnTheGroundAndTheFPSCounterShows()
	{
		StartBattle();
		Assert.All(Get<MeshFilter>("Road").mesh.vertices, v => Assert.Equal(-1.95f, v.y, 3));
		Do("select Tree");
		Assert.Equal(new Vector3(-20, 0, 20), GameObject.Find("Tree").transform.position);
		// Sunk to y = -5 and selected again, the tree is raised back to -1.
		GameObject.Find("Tree").transform.position = new Vector3(-20, -5, 20);
		Do("select Tree");
		Assert.Equal(-1, GameObject.Find("Tree").transform.position.y);

		EngineHost.Run(2);
		Assert.Contains("FPS: 60.00", GUI.Labels);
	}
}
