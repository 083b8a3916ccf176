// The host's part of the game: the scene and prefabs that the editor would have saved are not in
// the files, so this builds them in code, in their plainest working form. Serialized fields are
// set before an object is activated, as a scene load does.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Static state filled by Build and read by Program. Buttons stands in for NGUI's onClick wiring
/// and pairs each button's object with the action a tap runs.
/// </summary>
public static class Scene {
	public class Button {
		public string Name;
		public GameObject Object;
		/// <summary>
		/// Click may be null or hold several actions. BuildMenus appends to it with += or replaces
		/// it after the button is made.
		/// </summary>
		public Action Click;
	}

	public static readonly List<Button> Buttons = new List<Button>();
	public static GameController Game;
	public static GUIController Gui;
	public static LevelController Level;
	public static Camera WorldCamera, MapCamera;
	public static Light SpotLight;
	public static River River;
	/// <summary>
	/// Menus holds the six panels in the order main, select, shop, game, pause and finish.
	/// GUIController's fields are given them in the same order.
	/// </summary>
	public static GameObject[] Menus, Locations;

	/// <summary>
	/// prefabs is the inactive parent of every template. slot counts the buttons placed on the
	/// current panel and decides where the next one goes.
	/// </summary>
	static GameObject uiRoot, prefabs;
	static Camera uiCamera;
	static int slot;

	// fireRate, bulletSpread, bulletSpeed, bulletDamage, bulletTargets, bulletsCount, bulletOrder
	static readonly float[,] weaponStats = {
		{ 0.5f, 0.02f, 40, 1, 1, 1, 1 }, { 0.8f, 0.02f, 50, 2, 2, 1, 1 }, { 1.0f, 0.08f, 40, 1, 1, 5, 1 },
		{ 0.3f, 0.04f, 40, 1, 1, 1, 3 }, { 0.6f, 0.01f, 60, 3, 3, 1, 1 }, { 0.2f, 0.05f, 50, 1, 1, 1, 5 },
	};

	/// <summary>
	/// Order matters here. The session starts first, templates and world objects are made next, and
	/// controllers are filled while inactive; only then are all of them switched on.
	/// </summary>
	public static void Build(string prefsPath, int seed) {
		Host.NewSession(prefsPath, seed, typeof(GameController).Assembly);
		// Cleared so a second Build does not keep the previous session's buttons.
		Buttons.Clear();
		prefabs = Make("Prefabs");
		// Templates made under this inactive object are inactive in the hierarchy, so their
		// scripts do not run as part of the scene.
		prefabs.SetActive(false);

		// Placed at (0, 14, -14) and tilted 45 degrees down, the camera looks at the world origin.
		// The MainCamera tag lets Camera.main find it.
		WorldCamera = Make("Main Camera", null, 0, 14, -14).AddComponent<Camera>();
		WorldCamera.transform.rotation = Quaternion.Euler(45, 0, 0);
		WorldCamera.gameObject.tag = "MainCamera";
		// The UI sits 1000 units below the world, away from world colliders. An orthographic size
		// of 300 lets the UI camera see 600 units high, the height of a full-screen panel.
		uiRoot = Make("UI Root", null, 0, -1000, 0);
		uiCamera = Make("UI Camera", uiRoot, 0, 0, -100).AddComponent<Camera>();
		uiCamera.orthographic = true;
		uiCamera.orthographicSize = 300;
		// A centre of -0.5 and a height of 1 put the ground's top face at y = 0.
		Box(Make("Ground"), new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
		SpotLight = Make("Spot Light", null, 0, 12, 0).AddComponent<Light>();
		SpotLight.spotAngle = 40;
		GameObject riverObject = Make("River", null, 0, 0, 8);
		River = Add<River>(riverObject, "renderer", riverObject.AddComponent<Renderer>(), "offsetSpeed", new Vector2(0.1f, 0));

		// A unit square of four corners around its centre, given to the billboard's particle
		// renderer.
		Mesh quad = new Mesh { name = "Quad", vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) } };
		GameObject sparks = Make("Sparks", prefabs);
		sparks.AddComponent<ParticleSystem>();
		Add<WFX_Demo_DeleteAfterDelay>(sparks, "delay", 1.5f);
		GameObject spin = Make("Spin", sparks);
		spin.AddComponent<WFX_Demo_RandomDir>();
		spin.AddComponent<WFX_ParticleMeshBillboard>();
		// Needs a ParticleSystemRenderer already on Spin. Without one, GetComponent returns null
		// and the assignment throws.
		spin.GetComponent<ParticleSystemRenderer>().mesh = quad;
		WFX_Demo demo = Add<WFX_Demo>(Make("Demo"), "currentParticle", sparks);
		GameObject wall = Make("Wall", null, 0, 2, 20);
		Box(wall, Vector3.zero, new Vector3(12, 4, 0.5f));
		Add<WFX_Demo_Wall>(wall, "demo", demo);

		GameObject explosion = Make("Explosion", prefabs);
		explosion.AddComponent<ParticleSystem>().duration = 0.8f;
		explosion.AddComponent<WFX_AutoDestructShuriken>();
		explosion.AddComponent<WFX_LightFlicker>();
		GameObject bullet = Make("Bullet", prefabs);
		// Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts do not hit bullets and
		// shells.
		bullet.layer = 2;
		// Relies on adding Bullet having also put a Rigidbody on the object. The same holds for
		// Shell and the BoxCollider two lines below.
		bullet.AddComponent<Bullet>().GetComponent<Rigidbody>().useGravity = false;
		GameObject shell = Make("Shell", prefabs);
		shell.layer = 2;
		shell.AddComponent<Shell>().GetComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 0.1f);

		AudioClip jam = Clip("Jam", 0.2f), scream = Clip("Scream", 1);
		string[] names = Enum.GetNames(typeof(WeaponType));
		// Each guard template is named after a weapon type and carries one inactive copy of every
		// weapon. It is registered as a resource under Prefabs/Characters/ plus that name.
		for (int i = 0; i < names.Length; i++) {
			GameObject guard = Make(names[i], prefabs);
			guard.tag = "Character";
			guard.AddComponent<Animator>();
			guard.AddComponent<Renderer>().bounds = new Bounds(Vector3.zero, new Vector3(0.8f, 1.8f, 0.8f));
			// A centre of 0.75 and a height of 2.5 give a collider from y = -0.5 to 2.0.
			Box(guard, new Vector3(0, 0.75f, 0), new Vector3(0.8f, 2.5f, 0.8f));
			Weapon[] weapons = new Weapon[names.Length];
			for (int w = 0; w < names.Length; w++) {
				GameObject weapon = Make(names[w], guard);
				weapon.SetActive(false);
				GameObject flash = Make("Flash", weapon, 0, 1.25f, 0.7f);
				flash.SetActive(false);
				// The int casts are needed because the table holds floats, and FieldInfo.SetValue
				// throws when given a boxed float for an int field.
				weapons[w] = Add<Weapon>(weapon, "bulletPrefab", bullet, "shellPrefab", shell, "shootFX", flash,
					"shootSFX", Clip(names[w] + " shot", 0.3f), "clipSFX", jam,
					"bulletSocket", Make("Bullet Socket", weapon, 0, 1.25f, 0.6f).transform,
					"shellSocket", Make("Shell Socket", weapon, 0.2f, 1.25f, 0.3f).transform,
					"fireRate", weaponStats[w, 0], "bulletSpread", weaponStats[w, 1], "bulletSpeed", weaponStats[w, 2],
					"bulletDamage", (int)weaponStats[w, 3], "bulletTargets", (int)weaponStats[w, 4],
					"bulletsCount", (int)weaponStats[w, 5], "bulletOrder", (int)weaponStats[w, 6]);
			}
			Add<PersonController>(guard, "weaponType", (WeaponType)i, "weapons", weapons, "explosionFX", explosion,
				"circleFX", Make("Circle", guard), "signSFX", Clip("Sign", 0.5f), "screamSFX", scream,
				"panicSFX", Clip("Panic", 1), "lastSFX", Clip("Last cry", 1.5f));
			Host.AddResource("Prefabs/Characters/" + names[i], guard);
		}
		// Three kidnapper kinds, with health 1, 2 and 3 and money 10, 20 and 30.
		GameObject[] enemies = { Kidnapper("Kidnapper", 1, 10), Kidnapper("Brute", 2, 20), Kidnapper("Boss", 3, 30) };
		GameObject zombie = Make("Zombie", prefabs);
		zombie.tag = "Zombie";
		// Setting the Attack trigger calls attackTarget on the zombie's scripts half a second
		// later.
		zombie.AddComponent<Animator>().AddEvent("Attack", 0.5f, "attackTarget");
		Box(zombie, new Vector3(0, 0.75f, 0), new Vector3(1, 2.5f, 1));
		Add<ZombieController>(zombie, "speed", 1.0f, "health", 2, "damage", 1, "money", 15, "score", 150, "exp", 15);

		Target[] targets = new Target[6];
		// Two rows of three. x = ((i + 1) % 3 - 1) * 2.5 gives 0, 2.5 and -2.5 for i = 0, 1, 2. z
		// is 0 for the first three and -2.5 for the rest.
		for (int i = 0; i < targets.Length; i++) targets[i] = Make("Target", null, ((i + 1) % 3 - 1) * 2.5f, 0, i / 3 * -2.5f).AddComponent<Target>();
		Spawn[] spawns = new Spawn[4];
		// Four corners: x is -14 for even i and 14 for odd i; z is 10 for i = 0, 1 and -8 for i =
		// 2, 3.
		for (int i = 0; i < spawns.Length; i++) spawns[i] = Make("Spawn", null, i % 2 * 28 - 14, 0, i / 2 * -18 + 10).AddComponent<Spawn>();
		GameObject[] locations = Locations = new[] { Make("Camp"), Make("Forest"), Make("City") };
		// All locations start hidden. The SceneController below receives them as its scenes.
		foreach (GameObject location in locations) location.SetActive(false);

		// The GUI object comes first and the level object next: the finish screen then reads the
		// session's counts before the level banks them.
		List<GameObject> controllers = new List<GameObject>();
		// The GUI object is created now to fix its place in the activation order. Its script is
		// added only after BuildMenus has made the panels it needs.
		GameObject gui = Controller("GUI", controllers);
		Level = Add<LevelController>(Controller("Level", controllers), "charactersNames", names, "enemiesPrefabs", enemies,
			"zombiesPrefabs", new[] { zombie }, "targetPoints", targets, "spawnPoints", spawns, "sceneLight", SpotLight);
		// BuildMenus must follow Level, because the game menu's UIGameMenu takes Level as a field.
		// Gui is used only inside button actions, so it may be set afterwards.
		BuildMenus();
		Gui = Add<GUIController>(gui, "worldCamera", WorldCamera, "uiCamera", uiCamera,
			"MainMenu", Menus[0], "SelectMenu", Menus[1], "ShopMenu", Menus[2], "GameMenu", Menus[3], "PauseMenu", Menus[4], "FinishMenu", Menus[5]);
		Game = Controller("Game", controllers).AddComponent<GameController>();
		Add<WeaponController>(Controller("Weapons", controllers), "weapons", new[] {
			new WeaponItem("Pistol", "Quick and light", WeaponType.Pistol, 0),
			new WeaponItem("Revolver", "Hits two in a row", WeaponType.Revolver, 300),
			new WeaponItem("Shootgun", "Five pellets a shot", WeaponType.Shootgun, 600),
			new WeaponItem("Uzi", "Bursts of three", WeaponType.Uzi, 900),
			new WeaponItem("Riffle", "Hits three in a row", WeaponType.Riffle, 1500),
			new WeaponItem("Minigun", "Bursts of five", WeaponType.Minigun, 3000) });
		Add<BonusController>(Controller("Bonuses", controllers), "bonuses", new[] {
			new BonusItem { label = "Light", description = "Twice the light", type = BonusType.Light, price = 200 },
			new BonusItem { label = "Health", description = "A second life", type = BonusType.Health, price = 300 },
			new BonusItem { label = "Radius", description = "Kidnappers must come close", type = BonusType.Radius, price = 400 },
			new BonusItem { label = "Explosion", description = "A fallen guard blows up his foes", type = BonusType.Explosion, price = 500 },
			new BonusItem { label = "Shield", description = "One more life", type = BonusType.Shield, price = 300 } });
		Add<HelpersController>(Controller("Helpers", controllers), "helpers", new[] {
			new HelperItem { label = "Helper", description = "One more guard", price = 100, value = 1 },
			new HelperItem { label = "Helpers3", description = "Three more guards", price = 250, value = 3 },
			new HelperItem { label = "Helpers10", description = "Ten more guards", price = 700, value = 10 } });
		Add<SceneController>(Controller("Locations", controllers), "scenes", new[] {
			new SceneItem { label = "Camp", description = "The camp", scene = locations[0], level = 0 },
			new SceneItem { label = "Forest", description = "The forest", scene = locations[1], level = 2 },
			new SceneItem { label = "City", description = "The city", scene = locations[2], level = 4 } });
		GameObject audio = Controller("Audio", controllers);
		// Relies on adding AudioController having put an AudioSource on the object. The music clip
		// lasts 120 seconds.
		audio.AddComponent<AudioController>().GetComponent<AudioSource>().clip = Clip("Music", 120);
		// A straight-down orthographic camera 30 units up. UIViewport is given two markers in the
		// game menu as the map's corners: top left at (220, 280) and bottom right at (380, 130).
		MapCamera = Make("Map Camera", null, 0, 30, 0).AddComponent<Camera>();
		MapCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
		MapCamera.orthographic = true;
		Add<UIViewport>(MapCamera.gameObject, "sourceCamera", uiCamera, "fullSize", 40.0f,
			"topLeft", Make("Map Top Left", Menus[3], 220, 280, 0).transform, "bottomRight", Make("Map Bottom Right", Menus[3], 380, 130, 0).transform);

		// Activation follows creation order: GUI, Level, Game, Weapons, Bonuses, Helpers,
		// Locations, Audio.
		foreach (GameObject controller in controllers) controller.SetActive(true);
		// The sound toggle starts checked and tells the audio controller so, as NGUI's toggle does.
		AudioController.SetSound(true);
		Host.Frame();
	}

	/// <summary>
	/// Makes an enemy template whose exp equals its money and whose score is ten times its money.
	/// It returns the GameObject, not the script.
	/// </summary>
	static GameObject Kidnapper(string name, int health, int money) {
		GameObject enemy = Make(name, prefabs);
		enemy.tag = "Enemy";
		enemy.AddComponent<Animator>();
		Box(enemy, new Vector3(0, 0.75f, 0), new Vector3(1, 2.5f, 1));
		return Add<EnemyController>(enemy, "laughSFX", Clip("Laugh", 1), "screamSFX", Clip("Enemy scream", 1), "dropSFX", Clip("Drop", 0.5f),
			"grabHand", Make("Hand", enemy, 0, 1.6f, 0.6f).transform, "health", health, "exp", money, "score", money * 10, "money", money).gameObject;
	}

	static void BuildMenus() {
		// slot resets in each Panel call, so every panel lays out its buttons from the top-left
		// slot.
		Menus = new GameObject[6];
		GameObject main = Menus[0] = Panel("Main menu", true);
		Tap(main, "play", () => Gui.showSelectMenu());
		Tap(main, "shop", () => Gui.showShopMenu());
		UILabel sound = Label(Tap(main, "sound", () => AudioController.SwitchSound()), "sound", "on");
		// The last entry in Buttons is the sound button just made, since Label adds no button. The
		// appended action runs after SwitchSound and flips the label between on and off.
		Buttons[Buttons.Count - 1].Click += () => sound.text = sound.text == "on" ? "off" : "on";

		GameObject select = Menus[1] = Panel("Select menu", true);
		Add<UISelectMenu>(select, "levelLabel", Label(select, "level"));
		string[] descriptions = { "Kidnappers, and now and then a new guard", "Kidnappers only", "Zombies and kidnappers" };
		for (int i = 0; i < 3; i++) {
			GameMode mode = (GameMode)i;
			// The button is made with no action and given one at the end of the loop body, once
			// the UIModeItem exists for the lambda to capture.
			GameObject item = Tap(select, mode.ToString().ToLower(), null);
			GameObject lockSprite = Make("lock", item);
			lockSprite.AddComponent<UISprite>();
			// The required level is 0 for the first mode and i + 1 for the others, giving 0, 2 and
			// 3.
			UIModeItem modeItem = Add<UIModeItem>(item, "mode", mode, "modeDescription", descriptions[i], "level", i == 0 ? 0 : i + 1,
				"lockSprite", lockSprite, "lockLabel", Label(item, "description"));
			Buttons[Buttons.Count - 1].Click = () => { Game.SetMode(modeItem.mode); Gui.showGameMenu(); };
		}
		Tap(select, "back", () => Gui.showMainMenu());

		GameObject shopObject = Menus[2] = Panel("Shop menu", true);
		UIShopMenu shop = shopObject.AddComponent<UIShopMenu>();
		shop.cashSFX = Clip("Cash", 0.5f);
		shop.moneyLabel = Label(shopObject, "money");
		shop.levelLabel = Label(shopObject, "level");
		shop.helperLabel = Label(shopObject, "helpers");
		string[] tabs = { "weapons", "bonuses", "helpers", "locations" };
		GameObject[] tabObjects = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			// Copied because the lambda would otherwise capture the loop's single i, and every tab
			// button would switch to tab 4 once the loop ends.
			int tab = i;
			Tap(shopObject, tabs[i], () => shop.SwitchTab(tab));
			tabObjects[i] = Make(tabs[i], shopObject);
			// Only the weapons tab starts visible.
			tabObjects[i].SetActive(i == 0);
		}
		shop.weaponTab = tabObjects[0];
		shop.bonusTab = tabObjects[1];
		shop.helperTab = tabObjects[2];
		shop.locationTab = tabObjects[3];
		Tap(shopObject, "back", () => Gui.showMainMenu());
		shop.moneyPopup = Make("popup", shopObject);
		// The popup starts hidden. Its ok button is still in Buttons, but Program.Tap refuses
		// buttons that are not on screen.
		shop.moneyPopup.SetActive(false);
		Label(shop.moneyPopup, "message", "Not enough money");
		Tap(shop.moneyPopup, "ok", () => shop.HidePopup());

		string[] weapons = Enum.GetNames(typeof(WeaponType));
		shop.UIWeaponItems = new UIWeaponItem[weapons.Length];
		for (int i = 0; i < weapons.Length; i++) {
			int index = i;
			GameObject item = Make(weapons[i], tabObjects[0]);
			// Buttons are named buy- or select- plus the enum name; these are the names the tap
			// command matches.
			GameObject buy = Tap(item, "buy-" + weapons[i], () => shop.BuyItem(index));
			GameObject choose = Tap(item, "select-" + weapons[i], () => shop.SelectItem(index));
			shop.UIWeaponItems[i] = Add<UIWeaponItem>(item, "index", i, "buyButton", buy, "selectButton", choose,
				"nameLabel", Label(item, "name"), "descriptionLabel", Label(item, "description"),
				"priceLabel", Label(buy, "price"), "selectLabel", Label(choose, "select"));
		}
		string[] bonuses = Enum.GetNames(typeof(BonusType));
		shop.UIBonusItems = new UIBonusItem[bonuses.Length];
		for (int i = 0; i < bonuses.Length; i++) {
			int index = i;
			GameObject item = Make(bonuses[i], tabObjects[1]);
			GameObject buy = Tap(item, "buy-" + bonuses[i], () => shop.BuyItem(index));
			shop.UIBonusItems[i] = Add<UIBonusItem>(item, "index", i, "buyButton", buy, "nameLabel", Label(item, "name"),
				"descriptionLabel", Label(item, "description"), "priceLabel", Label(buy, "price"), "selectLabel", Label(item, "owned"));
		}
		string[] helpers = { "Helper", "Helpers3", "Helpers10" };
		shop.UIHelpersItems = new UIHelperItem[helpers.Length];
		for (int i = 0; i < helpers.Length; i++) {
			int index = i;
			GameObject item = Make(helpers[i], tabObjects[2]);
			GameObject buy = Tap(item, "buy-" + helpers[i], () => shop.BuyItem(index));
			shop.UIHelpersItems[i] = Add<UIHelperItem>(item, "index", i, "nameLabel", Label(item, "name"),
				"descriptionLabel", Label(item, "description"), "priceLabel", Label(buy, "price"));
		}
		string[] scenes = { "Camp", "Forest", "City" };
		shop.UISceneItems = new UISceneItem[scenes.Length];
		for (int i = 0; i < scenes.Length; i++) {
			int index = i;
			GameObject item = Make(scenes[i], tabObjects[3]);
			GameObject choose = Tap(item, "select-" + scenes[i], () => shop.SelectItem(index));
			// UISceneItem takes the button's Collider rather than its GameObject.
			shop.UISceneItems[i] = Add<UISceneItem>(item, "index", i, "selectButton", choose.GetComponent<Collider>(),
				"nameLabel", Label(item, "name"), "descriptionLabel", Label(item, "description"), "selectLabel", Label(choose, "select"));
		}

		GameObject hud = Menus[3] = Panel("Game menu", false);
		// Unlike the other panels, the in-game panel gets no full-screen collider. Its actions
		// look up UIGameMenu only when tapped, because the component does not exist yet while
		// these arguments are evaluated.
		Add<UIGameMenu>(hud, "levelController", Level, "workersLabel", Label(hud, "workers"), "helpersLabel", Label(hud, "helpers"),
			"moneyLabel", Label(hud, "money"), "expLabel", Label(hud, "exp"), "scoreLabel", Label(hud, "score"),
			"workButton", Tap(hud, "work", () => hud.GetComponent<UIGameMenu>().GoToWork()));
		Tap(hud, "add", () => hud.GetComponent<UIGameMenu>().AddCharacter());
		Tap(hud, "pause", () => Gui.showPauseMenu());

		GameObject pause = Menus[4] = Panel("Pause menu", true);
		Tap(pause, "resume", () => Gui.showGameMenu());
		Tap(pause, "menu", () => Gui.showMainMenu());

		GameObject finish = Menus[5] = Panel("Finish menu", true);
		// A half-second tweener on the finish panel, whose factor Show prints as fade.
		finish.AddComponent<UITweener>().duration = 0.5f;
		UISprite bar = Make("level bar", finish).AddComponent<UISprite>();
		bar.fillAmount = 0;
		Add<UIFinishMenu>(finish, "scoreLabel", Label(finish, "score"), "shareScoreLabel", Label(finish, "share score"),
			"moneyLabel", Label(finish, "money"), "levelLabel", Label(finish, "level"), "expLabel", Label(finish, "exp"),
			"levelSlider", bar);
		Tap(finish, "share", () => finish.GetComponent<UIFinishMenu>().ShareResults());
		Tap(finish, "menu", () => Gui.showMainMenu());
	}

	/// <summary>
	/// Controllers stay inactive until the end of Build, so their fields are set before any of
	/// their scripts wake.
	/// </summary>
	static GameObject Controller(string name, List<GameObject> controllers) {
		GameObject go = Make(name);
		go.SetActive(false);
		controllers.Add(go);
		return go;
	}

	static GameObject Panel(string name, bool fullScreen) {
		GameObject panel = Make(name, uiRoot);
		panel.SetActive(false);
		// Layer 8 holds every UI panel and button made here. A full-screen panel gets an 800 by
		// 600 collider across the UI.
		panel.layer = 8;
		if (fullScreen) Box(panel, Vector3.zero, new Vector3(800, 600, 1));
		slot = 0;
		return panel;
	}

	// An NGUI button: a layer-8 collider in the UI and the calls its onClick was wired to.
	static GameObject Tap(GameObject parent, string name, Action click) {
		GameObject button = Make(name, parent);
		button.layer = 8;
		// Five buttons a row, 160 apart from x = -320 and 45 apart downward from y = 270, placed
		// in world space from the UI root. Slot 0 is (-320, 270), slot 4 is (320, 270) and slot 5
		// is (-320, 225). z = -1 puts them in front of the panel's collider.
		button.transform.position = uiRoot.transform.position + new Vector3(slot % 5 * 160 - 320, 270 - slot / 5 * 45, -1);
		slot++;
		Box(button, Vector3.zero, new Vector3(150, 40, 1));
		Buttons.Add(new Button { Name = name, Object = button, Click = click });
		return button;
	}

	static UILabel Label(GameObject parent, string name, string text = "") {
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		// The position is local, so x, y and z are offsets from the parent when there is one.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static void Box(GameObject go, Vector3 center, Vector3 size) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
	}

	static AudioClip Clip(string name, float seconds) {
		// Mono at 44100 samples a second, so the clip's length equals the given seconds; for
		// example, 0.2 gives 8820 samples.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	// Adds a script and sets its serialized fields, given as name, value pairs.
	static T Add<T>(GameObject go, params object[] fields) where T : Component {
		T component = go.AddComponent<T>();
		// Reads name, value pairs. An odd count throws on the missing value, an unknown name makes
		// SetValue throw on a null FieldInfo, and a value of the wrong type throws as well.
		for (int i = 0; i < fields.Length; i += 2) Field(typeof(T), (string)fields[i]).SetValue(component, fields[i + 1]);
		return component;
	}

	public static FieldInfo Field(Type type, string name) {
		// Finds public or non-public instance fields. A private field declared only on a base
		// class is not found, which gives null.
		return type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}
}
