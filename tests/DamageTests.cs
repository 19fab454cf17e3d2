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

		Player().SetTeam(1);
		enemy.SetTeam(1);
		player.Change(ZRSetting.HP, -10, ZRDamageType.None, enemy);
		Assert.Equal(hp, player.currentSettings[ZRSetting.HP].current);

		enemy.SetTeam(999);
		player.currentSettings[ZRSetting.Armor] = null;
		player.Change(ZRSetting.HP, -10, ZRDamageType.None, enemy);
		Assert.Equal(hp - 10, player.currentSettings[ZRSetting.HP].current);
		Assert.False(player.destroyed);

		player.Change(ZRSetting.HP, -hp, ZRDamageType.None, enemy);
		Assert.True(player.destroyed);
		Assert.True(Player().destroyed);
	}
}
