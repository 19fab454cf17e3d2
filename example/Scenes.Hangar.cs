using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Hangar()
	{
		// Key|English|Russian.
		const string words = @"lblDay|d|д
lblHour|h|ч
lblMinute|m|м
lblBaseAccount|Base account|Базовый аккаунт
lblComingSoon|Coming soon|Скоро
lblWatchVideo|Watch video|Смотреть видео
lblNeed|Need|Нужно
lblMoney|Money|Деньги
lblExpa|Experience|Опыт
lblKeys|Keys|Ключи
lblBattles|Battles|Бои
lblDone|Done|Выполнено
lblFail|Failed|Провалено
Vehicle00|Scout|Разведчик
Vehicle00Desc|Light and fast.|Лёгкий и быстрый.
Vehicle01|Raider|Рейдер
Vehicle01Desc|A balanced fighter.|Сбалансированный боец.
Vehicle02|Tank|Танк
Vehicle02Desc|Heavy armour.|Тяжёлая броня.
Vehicle03|Titan|Титан
Vehicle03Desc|Coming later.|Появится позже.
upgArmor|Armour plates|Бронеплиты
upgArmorDesc|More HP.|Больше прочности.
upgEngine|Engine|Двигатель
upgEngineDesc|Faster acceleration.|Быстрее разгон.
upgTurbo|Turbo|Турбо
upgTurboDesc|A little of both, free.|Понемногу всего, бесплатно.
qstPart|Part 1|Часть 1
qstReach|Reach the points|Доберись до точек
qstReachDesc|Drive to both marked points.|Доедь до обеих отмеченных точек.
qstDestroy|Destroy|Уничтожь
qstDestroyDesc|Destroy two enemies, die less than three times.|Уничтожь двух врагов, погибнув меньше трёх раз.
qstDamage|Damage|Урон
qstDamageDesc|Deal 100 damage.|Нанеси 100 урона.
qstHunt|Hunt|Охота
qstHuntDesc|Destroy an enemy on a random map.|Уничтожь врага на случайной карте.
qstSurvive|Survive|Выживи
qstSurviveDesc|Stay alive for a minute.|Продержись минуту.
qstTournament|Tournament|Турнир
qstTournamentDesc|Take a frag online.|Возьми фраг в сети.
rnkRookie|Rookie|Новичок
rnkSoldier|Soldier|Солдат
rnkVeteran|Veteran|Ветеран
lblEasy|Easy|Легко
lblNormal|Normal|Нормально
lblHard|Hard|Сложно
lblLevelUp|Level up!|Новый уровень!
luUniq|Ability|Способность
luUniqDesc|Installs the vehicle's ability.|Ставит способность машины.
luSlot|Upgrade slot|Слот улучшения
luSlotDesc|Adds a slot for an upgrade.|Добавляет слот для улучшения.
luSettings|Tuning|Тюнинг
luSettingsDesc|More HP and acceleration.|Больше прочности и разгона.
lblLocked|Locked|Закрыто
lblEmpty|Empty|Пусто
lblBought|Bought|Куплено
lblTapToStart|Tap to start|Нажми, чтобы начать
lblLogin|Login|Вход
lblMap|Quests|Задания
lblGameModes|Game modes|Режимы игры
lblStore|Store|Магазин
lblUpgrades|Upgrades|Улучшения
lblResult|Battle results|Итоги боя";
		// Each table line is split on '|' into key, English and Russian. Trim removes the carriage
		// return a CRLF file leaves on every line. Every line needs all three fields, or w[2]
		// throws, and no text may contain '|'.
		var loc = Build.Obj("Localization").AddComponent<ZRLocalization>();
		loc.items = new List<ZRLocalizedItem>();
		foreach (var line in words.Split('\n'))
		{
			var w = line.Trim().Split('|');
			loc.items.Add(new ZRLocalizedItem { key = w[0], values = { new ZRTranslatedValue { language = SystemLanguage.English, value = w[1] }, new ZRTranslatedValue { language = SystemLanguage.Russian, value = w[2] } } });
		}

		// The canvas comes before the staff so its Starts (ZRUpgradesInfo's among them) run before ZRStaff.Start.
		ZRStaff staff = null;
		// staff is still null here and is only set near the end; the lambdas capture the variable,
		// not its current value.
		var canvas = Build.UI("Canvas", null, 1280, 720);
		canvas.AddComponent<Canvas>();
		var c = canvas.transform;
		Build.UI("Darkness", c);
		// The drag icon is handed to staff later as both dragTransform and dragImage.
		var drag = Build.Image(c, "DragIcon");

		var pp = Build.UI("PlayerPanel", c).transform;
		// ZRPlayer on the panel gets four caption-and-value pairs from Res, plus login and rank
		// labels.
		var player = pp.gameObject.AddComponent<ZRPlayer>();
		Text Res(string n)
		{
			// Res("Money") adds a caption named MoneyCaption with the text lblMoney, and returns
			// the value label named Money.
			Build.Label(pp, n + "Caption", "lbl" + n);
			return Build.Label(pp, n);
		}
		player.money = Res("Money");
		player.expa = Res("Expa");
		player.keys = Res("Keys");
		player.battles = Res("Battles");
		player.login = Build.Label(pp, "Login");
		player.rank = Build.Label(pp, "Rank");
		var account = Build.Label(pp, "AccountInfo");
		ZRWindowStore store = null;
		ZRWindowLogin login = null;
		// store and login are still null here; the lambdas read them only when clicked.
		Build.Button(pp, "BtnStore", () => store.Show(true));
		Build.Button(pp, "BtnLogin", () => login.Show(true));

		// Vehicle info.
		var vi = Build.UI("VehicleInfo", c, 800, 600).AddComponent<ZRVehicleInfo>();
		var v = vi.transform;
		// -1 steps to the previous vehicle and 1 to the next.
		Build.Button(v, "BtnPrev", () => staff.SetNextVehicleid(-1));
		Build.Button(v, "BtnNext", () => staff.SetNextVehicleid(1));
		vi.title = Build.Label(v, "VehicleTitle");
		vi.descriptionAnimation = Build.UI("DescriptionAnim", v);
		vi.description = Build.Label(vi.descriptionAnimation.transform, "Description");
		vi.locker = Build.Label(v, "Locker", "lblLocked").gameObject;
		vi.buy = Build.Button(v, "BtnBuy", () => staff.Buy()).gameObject;
		vi.money = Icon(v, "CostMoney", "lblMoney");
		vi.expa = Icon(v, "CostExpa", "lblExpa");
		vi.cost = Build.Label(v, "Cost");
		// The plus button calls the same staff.Buy as BtnBuy.
		var plus = Build.Button(v, "BtnPlus", () => staff.Buy());
		vi.plus = plus.gameObject;
		vi.upgradeCost = Build.Label(plus.transform, "UpgradeCost");
		Build.Button(v, "BtnLevelUpInfo", () => staff.ShowLevelUp());
		var lu = vi.lockerUpgrade = Build.UI("LockerUpgrade", v).AddComponent<ZRLockerUpgrade>();
		var accelerate = Build.Button(lu.transform, "BtnAccelerate", lu.Accelerate);
		lu.button = accelerate.gameObject;
		lu.icon = Build.Image(accelerate.transform, "AccelerateIcon");
		lu.costLabel = Build.Label(accelerate.transform, "AccelerateCost");
		lu.money = Build.Blank("Money");
		lu.video = Build.Blank("Video");
		vi.durationUpgrade = Build.Label(lu.transform, "Duration");
		// Four display marks, Level1 to Level4, one for each of the four level-ups every vehicle
		// gets below.
		vi.levels = Marks(Build.UI("Levels", v).transform, "Level", 4);
		vi.level = Build.Label(v, "LevelValue");
		var si = vi.settingsInfo = Build.UI("SettingsInfo", v).AddComponent<ZRSettingsInfo>();
		// Shows exactly the two settings that K writes, in labels named SettingHP and
		// SettingAccelerate.
		foreach (var s in new[] { ZRSetting.HP, ZRSetting.Accelerate })
		{
			si.settings.Add(s);
			si.values.Add(Build.Label(si.transform, "Setting" + s));
		}
		// The ability toggle (shown from level 1) switches the installed ability; the button shows its icon.
		var abilitySlot = Build.UI("AbilitySlot", v);
		// vi.uniqWeapon and the ability button share this one toggle.
		var abilityToggle = vi.uniqWeapon = Build.Toggle(abilitySlot.transform, "TglAbility");
		var ab = vi.ability = Build.UI("Ability", abilitySlot.transform).AddComponent<ZRAbilityButton>();
		ab.toggle = abilityToggle;
		ab.icon = Build.Image(ab.transform, "AbilityIcon");
		// Every change of the toggle, on or off, calls Change on the ability button.
		abilityToggle.onValueChanged.AddListener(on => ab.Change());
		// A ZRToggle on the slot holds the ability toggle, typed Ability, for the Unique slot.
		var abilityRestore = abilitySlot.AddComponent<ZRToggle>();
		abilityRestore.type = ZRToggleType.Ability;
		abilityRestore.slot = ZRBattleSlot.Unique;
		abilityRestore.toggles = new[] { abilityToggle };

		var info = vi.upgradesInfo = Build.UI("UpgradesInfo", v).AddComponent<ZRUpgradesInfo>();
		// The two slot toggles share a group, so at most one is selected, and clicking the
		// selected one leaves it on.
		var slotGroup = info.gameObject.AddComponent<ToggleGroup>();
		for (int i = 0; i < 2; i++)
		{
			// k copies i so each toggle's lambda keeps its own slot index instead of the loop's
			// final value.
			int k = i;
			var t = Build.Toggle(info.transform, "Slot" + i, on => info.SetUpgrade(k), slotGroup);
			t.gameObject.AddComponent<ZRUIUpgradeSlot>().index = i;
			var image = Build.Image(t.transform, "SlotImage" + i);
			// Selecting the slot first makes ShowWindow read this slot.
			var about = Build.Button(image.transform, "BtnSlotInfo" + i, () => t.isOn = true);
			about.onClick.AddListener(info.ShowWindow);
			// Each slot's ZRUpgradeInfo gets its image, an empty marker with the text lblEmpty, a
			// background and two level marks.
			info.upgradesInfo.Add(new ZRUpgradeInfo { image = image, empty = Build.Label(t.transform, "SlotEmpty" + i, "lblEmpty").gameObject, bg = Build.Image(t.transform, "SlotBg" + i), levelGroup = Group(t.transform, "Slot" + i + "Lv", 2) });
		}

		var mw = vi.mainWeapons = Build.UI("MainWeapons", v).AddComponent<ZRMainWeapons>();
		// The three weapon toggles share this group, and each calls weapons.SetSlot with its own
		// index.
		var weaponGroup = mw.gameObject.AddComponent<ToggleGroup>();
		var weapons = mw.gameObject.AddComponent<ZRToggle>();
		weapons.slot = ZRBattleSlot.Main;
		weapons.toggles = new Toggle[3];
		mw.levels = new ZRLevelGroup[3];
		for (int i = 0; i < 3; i++)
		{
			int k = i;
			var t = weapons.toggles[i] = Build.Toggle(mw.transform, "TglWeapon" + i, on => weapons.SetSlot(k), weaponGroup);
			// Three level marks per weapon.
			mw.levels[i] = Group(t.transform, "Weapon" + i + "Lv", 3);
		}
		var tb = vi.toBattle = Build.UI("ToBattle", v);
		// The free and rent buttons both call ToBattle(0); the game-modes window uses 1 and the
		// map's Go button 2.
		vi.toBattleFree = Build.Button(tb.transform, "BtnToBattle", () => staff.ToBattle(0)).gameObject;
		var rent = Build.Button(tb.transform, "BtnToBattleRent", () => staff.ToBattle(0));
		vi.toBattleRent = rent.gameObject;
		vi.rent = Build.Label(rent.transform, "Rent");
		vi.transportCost = Build.Label(v, "TransportCost");

		// Windows.
		T Win<T>(string name, string title) where T : ZRWindow
		{
			// Every window is a 600 by 400 child of the canvas; a non-null title adds a label
			// named after the window with that text.
			var w = Build.UI(name, c, 600, 400).AddComponent<T>();
			if (title != null) Build.Label(w.transform, name + "Title", title);
			return w;
		}
		store = Win<ZRWindowStore>("WindowStore", "lblStore");
		store.slider = Build.UI("StoreSlider", store.transform);
		var item = EngineHost.Prefab("StoreItem");
		// The store item is a separate 200 by 300 prefab, handed to the store as itemStorePrefab
		// rather than placed in the scene.
		item.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 300);
		var storeItem = item.AddComponent<ZRStoreItem>();
		storeItem.title = Build.Label(item.transform, "ItemTitle");
		storeItem.icon = Build.Image(item.transform, "ItemIcon");
		storeItem.price = Build.Label(item.transform, "ItemPrice");
		storeItem.currency = Build.Label(item.transform, "ItemCurrency");
		storeItem.money = Build.Label(item.transform, "ItemAmount");
		Build.Button(item.transform, "BtnStoreBuy", storeItem.Buy);
		store.itemStorePrefab = item;
		Build.Button(store.transform, "BtnStoreClose", () => store.Show(false));

		var need = Win<ZRWindowResourcesInfo>("WindowResources", null);
		var n = need.transform;
		need.icon = Build.Image(n, "NeedIcon");
		need.money = Build.Blank("Money");
		need.expa = Build.Blank("Expa");
		need.keys = Build.Blank("Keys");
		need.key = Build.Label(n, "NeedKey");
		need.value = Build.Label(n, "NeedValue");
		need.cancel = Build.Button(n, "BtnResourcesClose", () => need.Show(false)).gameObject;
		// toBank opens the store window.
		need.toBank = Build.Button(n, "BtnToBank", () => store.Show(true)).gameObject;

		var modes = Win<ZRWindowGameModes>("WindowGameModes", "lblGameModes");
		// The quests button sends ToBattle(1).
		Build.Button(modes.transform, "BtnQuests", () => staff.ToBattle(1));
		Build.Button(modes.transform, "BtnGameModesClose", () => modes.Show(false));

		var map = Win<ZRWindowMap>("WindowMap", "lblMap");
		var m = map.transform;
		map.points = new ZRTaskMapPoint[0];
		map.acts = new ZRActButton[0];
		map.timer = Build.Label(m, "EventsTimer");
		var pointGroup = Build.UI("Points", m).AddComponent<ToggleGroup>();
		ZRTaskType[] types = { ZRTaskType.Main, ZRTaskType.Event, ZRTaskType.Event, ZRTaskType.Event, ZRTaskType.Survival, ZRTaskType.Tournament };
		for (int i = 0; i < types.Length; i++)
		{
			// Only Event points carry their index, so the names are PointMain, PointEvent1 to
			// PointEvent3, PointSurvival and PointTournament.
			string name = "Point" + types[i] + (types[i] == ZRTaskType.Event ? i.ToString() : "");
			var t = Build.Toggle(pointGroup.transform, name, null, pointGroup);
			var p = t.gameObject.AddComponent<ZRTaskMapPoint>();
			p.type = types[i];
			p.toggle = t;
			p.title = Build.Label(t.transform, name + "Title");
			p.icon = Build.Image(t.transform, name + "Icon");
			p.checkMark = Build.UI(name + "Mark", t.transform);
			p.completed = Build.Label(t.transform, name + "Count");
			// Every change of a point's toggle calls Select on that point.
			t.onValueChanged.AddListener(on => p.Select());
			// The points start inactive, so Find, and with it click and look, cannot reach them
			// until something activates them.
			t.gameObject.SetActive(false);
		}
		var hint = map.hint = Build.UI("Hint", m);
		var h = hint.transform;
		map.icon = Build.Image(h, "HintIcon");
		map.title = Build.Label(h, "HintTitle");
		map.description = Build.Label(h, "HintDescription");
		map.expa = Build.Label(h, "HintExpa");
		map.money = Build.Label(h, "HintMoney");
		map.keys = Build.Label(h, "HintKeys");
		map.keysIm = Build.Image(h, "HintKeysIcon");
		map.complexity = Build.Label(h, "HintComplexity");
		map.completed = Group(h, "HintCompleted", 2);
		Build.Button(h, "BtnGo", () => staff.ToBattle(2));
		Build.Button(h, "BtnDeselect", map.Deselect);
		// The hint panel starts hidden.
		hint.SetActive(false);
		map.vehicles = Build.UI("MapVehicles", m);
		map.actSslider = Build.UI("ActSlider", map.vehicles.transform);
		var actGroup = map.actSslider.AddComponent<ToggleGroup>();
		for (int i = 1; i <= 2; i++)
		{
			var t = Build.Toggle(map.actSslider.transform, "Act" + i, null, actGroup);
			var a = t.gameObject.AddComponent<ZRActButton>();
			a.toggle = t;
			// Acts are numbered 1 and 2; their labels show the texts Vehicle01 and Vehicle02, and
			// each change calls Send.
			a.act = i;
			t.onValueChanged.AddListener(on => a.Send());
			Build.Label(t.transform, "Act" + i + "Name", "Vehicle0" + i);
		}
		Build.Button(m, "BtnMapClose", () => map.Show(false));

		var us = Win<ZRWindowUpgradesStore>("WindowUpgradesStore", "lblUpgrades");
		var u = us.transform;
		var upgradeGroup = Build.UI("UpgradeList", u).AddComponent<ToggleGroup>();
		string[] upgrades = { "upgArmor", "upgEngine", "upgTurbo" };
		for (int i = 0; i < upgrades.Length; i++)
		{
			var t = Build.Toggle(upgradeGroup.transform, "Upg" + i, null, upgradeGroup);
			var s = t.gameObject.AddComponent<ZRUpgradeStore>();
			s.id = i;
			s.toggle = t;
			s.icon = Build.Image(t.transform, "Upg" + i + "Icon");
			Build.Label(t.transform, "Upg" + i + "Name", upgrades[i]);
			s.marker = Build.Label(t.transform, "Upg" + i + "Bought", "lblBought").gameObject;
			s.levelGroup = Group(t.transform, "Upg" + i + "Lv", 2);
			// Every change of an upgrade toggle calls Choose on that upgrade.
			t.onValueChanged.AddListener(on => s.Choose());
		}
		us.hint = Build.UI("UpgHint", u);
		h = us.hint.transform;
		us.title = Build.Label(h, "UpgTitle");
		us.description = Build.Label(h, "UpgDescription");
		us.cost = Build.Label(h, "UpgCost");
		us.buy = Build.Button(h, "BtnUpgradeBuy", us.Buy).gameObject;
		// This window's cancel button and the next window's both call info.CloseWindow.
		us.cancel = Build.Button(u, "BtnUpgradesStoreClose", info.CloseWindow).gameObject;

		var uw = Win<ZRWindowUpgrade>("WindowUpgrade", null);
		u = uw.transform;
		uw.icon = Build.Image(u, "UpgradeIcon");
		uw.title = Build.Label(u, "UpgradeTitle");
		uw.description = Build.Label(u, "UpgradeDescription");
		uw.cost = Build.Label(u, "UpgradeCost");
		uw.buy = Build.Button(u, "BtnUpgradeLevelUp", info.BuyUpgrade).gameObject;
		uw.cancel = Build.Button(u, "BtnUpgradeClose", info.CloseWindow).gameObject;

		var lw = Win<ZRWindowLevelUp>("WindowLevelUp", null);
		var l = lw.transform;
		lw.level = Build.Label(l, "LvlLevel");
		lw.text = Build.Label(l, "LvlText");
		lw.icon = Build.Image(l, "LvlIcon");
		lw.title = Build.Label(l, "LvlTitle");
		lw.description = Build.Label(l, "LvlDescription");
		lw.duration = Build.Label(l, "LvlDuration");
		Build.Button(l, "BtnLevelUpClose", () => lw.Show(false));

		var rw = Win<ZRWindowResult>("WindowResult", "lblResult");
		var r = rw.transform;
		rw.damage = Build.Label(r, "ResDamage");
		rw.frags = Build.Label(r, "ResFrags");
		rw.destroy = Build.Label(r, "ResDestroy");
		rw.deaths = Build.Label(r, "ResDeaths");
		var q = Build.UI("ResQuest", r).transform;
		rw.quest = Build.Toggle(q, "ResQuestDone");
		// The quest toggle only displays the result; clicking it reports that it can't be clicked.
		rw.quest.interactable = false;
		rw.questIcon = Build.Image(q, "ResQuestIcon");
		rw.questFail = Build.Image(q, "ResQuestFail");
		rw.questName = Build.Label(q, "ResQuestName");
		rw.questResult = Build.Label(q, "ResQuestResult");
		rw.premiumBlocker = Build.Image(r, "PremiumBlocker");
		rw.premiumExpa = Build.Label(r, "PremiumExpa");
		rw.premiumMoney = Build.Label(r, "PremiumMoney");
		rw.blocker = Build.Image(r, "Blocker");
		rw.expa = Build.Label(r, "ResExpa");
		rw.money = Build.Label(r, "ResMoney");
		Build.Button(r, "BtnResultOk", () => rw.Show(false));

		var story = Build.UI("StoryScreen", c).AddComponent<ZRScreenStory>();
		var st = story.transform;
		story.image = Build.Image(st, "StoryImage");
		story.title = Build.Label(st, "StoryTitle");
		story.part = Build.Label(st, "StoryPart");
		story.text = Build.Label(st, "StoryText");
		story.hint = Build.Label(st, "StoryHint", "lblTapToStart");

		// Last, so its Start opens it after the other windows' Starts have closed theirs.
		login = Win<ZRWindowLogin>("WindowLogin", "lblLogin");
		var lt = login.transform;
		// Each edit of a field, and each change of the save toggle, calls the matching update on
		// the login window.
		login.loginField = Build.Field(lt, "LoginField", s => login.UpdateLogin());
		login.passwordField = Build.Field(lt, "PasswordField", s => login.UpdatePassword());
		login.saveToggle = Build.Toggle(lt, "TglSave", on => login.UpdateSaver());
		Build.Button(lt, "BtnLoginOk", () => login.Show(false));

		// The models stand in for meshes; a label names each so `look` shows which one is up.
		var md = Build.Obj("Models").AddComponent<ZRModelDispatcher>();
		// Model("Vehicle00") makes a label named ModelVehicle00 with the text Vehicle00.
		GameObject Model(string name) => Build.Label(md.transform, "Model" + name, name).gameObject;
		// Names for module ids 0 to 6; the first three become weapon models, and all seven feed
		// the module staff list.
		string[] modules = { "MachineGun", "RocketLauncher", "Laser", "BombLauncher", "Shield", "Storm", "ExplosionGenerator" };
		for (int i = 0; i < 4; i++) md.vehicles.Add(Model("Vehicle0" + i));
		for (int i = 0; i < 3; i++) md.weapons.Add(Model(modules[i]));
		// Two ability models: index 0 is NoAbility, index 1 is Ability.
		md.abilities.Add(Model("NoAbility"));
		md.abilities.Add(Model("Ability"));

		var sounds = Build.Obj("Sounds");
		sounds.AddComponent<AudioSource>();
		var zs = sounds.AddComponent<ZRSounds>();
		// The same four sound names the battle scene lists.
		foreach (var s in new[] { "Rifle", "Ricochet", "Explosion", "Beep" }) zs.clips.Add(new ZRClipReference { name = s, clips = new[] { Build.Clip(s) } });

		staff = Build.Obj("Staff").AddComponent<ZRStaff>();
		staff.accountInfo = account;
		staff.dragTransform = drag.transform;
		staff.dragImage = drag;
		// Level-up i: its type, timer (seconds) and money to hurry it.
		ZRLevelType[] levelTypes = { ZRLevelType.Uniq, ZRLevelType.Slot, ZRLevelType.Settings, ZRLevelType.Slot };
		// Timers in seconds: 10, 60, one hour, two days.
		int[] durations = { 10, 60, 3600, 2 * 86400 };
		for (int i = 0; i < 4; i++)
		{
			// Vehicles 0 to 2 are enabled and 3 is not. Vehicle 2's ability is module 5 and the
			// others' is module 4, the ids Battle gives Storm and Shield. Rent grows 100, 200,
			// 300, 400.
			var vs = new ZRVehicleStaff { id = i, name = "Vehicle0" + i, icon = Build.Blank("Vehicle0" + i), enabled = i < 3, abilityId = i == 2 ? 5 : 4, abilityInstalled = -1, rent = 100 * (i + 1) };
			// The first two vehicles are free. Vehicle 2 costs 500 experience and 3000 money;
			// vehicle 3 costs 1000 and 6000.
			vs.expaCost = i < 2 ? 0 : 500 * (i - 1);
			vs.cost = i < 2 ? 0 : 3000 * (i - 1);
			vs.descriptions.Add(vs.name + "Desc");
			vs.expa.maxLevel = 4;
			vs.expa.costTable = new List<int> { 100, 200, 300, 400 };
			for (int j = 0; j < 4; j++)
			{
				string key = "lu" + levelTypes[j];
				// Level-up j is level j + 1. For j = 3 it is a Slot level with a two-day timer,
				// costs 400 with transport 80, and multiplies HP by 1.3 and Accelerate by 1.15.
				vs.levelUps.Add(new ZRLevelUp(j + 1, "lblLevelUp", Build.Blank(key), key, key + "Desc") { type = levelTypes[j], timer = new ZRTimer { duration = durations[j] }, cost = 100 * (j + 1), transportCost = 20 * (j + 1), videoTimeValue = 5, videoTimePercent = 0.1f, settings = K(1 + 0.1f * j, 1 + 0.05f * j) });
			}
			staff.vehicles.Add(vs);
		}
		for (int i = 0; i < modules.Length; i++)
		{
			var ms = new ZRModuleStaff { id = i, name = modules[i], icon = Build.Blank(modules[i]) };
			ms.expa.costTable = new List<int> { 5, 20, 50 };
			staff.modules.Add(ms);
		}
		// The third upgrade, Turbo, costs 0.
		int[] upgradeCosts = { 500, 800, 0 };
		for (int i = 0; i < upgrades.Length; i++)
		{
			var ups = new ZRUpgradeStaff { id = i, name = upgrades[i], icon = Build.Blank(upgrades[i]), cost = upgradeCosts[i] };
			ups.descriptions.Add(upgrades[i] + "Desc");
			ups.expa.maxLevel = 2;
			ups.expa.costTable = new List<int> { 50, 100 };
			// k takes 1.2, 1.3 and 1.4. Armour raises HP only, Engine raises Accelerate only, and
			// Turbo raises both by 1.1, 1.2 and 1.3.
			for (int j = 0; j < 3; j++)
			{
				float k = 1.2f + 0.1f * j;
				ups.levelUps.Add(new ZRLevelUp { settings = i == 0 ? K(k, 1) : i == 1 ? K(1, k) : K(k - 0.1f, k - 0.1f) });
			}
			staff.upgrades.Add(ups);
		}

		// A condition uses the Complete peak action unless one is passed; quest 2 passes Fail for
		// its three deaths.
		ZRTaskCondition C(ZRStatisticParam param, int value, ZRPeakParamAction action = ZRPeakParamAction.Complete) => new ZRTaskCondition { param = param, value = value, peakAction = action };
		void Quest(int id, ZRTaskType type, ZRTaskActionType action, string name, int mapId, float time, int expa, int money, int keys, ZRComplexity cx, params ZRTaskCondition[] conditions)
		{
			// text and description take the same Desc key, and part is always qstPart.
			var task = new ZRTask { id = id, type = type, action = action, name = name, part = "qstPart", text = name + "Desc", description = name + "Desc", screen = Build.Blank(name + "Screen"), icon = Build.Blank(name), mapId = mapId, time = time, expa = expa, money = money, keys = keys };
			// Bot multipliers grow with the complexity's number: one numbered 2 gives K(2, 1.2).
			// Only Easy leaves followPlayer off.
			task.complexity = new ZRTaskComplexity { complexity = cx, settingsBotsKoef = K(1 + 0.5f * (int)cx, 1 + 0.1f * (int)cx), followPlayer = cx != ZRComplexity.Easy };
			task.conditions.AddRange(conditions);
			staff.quests.Add(task);
		}
		// Quest 1 needs two targets, matching the two Reach points in the battle scene; quest 2's
		// id is the QuestSpawner's taskId.
		Quest(1, ZRTaskType.Main, ZRTaskActionType.Reach, "qstReach", 1, 90, 100, 200, 0, ZRComplexity.Easy, C(ZRStatisticParam.Target, 2));
		Quest(2, ZRTaskType.Main, ZRTaskActionType.Destroy, "qstDestroy", 1, 120, 150, 300, 0, ZRComplexity.Normal, C(ZRStatisticParam.Frags, 2), C(ZRStatisticParam.Deaths, 3, ZRPeakParamAction.Fail));
		// Event points only ever take the first Event quest (ZRTaskMapPoint.Free, then GetNext(null)).
		Quest(4, ZRTaskType.Event, ZRTaskActionType.Destroy, "qstHunt", 0, 300, 50, 100, -2, ZRComplexity.Hard, C(ZRStatisticParam.Frags, 1));
		Quest(3, ZRTaskType.Event, ZRTaskActionType.Damage, "qstDamage", 1, 300, 80, 150, 1, ZRComplexity.Normal, C(ZRStatisticParam.Damage, 100));
		// The survival condition of 60 equals the quest's 60-second time.
		Quest(5, ZRTaskType.Survival, ZRTaskActionType.Survive, "qstSurvive", 1, 60, 120, 250, 0, ZRComplexity.Hard, C(ZRStatisticParam.Time, 60));
		Quest(6, ZRTaskType.Tournament, ZRTaskActionType.Destroy, "qstTournament", 1, 300, 200, 400, 0, ZRComplexity.Normal, C(ZRStatisticParam.Frags, 1));
		Color[] colors = { Color.green, Color.yellow, Color.red };
		// Complexity i gets the label key "lbl" plus its enum name, and green, yellow or red by i.
		for (int i = 0; i < 3; i++) staff.complexityVisualSettings.Add(new ZRComplexityVisualSettings { complexity = (ZRComplexity)i, name = "lbl" + (ZRComplexity)i, color = colors[i] });
		staff.accounts.Add(new ZRAccount { type = ZRAccountType.Base, name = "lblBaseAccount" });
		// VIP lasts three days in seconds and multiplies experience and money by 1.5.
		staff.accounts.Add(new ZRAccount { type = ZRAccountType.VIP, name = "VIP", time = 3 * 86400, expa = 1.5f, money = 1.5f });
		string[] ranks = { "rnkRookie", "rnkSoldier", "rnkVeteran" };
		// Ranks need 10, 50 and 1000 battles and take the same three colours.
		for (int i = 0; i < ranks.Length; i++) staff.ranks.Add(new ZRRank { name = ranks[i], description = ranks[i], color = colors[i], battles = new[] { 10, 50, 1000 }[i] });

		// The store's items, as the billing console lists them.
		var goods = new[] { ("com.company.game.money", ZRPurchaseType.Money, 10000, "10000 coins", "0.99"), ("com.company.game.vip", ZRPurchaseType.Premium, 1, "VIP for 3 days", "2.99") };
		// Each tuple gives id, purchase type, amount, title and price string; the title also names
		// the item's blank icon.
		foreach (var g in goods) staff.purchasableItems.Add(new ZRPurchasableItem { uniId = g.Item1, type = g.Item2, value = g.Item3, icon = Build.Blank(g.Item4) });
		// Items are seeded only while the biller lists none, so loading the hangar again does not
		// add them twice.
		if (Unibiller.AllPurchasableItems.Length == 0)
			foreach (var g in goods) Unibiller.SetItems(new PurchasableItem { Id = g.Item1, localizedTitle = g.Item4, localizedPriceString = g.Item5, isoCurrencySymbol = "USD" });

		// Vehicle (and upgrade, bot) settings are multipliers of the battle prefab's HP and Accelerate.
		static ZRSettings K(float hp, float accelerate)
		{
			// Each value's min and max are the same number, so K(1.3, 1.15) means exactly HP 1.3
			// and Accelerate 1.15.
			var s = new ZRSettings();
			s.names.AddRange(new[] { ZRSetting.HP, ZRSetting.Accelerate });
			s.values.AddRange(new[] { new ZRValue(hp, hp), new ZRValue(accelerate, accelerate) });
			return s;
		}

		static Image Icon(Transform parent, string name, string key)
		{
			// An image with a child label named after it plus "Label", showing the given key.
			var image = Build.Image(parent, name);
			Build.Label(image.transform, name + "Label", key);
			return image;
		}

		// Display-only level marks.
		static Toggle[] Marks(Transform parent, string name, int count)
		{
			// Toggle i is named with i + 1, so Marks(p, "Level", 4) gives Level1 to Level4.
			var marks = new Toggle[count];
			for (int i = 0; i < count; i++)
			{
				marks[i] = Build.Toggle(parent, name + (i + 1));
				marks[i].interactable = false;
			}
			return marks;
		}

		static ZRLevelGroup Group(Transform parent, string name, int count)
		{
			// A ZRLevelGroup whose marks are children of the group itself.
			var group = Build.UI(name, parent).AddComponent<ZRLevelGroup>();
			group.toggles = Marks(group.transform, name, count);
			return group;
		}
	}
}
