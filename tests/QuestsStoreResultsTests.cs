/*
 * Checks the quest map, timed events and keys, window stacking, the store, VIP accounts, battle
 * results, localisation and rank through the GameTest helpers. Dates are stored as seconds
 * comparable with Now(), so tests seed PlayerPrefs relative to it and Restart to see how the
 * hangar reads them.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestsStoreResultsTests : GameTest
{
	[Fact]
	public void TheMapShowsActsOfBoughtVehiclesAndTheSelectedQuest()
	{
		PlayerPrefs.SetInt("Expa", 500);
		PlayerPrefs.SetInt("Money", 3000);
		Do("click BtnNext");
		Do("click BtnBuy");
		// Unlocking and then buying vehicle 2 leaves its act, Act2, selected on the map.
		Do("click BtnBuy");
		OpenMap();
		Assert.True(Get<Toggle>("Act2").isOn);
		Do("click PointMain");
		Assert.Equal("Reach the points", Text("HintTitle"));
		Assert.Equal("Drive to both marked points.", Text("HintDescription"));
		Assert.Equal("qstReach", Get<Image>("HintIcon").sprite.name);
		Assert.Equal("100 200 - Easy", Text("HintExpa") + " " + Text("HintMoney") + " " + Text("HintKeys") + " " + Text("HintComplexity"));
		Assert.True(Get<Toggle>("HintCompleted1").isOn);
		// Its quest done, the point moves on to the next; the done quest no longer moves it.
		ZRTask first = ZRStaff.GetTask();
		first.End(1f);
		Assert.Equal("Destroy", Text("HintTitle"));
		first.Begin();
		first.End(1f);
		Assert.Equal("Destroy", Text("HintTitle"));
		Do("click PointEvent1");
		Assert.Equal("Hunt +", Text("HintTitle") + " " + Text("HintKeys"));

		Do("click BtnDeselect");
		Assert.False(Active("Hint"));
		Assert.False(Get<Toggle>("PointEvent1").isOn);
		Do("click Act1");
		Assert.Equal("Raider", Text("VehicleTitle"));
	}

	[Fact]
	public void EventsRenewRestoreAndCountDownAndKeysAccrue()
	{
		OpenMap();
		Assert.Equal("Hunt Hunt Hunt", Text("PointEvent1Title") + " " + Text("PointEvent2Title") + " " + Text("PointEvent3Title"));
		// Opening the map renews the events and stamps the event date within two seconds of now.
		Assert.InRange(PlayerPrefs.GetInt("DateEvent"), Now() - 2, Now());

		PlayerPrefs.SetInt("TaskPoint(1)_(1)", 3);
		PlayerPrefs.SetInt("DateEvent", Now() - 10);
		PlayerPrefs.SetInt("DateKeys", Now() - 250);
		PlayerPrefs.SetInt("Keys", 0);
		Restart();
		OpenMap();
		// An event date ten seconds old keeps the stored events with 17 to 20 seconds left on the
		// timer, and 250 seconds of key time accrue 2 keys.
		Assert.Equal("Damage Hunt", Text("PointEvent1Title") + " " + Text("PointEvent2Title"));
		Assert.StartsWith("00:00:", Text("EventsTimer"));
		Assert.InRange(int.Parse(Text("EventsTimer").Substring(6)), 17, 20);
		Assert.Equal("2", Text("Keys"));

		// Stored in the month before: its seconds lie ahead of this month's.
		System.DateTime last = System.DateTime.UtcNow.AddMonths(-1);
		int month = System.DateTime.DaysInMonth(last.Year, last.Month) * 86400;
		// Adding the previous month's length keeps the same elapsed times, so the timer matches
		// again and 2 more keys join the stored 2.
		PlayerPrefs.SetInt("DateEvent", Now() + month - 10);
		PlayerPrefs.SetInt("DateKeys", Now() + month - 250);
		Restart();
		OpenMap();
		Assert.InRange(int.Parse(Text("EventsTimer").Substring(6)), 17, 20);
		Assert.Equal("4", Text("Keys"));
	}

	[Fact]
	public void OpeningAWindowClosesTheOneBeforeAndEscapeClosesTheLast()
	{
		Assert.True(Active("WindowLogin"));
		Do("click BtnToBattle");
		Assert.True(Active("WindowGameModes"));
		Assert.False(Active("WindowLogin"));
		Do("click BtnQuests");
		Assert.True(Active("WindowMap"));
		Assert.False(Active("WindowGameModes"));
		Do("key Escape");
		Assert.False(Active("WindowMap"));
	}

	[Fact]
	public void AQuestPaidWithKeysIsRefusedWithoutKeysAndANegativeCostGivesKeys()
	{
		// No quest chosen yet: no battle.
		Assert.Null(ZRStaff.GetTask());
		ZRStaff.instance.ToBattle(2);
		Assert.Equal(0, Application.loadedLevel);
		PlayerPrefs.SetInt("DateKeys", Now());
		PlayerPrefs.SetInt("DateEvent", Now());
		PlayerPrefs.SetInt("TaskPoint(1)_(1)", 3);
		PlayerPrefs.SetInt("TaskPoint(1)_(2)", 4);
		// Damage costs a key, Hunt gives two.
		string[] points = { "PointEvent1", "PointEvent2", "PointEvent1" };
		// Expected keys after each run: Damage is refused with none and its quest stays unstarted;
		// Hunt adds 2; Damage then takes one, leaving 1.
		int[] keys = { 0, 2, 1 };
		for (int i = 0; i < points.Length; i++)
		{
			Restart();
			OpenMap();
			Do("click " + points[i]);
			Do("click BtnGo");
			Assert.Equal(keys[i], PlayerPrefs.GetInt("Keys"));
			Assert.Equal(i == 0 ? ZRTaskStatus.None : ZRTaskStatus.InProgress, ZRStaff.GetTask().status);
		}
	}

	[Fact]
	public void TheStoreListsItemsLeavesABuyUnpaidAndCreditsACompletedPurchase()
	{
		Do("click BtnStore");
		var items = Get<ZRWindowStore>("WindowStore").itemsStore;
		Assert.Equal(2, items.Count);
		ZRStoreItem vip = items[1];
		Assert.Equal("VIP for 3 days 2.99 USD 1", vip.title.text + " " + vip.price.text + " " + vip.currency.text + " " + vip.money.text);
		Assert.Equal("VIP for 3 days", vip.icon.sprite.name);

		// The buy button alone credits nothing; only CompletePurchase for a known item does, and
		// an id matching no item is ignored.
		Do("click BtnStoreBuy");
		Assert.Equal("0", Text("Money"));
		Unibiller.CompletePurchase(new PurchasableItem { Id = "com.company.game.unknown" });
		Assert.Equal("0", Text("Money"));
		Unibiller.CompletePurchase(Unibiller.AllPurchasableItems[0]);
		Assert.Equal("10000", Text("Money"));
		Unibiller.CompletePurchase(Unibiller.AllPurchasableItems[1]);
		Assert.Equal("VIP: 3d", Text("AccountInfo"));
		Assert.Equal(1, PlayerPrefs.GetInt("Account"));
	}

	[Fact]
	public void AVipAccountCountsDownAndReturnsToBaseWhenRunOut()
	{
		PlayerPrefs.SetInt("Account", 1);
		// A start two days and one hour ago, less thirty seconds, leaves 23h0m30s of the three VIP
		// days, shown as 23h0m; past three days the account reverts to base.
		PlayerPrefs.SetInt("AccountDate", Now() - 2 * 86400 - 3600 + 30);
		Restart();
		Assert.Equal("VIP: 23h0m", Text("AccountInfo"));

		PlayerPrefs.SetInt("AccountDate", Now() - 3 * 86400 - 1);
		Restart();
		Assert.Equal("Base account", Text("AccountInfo"));
		Assert.Equal(0, PlayerPrefs.GetInt("Account"));
	}

	[Fact]
	public void BattleResultsShowTheAwardLessTransportAndClosingCreditsItOnce()
	{
		Do("type LoginField Bob");
		Do("click BtnLoginOk");
		StartBattle();
		// Ninety-five seconds end the battle and return to the hangar with no combat, giving 50
		// experience and 80 money, and 1.5 times that for premium.
		EngineHost.Run(95);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal("0 0 0 0", Text("ResDamage") + " " + Text("ResFrags") + " " + Text("ResDestroy") + " " + Text("ResDeaths"));
		Assert.Equal("50 80", Text("ResExpa") + " " + Text("ResMoney"));
		Assert.Equal("Failed", Text("ResQuestResult"));
		Assert.Equal("75 120", Text("PremiumExpa") + " " + Text("PremiumMoney"));

		Do("click BtnResultOk");
		Assert.False(Active("WindowResult"));
		Do("key Escape");
		// The award is credited once, the battle count rises and weapon 0 gets its first
		// experience level.
		Assert.Equal("80 50 1", Text("Money") + " " + Text("Expa") + " " + Text("Battles"));
		Assert.True(Get<Toggle>("Weapon0Lv1").isOn);
	}

	[Fact]
	public void ACompletedQuestsRewardAndTheVipMultipliersJoinTheAward()
	{
		PlayerPrefs.SetInt("Account", 1);
		PlayerPrefs.SetInt("AccountDate", Now());
		Restart();
		StartBattle("PointSurvival");
		EngineHost.Run(65);
		Assert.Equal("Done", Text("ResQuestResult"));
		Assert.False(Active("ResQuestFail"));
		// Money is 330 plus 100 per frag; the VIP premium is 1.5 times that with integer division,
		// and experience uses the same multiplier truncated to an int.
		int money = 330 + 100 * int.Parse(Text("ResFrags"));
		Assert.Equal(money + " " + money * 3 / 2, Text("ResMoney") + " " + Text("PremiumMoney"));
		string vipExpa = ((int)(int.Parse(Text("ResExpa")) * 1.5f)).ToString();
		Assert.Equal(vipExpa, Text("PremiumExpa"));
		// With VIP the premium column is unblocked, and its amounts are what OK credits.
		Assert.True(Active("Blocker"));
		Assert.False(Active("PremiumBlocker"));
		Do("click BtnResultOk");
		Assert.Equal(money * 3 / 2 + " " + vipExpa, Text("Money") + " " + Text("Expa"));
	}

	[Fact]
	public void TextsFollowTheSystemLanguageEnglishByDefault()
	{
		Assert.Equal("Money", Text("MoneyCaption"));
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			// The culture is restored in finally so that later tests still see English.
			CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
			Restart();
			Assert.Equal("Деньги", Text("MoneyCaption"));
			Assert.Equal("Базовый аккаунт", Text("AccountInfo"));
		}
		finally
		{
			CultureInfo.CurrentUICulture = culture;
		}
	}

	[Fact]
	public void TheRankFollowsTheBattles()
	{
		PlayerPrefs.SetInt("Battles", 10);
		// A change of zero still refreshes the rank: 10 battles give Rookie, 11 give Soldier and
		// 5011 give Veteran.
		ZRPlayer.ChangeValue(ZRUserParam.Battles, 0);
		Assert.Equal("Rookie", Text("Rank"));
		ZRPlayer.ChangeValue(ZRUserParam.Battles, 1);
		Assert.Equal("Soldier", Text("Rank"));
		ZRPlayer.ChangeValue(ZRUserParam.Battles, 5000);
		Assert.Equal("Veteran", Text("Rank"));
	}
}
