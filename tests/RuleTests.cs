/*
 * Pins the game's rules down with exact numbers: coordinate conversions and name lookups, weapon
 * handout, the experience curve, wave spawning per mode, fear and panic, grab reach, and the audio
 * queue. Several tests set private fields such as gameTimer or generateTime through Scene.Field,
 * to reach timed events without waiting them out. Level cases rebuild the session once per value
 * through Restart.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Session {
	[Fact]
	public void PublicCallsConvertPointsFindByNameAndShootStraightAhead() {
		Vector3 world = new Vector3(2, 0, 3), screen = Scene.WorldCamera.WorldToScreenPoint(world);
		Vector3 ui = GUIController.FromWorldToUI(world);
		// Each pair of conversions must round-trip to within 0.001 of the start point.
		Assert.Equal(0, Vector3.Distance(world, GUIController.FromUIToWorld(ui)), 3);
		Assert.Equal(0, Vector3.Distance(world, GUIController.FromScreenToWorld(screen)), 3);
		Assert.Equal(0, Vector3.Distance(ui, GUIController.FromScreenToUI(screen)), 3);
		Assert.Equal(0, Vector3.Distance(screen, GUIController.FromUIToScreen(ui)), 3);
		// Before play, the first menu is under the pointer. Once a game starts, nothing is.
		Assert.Same(Scene.Menus[0], GUIController.UIHoveredObject());

		Assert.True(WeaponController.BuyWeapon("Uzi").isEnable);
		Assert.Equal(WeaponType.Uzi, WeaponController.SelectWeapon("Uzi").type);
		Assert.Null(WeaponController.SelectWeapon("Laser"));
		// A failed weapon lookup returns null and logs an error. Scene and bonus lookups return
		// null for unknown names or ids.
		Assert.Contains("error: ERROR: Can't find Laser weapon.", Host.Log);
		Assert.True(SceneController.SelectScene("Forest").scene.activeSelf);
		Assert.Null(SceneController.SelectScene("Moon"));
		Assert.Equal(BonusType.Shield, BonusController.GetBonusByName("Shield").type);
		Assert.Null(BonusController.GetBonusByName("Wings"));
		Assert.Null(BonusController.GetBonusByID(5));
		Assert.Equal("Radius", BonusController.GetBonusByID(2).label);

		Play();
		Assert.Null(GUIController.UIHoveredObject());
		PersonController guard = Guard();
		// Places a kidnapper 8 units along the guard's forward vector, so a direct shoot() call
		// must hit it.
		EnemyController ahead = Kidnapper(guard.transform.position.x + 8 * guard.transform.forward.x, 8 * guard.transform.forward.z);
		guard.weapon.shoot();
		Run("wait 0.12");
		Assert.True(ahead.isDead);
	}

	[Fact]
	public void NewGuardsHoldOnlyOwnedWeapons() {
		Restart("Uzi=1 Helpers=5");
		Play();
		Run("tap add", "tap add", "tap add", "tap add", "tap add");
		string[] held = PersonController.Characters.Select(p => p.weapon.name).ToArray();
		Assert.Equal(6, held.Length);
		// Six guards, and every one holds either the default Pistol or the owned Uzi.
		Assert.All(held, w => Assert.Contains(w, new[] { "Pistol", "Uzi" }));
		Assert.Contains("Uzi", held);
	}

	[Fact]
	public void LevelsGrowByAQuarterAndTheLevelIsTheFirstThresholdNotReached() {
		// Level thresholds start at 100 and grow by a quarter each time: 100, 125, 156.25,
		// 195.3125. The level is the index of the first threshold not yet reached. At 1e12 the
		// level stays at 100, even though the hundredth threshold, about 4.9e11, is already
		// passed.
		float[] exp = { 0, 99.9f, 100, 124.9f, 125, 156.25f, 1e12f };
		int[] level = { 0, 0, 1, 1, 2, 3, 100 };
		for (int i = 0; i < exp.Length; i++) {
			Restart("Exp=" + exp[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
			Assert.Equal(level[i], GameController.GetLevel());
		}
		Restart("Exp=130");
		// At 130 experience the player is level 2. The next threshold, 156.25, is index 2, and the
		// one after it is 195.3125.
		Assert.Equal(3, GameController.GetNextLevel());
		Assert.Equal(156.25f, GameController.GetLevelExperience());
		Assert.Equal(195.3125f, GameController.GetNextLevelExperience());
	}

	[Fact]
	public void EachModeSpawnsItsOwnWavesAndStrongerKidnappersJoinAtHalfAMinuteAndAMinute() {
		Restart("Exp=200");
		Play("survive");
		Run("wait 8");
		Assert.Single(PersonController.Characters);
		Assert.Null(ZombieController.Zombies);
		Assert.True(EnemyController.Enemies.Count >= 3);
		Assert.All(EnemyController.Enemies, e => Assert.Equal("Kidnapper(Clone)", e.name));
		Run("tap pause", "tap menu", "tap play", "tap survive");
		// Setting gameTimer to 30 and then 60 skips ahead to the points where Brute and then Boss
		// kidnappers join the survive waves.
		Scene.Field(typeof(LevelController), "gameTimer").SetValue(Scene.Level, 30);
		Run("wait 8");
		Assert.Contains(EnemyController.Enemies, e => e.name == "Brute(Clone)");
		Scene.Field(typeof(LevelController), "gameTimer").SetValue(Scene.Level, 60);
		Run("wait 12");
		Assert.Contains(EnemyController.Enemies, e => e.name == "Boss(Clone)");

		Run("tap pause", "tap menu", "tap play", "tap zombie", "wait 8");
		Assert.True(ZombieController.Zombies.Count >= 2);
		Assert.NotEmpty(EnemyController.Enemies);
		// A tiny generateTime makes new guards appear quickly in zombie mode.
		Scene.Field(typeof(LevelController), "generateTime").SetValue(Scene.Level, 0.01f);
		Run("wait 5");
		Assert.True(PersonController.Characters.Count > 1);
	}

	[Fact]
	public void MissesRaiseFearAHitLowersItAndAtOneTheGuardPanicsAndIsLost() {
		Play();
		PersonController guard = Guard();
		ClickOn(Kidnapper(guard.transform.position.x, 8));
		Run("wait 0.6");
		// A hit resets fear to 0. Each following miss adds 0.2, so the fifth miss reaches 1 and
		// the guard panics.
		Assert.Equal(0, (float)Get(guard, "fear"));
		for (int i = 1; i <= 5; i++) {
			Assert.False(guard.isPanic);
			Click(new Vector3(guard.transform.position.x, 0, -6));
			Run("wait 0.6");
			Assert.Equal(i * 0.2f, (float)Get(guard, "fear"), 4);
		}
		Assert.True(guard.isPanic);
		Assert.Contains("Panic", Host.Sounds);
		// A panicking guard heads for the point (-14, 0, 10) and dies once he arrives there.
		Assert.Equal(new Vector3(-14, 0, 10), ((Transform)Get(guard, "target")).position);
		Run("wait 12");
		Assert.Equal(PersonController.State.Death, guard.state);
		Assert.InRange(Vector3.Distance(guard.transform.position, new Vector3(-14, guard.transform.position.y, 10)), 0, 0.1f);
	}

	[Fact]
	public void KidnappersGrabFromTwoUnitsOrFromCloseWithTheRadiusBonus() {
		foreach (string bonus in new[] { "", "Radius=1" }) {
			Restart(bonus);
			Play();
			PersonController guard = Guard();
			EnemyController enemy = Kidnapper(guard.transform.position.x - 4, 0);
			while (enemy.state != EnemyController.State.Grab) Run("wait 0.02");
			float reach = bonus == "" ? 2 : 0.2f;
			// The grab starts within 0.05 inside the reach: 2 units normally, 0.2 with the Radius
			// bonus.
			Assert.InRange(Vector3.Distance(enemy.transform.position, guard.transform.position), reach - 0.05f, reach);
		}
	}

	[Fact]
	public void AudioPlaysDelayedClipsOneDueClipPerFixedStep() {
		AudioClip a = AudioClip.Create("A", 100, 1, 100, false), b = AudioClip.Create("B", 100, 1, 100, false);
		Run("wait 1", "show");
		AudioController.PlaySound(a, 0.5f);
		AudioController.PlaySound(b);
		AudioController.PlaySound(b);
		Host.Frame();
		// Only one due clip plays per frame, so the two B requests take two frames.
		Assert.Equal(new[] { "B" }, Host.Sounds);
		Host.Frame();
		Assert.Equal(new[] { "B", "B" }, Host.Sounds);
		Run("wait 0.4");
		Assert.Equal(2, Host.Sounds.Count);
		Run("wait 0.1");
		// A, delayed by 0.5 s, plays only after both waits add up to that delay.
		Assert.Equal(new[] { "B", "B", "A" }, Host.Sounds);
		AudioController.SetSound(false);
		AudioController.PlaySound(a);
		Run("wait 0.1");
		AudioController.SetSound(true);
		Run("wait 0.1");
		// A request made while muted is dropped, not played on unmute. Muting stops the music and
		// unmuting restarts it.
		Assert.Equal(new[] { "B", "B", "A", "Music (stopped)", "Music (playing)" }, Host.Sounds);
	}
}
