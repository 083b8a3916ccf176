/*
 * Covers startup from saved prefs, the menu state machine, pausing, and mode locks. The tests
 * check which menu panel is shown, which weapon the first guard holds, and whether time stops
 * while paused.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : Session {
	[Fact]
	public void SavedProgressLoadsTheMainMenuShowsAndTheFirstGuardHoldsTheSelectedWeapon() {
		Restart("Money=50 Shootgun=1 weaponSelect=2");
		Assert.StartsWith("Main menu", Run("show"));
		Assert.Equal(50, GameController.GetMoney());
		Run("wait 0.5");
		Assert.Single(PersonController.Characters);
		Assert.InRange(Vector3.Distance(Scene.Level.targetPoints[0].transform.position, Guard().transform.position), 0, 0.1f);
		Assert.Equal("Shootgun", Guard().weapon.name);
		// The Shootgun is the guard's weapon 2 in the prefs, but the animator's Weapon parameter
		// reads 1 for it.
		Assert.Equal(1, Guard().GetComponent<Animator>().GetFloat("Weapon"));
		Assert.Equal(new[] { "Shootgun" }, Guard().weapons.Where(w => w.gameObject.activeSelf).Select(w => w.name));
	}

	[Fact]
	public void EachMenuCallShowsExactlyItsPanelAndPauseKeepsTheSession() {
		string[] calls = { "showMainMenu", "showSelectMenu", "showShopMenu", "showGameMenu", "showPauseMenu", "showFinishMenu" };
		for (int i = 0; i < calls.Length; i++) {
			typeof(GUIController).GetMethod(calls[i]).Invoke(Scene.Gui, null);
			// Each menu call sets the GameState at the same index and activates only the matching
			// panel.
			Assert.Equal((GameState)i, GameController.state);
			Assert.Equal(new[] { Scene.Menus[i] }, Scene.Menus.Where(m => m.activeInHierarchy));
		}
		Run("tap menu");
		Play();
		Run("wait 3");
		PersonController guard = Guard();
		EnemyController enemy = EnemyController.Enemies[0];
		Vector3 at = enemy.transform.position;
		Run("tap pause", "wait 1");
		Assert.Equal(0, Time.timeScale);
		// Pausing sets timeScale to 0, so the enemy does not move.
		Assert.Equal(at, enemy.transform.position);
		Run("tap resume", "wait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.True(guard && enemy);
		Assert.NotEqual(at, enemy.transform.position);
	}

	[Fact]
	public void ModesBelowThePlayersLevelAreLockedAndChoosingOneStartsIt() {
		Run("tap play");
		string menu = Run("show");
		Assert.Contains("level: 0", menu);
		// At level 0, survive is locked because it needs level 2, and tapping it leaves the state
		// on Select.
		Assert.Contains("[survive] locked\n    sprite lock 1.00\n    description: Kidnappers only / Need 2 level", menu);
		Assert.Equal("survive is locked", Run("tap survive"));
		Assert.Equal(GameState.Select, GameController.state);

		Restart("Exp=130");
		Run("tap play");
		Assert.Contains("level: 2", Run("show"));
		// 130 experience is level 2, which opens survive while zombie stays locked.
		Assert.Equal("zombie is locked", Run("tap zombie"));
		Run("tap survive");
		Assert.Equal(GameMode.Survive, GameController.mode);
		Assert.Equal(GameState.Game, GameController.state);
	}
}
