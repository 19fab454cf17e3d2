/*
 * Drives the hangar scene through the GameTest helpers, checking login, resources, vehicle
 * browsing, buying, level-up timers, weapon choice and slot upgrades. The assertions read both the
 * UI texts and the PlayerPrefs keys those screens persist to. Restart reloads with the stored
 * prefs, so several tests seed PlayerPrefs first and then restart to see how the hangar reads them
 * back.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class HangarTests : GameTest
{
	[Fact]
	public void LoginWindowOpensFirstStoresTheLoginAndStaysClosedWithTheFieldsFilledNextStart()
	{
		Assert.True(Active("WindowLogin"));
		Do("type LoginField Bob");
		Do("type PasswordField pw");
		// With the save toggle on, the password is kept in PlayerPrefs. After a restart the login
		// window stays closed and the field is refilled; turning the toggle off again clears the
		// password and stores save as 0.
		Do("click TglSave");
		Do("click BtnLoginOk");
		Assert.False(Active("WindowLogin"));
		Assert.Equal("Bob", Text("Login"));
		Assert.Equal("pw", PlayerPrefs.GetString("password"));

		Restart();
		Assert.False(Active("WindowLogin"));
		Assert.Equal("Bob", Text("Login"));
		Do("click BtnLogin");
		Assert.Equal("pw", Get<InputField>("PasswordField").text);
		Do("click TglSave");
		Do("click BtnLoginOk");
		Assert.Equal("", PlayerPrefs.GetString("password"));
		Assert.Equal(0, PlayerPrefs.GetInt("save"));
	}

	[Fact]
	public void LoginScreenFillsTheFieldsStoresTheLoginAndLoadsTheFirstMap()
	{
		PlayerPrefs.SetString("login", "Ann");
		ZRLogin login = null;
		// Scene 2 is built by hand with the login component and its fields, whose change callbacks
		// push the typed text into the component before Login loads level 1.
		EngineHost.AddScene(2, () =>
		{
			login = Build.Obj("Login").AddComponent<ZRLogin>();
			login.loginField = Build.Field(login.transform, "LoginField", s => login.UpdateLogin());
			login.passwordField = Build.Field(login.transform, "PasswordField", s => login.UpdatePassword());
			login.saveToggle = Build.Toggle(login.transform, "TglSave", on => login.UpdateSaver());
		});
		EngineHost.LoadScene(2);
		EngineHost.Frame();
		Assert.Equal("Ann", Get<InputField>("LoginField").text);
		Do("type LoginField Bob");
		Do("type PasswordField pw");
		Do("click TglSave");
		login.Login();
		EngineHost.Frame();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("Bob", PlayerPrefs.GetString("login"));
		Assert.Equal("pw", PlayerPrefs.GetString("password"));
	}

	[Fact]
	public void ResourcesAreStoredAndShownAndAChangeBelowZeroIsRefusedShowingWhatIsNeeded()
	{
		Assert.True(ZRPlayer.ChangeValue(ZRUserParam.Money, 70));
		Assert.Equal("70", Text("Money"));
		// A change that would go below zero is refused and leaves the balance as it was; 100 − 70
		// gives the 30 shown as needed.
		Assert.False(ZRPlayer.ChangeValue(ZRUserParam.Money, -100));
		Assert.Equal(70, PlayerPrefs.GetInt("Money"));
		Assert.Equal("30", Text("NeedValue"));
		Assert.Equal("Money", Get<Image>("NeedIcon").sprite.name);
		Assert.True(Active("BtnToBank"));

		// An experience shortfall shows the same window, but without the bank button.
		Assert.False(ZRPlayer.ChangeValue(ZRUserParam.Expa, -5));
		Assert.Equal("Need (Experience):", Text("NeedKey"));
		Assert.Equal("Expa", Get<Image>("NeedIcon").sprite.name);
		Assert.False(Active("BtnToBank"));
	}

	[Fact]
	public void BrowsingWrapsSkipsTheDisabledVehicleAndShowsTheChoice()
	{
		PlayerPrefs.SetInt("Vehicle(0)_Module(Main)", 2);
		// From the default vehicle, Next reaches the locked Tank, which offers Buy instead of
		// battle.
		Do("click BtnNext");
		Assert.Equal("Tank", Text("VehicleTitle"));
		Assert.Equal("Heavy armour.", Text("Description"));
		Assert.Equal("500", Text("Cost"));
		Assert.True(Active("Locker"));
		Assert.True(Active("BtnBuy"));
		Assert.False(Active("ToBattle"));
		Assert.True(Active("ModelVehicle02"));

		// Next wraps to vehicle 0, stores it and shows its seeded weapon 2; Prev from there passes
		// the disabled vehicle and lands back on the Tank.
		Do("click BtnNext");
		Assert.Equal("Scout", Text("VehicleTitle"));
		Assert.Equal(0, PlayerPrefs.GetInt("Vehicle"));
		Assert.True(Get<Toggle>("TglWeapon2").isOn);
		Assert.True(Active("ModelLaser"));
		Assert.True(Active("BtnToBattle"));
		Assert.False(Active("BtnBuy"));

		Do("click BtnPrev");
		Assert.Equal("Tank", Text("VehicleTitle"));
	}

	[Fact]
	public void BuyingUnlocksForExpaBuysForMoneyAndStartsTheLevelUpTimer()
	{
		PlayerPrefs.SetInt("Expa", 400);
		PlayerPrefs.SetInt("Money", 3000);
		Do("click BtnNext");
		// 400 experience is too little, so the resources window opens; with 600 the unlock leaves
		// 100, so it costs 500, and the 3000-money buy then empties the balance.
		Do("click BtnBuy");
		Assert.True(Active("WindowResources"));
		Assert.True(Active("Locker"));
		Assert.Equal(400, PlayerPrefs.GetInt("Expa"));

		ZRPlayer.ChangeValue(ZRUserParam.Expa, 200);
		Do("click BtnBuy");
		Assert.Equal("100", Text("Expa"));
		Assert.False(Active("Locker"));
		Assert.True(Active("CostMoney"));
		Assert.Equal("3000", Text("Cost"));

		Do("click BtnBuy");
		Assert.Equal("0", Text("Money"));
		Assert.False(Active("BtnBuy"));
		Assert.Equal((int)ZRItemState.Bought, PlayerPrefs.GetInt("Vehicle(2)_State"));

		// The level-up spends the last 100 experience; after 1.1 seconds about ten seconds remain
		// and the level is still 0.
		Do("click BtnPlus");
		Assert.Equal("0", Text("Expa"));
		Assert.False(Active("BtnPlus"));
		EngineHost.Run(1.1f);
		Assert.Matches("00:00:(09|10)", Text("Duration"));
		Assert.Equal("0", Text("LevelValue"));
	}

	[Fact]
	public void ALevelUpTimerThatRanOutLevelsUpASlotLevelAddsASlotAndTheLastMakesItUpgraded()
	{
		PlayerPrefs.SetInt("Vehicle(1)_Level", 3);
		// Restart gets the level-up key for level 3 and three days, and the level-up is expected
		// to be complete on load: level 4, HP × 1.3, one slot, and the Upgraded state with no
		// further level-up.
		Restart("Vehicle(1)_LevelUp(3)", 3 * 86400);
		EngineHost.Run(1.1f);
		Assert.Equal("4", Text("LevelValue"));
		Assert.True(Get<Toggle>("Level4").isOn);
		Assert.Equal("1.3 (+30%)", Text("SettingHP"));
		Assert.Equal("80", Text("TransportCost"));
		Assert.Equal(4, PlayerPrefs.GetInt("Vehicle(1)_Level"));
		Assert.Equal(1, PlayerPrefs.GetInt("Vehicle(1)_Slots"));
		Assert.True(Active("Slot0"));
		Assert.False(Active("Slot1"));
		Assert.Equal((int)ZRItemState.Upgraded, PlayerPrefs.GetInt("Vehicle(1)_State"));
		Assert.False(Active("BtnPlus"));
	}

	[Fact]
	public void HurryingALevelUpPaysMoneyOrIsRefusedWithoutIt()
	{
		PlayerPrefs.SetInt("Expa", 100);
		PlayerPrefs.SetInt("Money", 50);
		// Hurrying costs 100 money: with 50 it is refused and the resources window opens; after 50
		// more are added it is paid down to 0 and level 1 is reached at once.
		Do("click BtnPlus");
		EngineHost.Run(1.1f);
		Assert.Equal("100", Text("AccelerateCost"));
		Do("click BtnAccelerate");
		Assert.True(Active("WindowResources"));
		Assert.Equal("0", Text("LevelValue"));

		ZRPlayer.ChangeValue(ZRUserParam.Money, 50);
		Do("click BtnAccelerate");
		Assert.Equal("0", Text("Money"));
		Assert.Equal("1", Text("LevelValue"));
		Assert.False(Active("LockerUpgrade"));
		Assert.True(Active("BtnPlus"));
	}

	[Fact]
	public void NearItsEndALevelUpOffersAVideoThatLevelsUpOnlyWhenWatchedToTheEnd()
	{
		// Restarting with the level-up key and 6 puts the level-up near its end, so hurrying
		// becomes a video: a Skipped result leaves level 0 and only a Finished one levels up.
		Restart("Vehicle(1)_LevelUp(0)", 6);
		EngineHost.Run(1.1f);
		Assert.Equal("Watch video", Text("AccelerateCost"));
		Do("click BtnAccelerate");
		Advertisement.SetReady(ShowResult.Skipped);
		Do("click BtnAccelerate");
		Assert.Equal("0", Text("LevelValue"));

		Advertisement.SetReady(ShowResult.Finished);
		Do("click BtnAccelerate");
		Assert.Equal("1", Text("LevelValue"));
		Assert.True(Active("Ability"));
		Assert.Equal(4, PlayerPrefs.GetInt("Vehicle(1)_Module(Unique)"));
	}

	[Fact]
	public void LevelUpWindowShowsTheCurrentLevelUp()
	{
		Do("click BtnLevelUpInfo");
		Assert.Equal("1", Text("LvlLevel"));
		Assert.Equal("Level up!", Text("LvlText"));
		Assert.Equal("Ability", Text("LvlTitle"));
		Assert.Equal("Installs the vehicle's ability.", Text("LvlDescription"));
		Assert.Equal("00:00:10", Text("LvlDuration"));
		Assert.Equal("luUniq", Get<Image>("LvlIcon").sprite.name);
	}

	[Fact]
	public void TheChosenWeaponAndAbilityAreStoredShownAndGivenToTheBattleVehicle()
	{
		PlayerPrefs.SetInt("Vehicle(1)_Level", 1);
		PlayerPrefs.SetInt("Vehicle(1)_Module(Unique)", 4);
		Restart();
		Do("click TglWeapon1");
		Assert.Equal(1, PlayerPrefs.GetInt("Vehicle(1)_Module(Main)"));
		Assert.True(Active("ModelRocketLauncher"));
		Assert.False(Active("ModelMachineGun"));
		Do("click TglAbility");
		// Clicking the ability toggle stores -1 for no ability, and clicking it again restores the
		// ability.
		Assert.Equal(-1, PlayerPrefs.GetInt("Vehicle(1)_Module(Unique)"));
		Assert.True(Active("ModelNoAbility"));
		Do("click TglAbility");
		Assert.True(Active("ModelAbility"));

		// 400 weapon experience fills level 2 of weapon 1 but not level 3.
		ZRStaff.ExpaWeapon(400);
		Assert.True(Get<Toggle>("Weapon1Lv2").isOn);
		Assert.False(Get<Toggle>("Weapon1Lv3").isOn);

		StartBattle();
		Assert.Equal(1, Player().slotModules[ZRBattleSlot.Main].id);
		Assert.Equal(4, Player().slotModules[ZRBattleSlot.Unique].id);
	}

	[Fact]
	public void ABoughtUpgradeDraggedOntoASlotSitsThereAloneAndJoinsTheVehicleSettings()
	{
		PlayerPrefs.SetInt("Vehicle(1)_Slots", 2);
		PlayerPrefs.SetInt("Money", 600);
		PlayerPrefs.SetInt("Expa", 50);
		Restart();
		Do("click Slot0");
		Assert.True(Active("WindowUpgradesStore"));
		Do("click Upg0");
		Assert.Equal("Armour plates", Text("UpgTitle"));
		Assert.Equal("500", Text("UpgCost"));
		Do("click BtnUpgradeBuy");
		Assert.Equal("100", Text("Money"));
		Assert.True(Active("Upg0Bought"));
		Assert.Equal((int)ZRItemState.Bought, PlayerPrefs.GetInt("Upgrade(0)_State"));

		// Dropping the same upgrade on a second slot moves it there and empties slot 0, which is
		// stored as -1; its bonus raises HP to 1.2.
		Do("drag Upg0 Slot0");
		Do("drag Upg0 Slot1");
		Assert.True(Active("SlotEmpty0"));
		Assert.False(Active("SlotEmpty1"));
		Assert.Equal(-1, PlayerPrefs.GetInt("Vehicle(1)_Slot(0)"));
		Assert.Equal(0, PlayerPrefs.GetInt("Vehicle(1)_Slot(1)"));
		Assert.Equal(1.2f, ZRStaff.GetCurrentVehicle().GetSettings()[ZRSetting.HP].current, 3);

		Do("click BtnSlotInfo1");
		Assert.Equal("Armour plates", Text("UpgradeTitle"));
		Assert.False(Active("WindowUpgradesStore"));
		// The upgrade's level-up spends all 50 experience.
		Do("click BtnUpgradeLevelUp");
		Assert.Equal("0", Text("Expa"));
		Assert.Equal(1, PlayerPrefs.GetInt("Upgrade(0)_Level"));
		Do("click BtnUpgradesStoreClose");
		Assert.False(Active("WindowUpgradesStore"));
		Assert.False(Get<Toggle>("Slot1").isOn);

		Do("click Slot0");
		// The second upgrade costs more than the remaining 100, so the resources window opens and
		// its state stays 0.
		Do("click Upg1");
		Do("click BtnUpgradeBuy");
		Assert.True(Active("WindowResources"));
		Assert.Equal(100, PlayerPrefs.GetInt("Money"));
		Assert.Equal(0, PlayerPrefs.GetInt("Upgrade(1)_State"));

		// A slot that stores an upgrade id no longer known shows no upgrade.
		PlayerPrefs.SetInt("Vehicle(1)_Slot(0)", 99);
		Restart();
		Do("click BtnSlotInfo0");
		Assert.False(Active("WindowUpgrade"));
	}
}
