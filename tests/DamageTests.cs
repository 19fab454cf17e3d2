/*
 * Checks the damage rules on ZRCommonSettings: a bare prop with only these settings is destroyed
 * at zero HP, a teammate's hit is ignored, and an enemy's hits lower HP until the vehicle dies.
 */
using UnityEngine;
using Xunit;

public class DamageTests : GameTest
{
	[Fact]
	public void AVehicleLosesHPToAnEnemyNotToATeammateAndDiesAtZero()
	{
		StartBattle();
		ZRCommonSettings player = Player().commonSettings;
		var enemy = Bot(50, 50);
		EngineHost.Frame();
		float hp = player.currentSettings[ZRSetting.HP].current;

		// A destructible prop: these settings and no vehicle.
		var prop = Build.Box(new GameObject("Crate"), Vector3.one).gameObject.AddComponent<ZRCommonSettings>();
		prop.currentSettings[ZRSetting.HP] = new ZRValue(10);
		prop.Change(ZRSetting.HP, -10, ZRDamageType.None, Player());
		Assert.True(prop.destroyed);
		Assert.True(Active("Effect3(Clone)"));

		Player().SetTeam(1);
		enemy.SetTeam(1);
		player.Change(ZRSetting.HP, -10, ZRDamageType.None, enemy);
		Assert.Equal(hp, player.currentSettings[ZRSetting.HP].current);

		enemy.SetTeam(999);
		// Armor is cleared so the 10-point hit lands in full; a hit equal to the remaining HP then
		// marks both the settings and the vehicle destroyed.
		player.currentSettings[ZRSetting.Armor] = null;
		player.Change(ZRSetting.HP, -10, ZRDamageType.None, enemy);
		Assert.Equal(hp - 10, player.currentSettings[ZRSetting.HP].current);
		Assert.False(player.destroyed);

		player.Change(ZRSetting.HP, -hp, ZRDamageType.None, enemy);
		Assert.True(player.destroyed);
		Assert.True(Player().destroyed);
	}
}
