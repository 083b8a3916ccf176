/*
 * Buys weapons, bonuses, helper packs and locations from the shop menu. Each test then checks
 * money, ownership and selection, and checks that all of it survives a Restart through the prefs
 * file. The test also checks what the shop shows, since its labels and prices come back from
 * "show".
 */
using UnityEngine;
using Xunit;

public class ShopTests : Session {
	[Fact]
	public void WeaponsAreBoughtWithEnoughMoneySelectedAndSaved() {
		Restart("Money=400");
		Run("tap shop");
		Assert.Contains("[buy-Revolver]\n        price: 300", Run("show"));
		// Revolver costs 300, so buying it takes 400 down to 100 and plays "Cash".
		Run("tap buy-Revolver");
		Assert.Equal(100, GameController.GetMoney());
		Assert.Contains("Cash", Host.Sounds);
		Run("tap buy-Shootgun");
		// The Shootgun costs more than the 100 left, so the money is unchanged, the weapon stays
		// disabled and a message waits for "ok".
		Assert.Equal(100, GameController.GetMoney());
		Assert.False(WeaponController.GetWeapon(2).isEnable);
		Assert.Contains("message: Not enough money", Run("show"));
		Run("tap ok");
		Assert.DoesNotContain("Not enough money", Run("show"));
		Run("tap select-Revolver");
		Assert.Contains("[select-Revolver]\n        select: Selected", Run("show"));

		Restart();
		Assert.Equal(100, GameController.GetMoney());
		Assert.True(WeaponController.GetWeapon(1).isEnable);
		Assert.Equal(WeaponType.Revolver, WeaponController.GetSelectedWeapon().type);
		// After a restart the first guard holds the saved selection.
		Assert.Equal("Revolver", Guard().weapon.name);
	}

	[Fact]
	public void BonusesAreBoughtShownAsOwnedAndSaved() {
		Restart("Money=300");
		Run("tap shop", "tap bonuses", "tap buy-Light");
		string shop = Run("show");
		Assert.Contains("Light\n      name: Light\n      description: Twice the light\n      owned: Selected", shop);
		Assert.Contains("[buy-Health]\n        price: 300", shop);
		// Light costs 200, taking 300 down to 100.
		Assert.Equal(100, GameController.GetMoney());
		Restart();
		Assert.True(BonusController.GetBonusByType(BonusType.Light).isEnable);
		Assert.False(BonusController.GetBonusByType(BonusType.Health).isEnable);
	}

	[Fact]
	public void HelperPacksRaiseTheHelperCountAndAreSaved() {
		Restart("Money=300 Helpers=1");
		Run("tap shop", "tap helpers", "tap buy-Helpers3");
		Assert.Equal(4, GameController.GetHelpers());
		Assert.Contains("helpers: 4", Run("show"));
		Restart();
		Assert.Equal(4, GameController.GetHelpers());
		// The three-helper pack costs 250 and lifts the helper count from 1 to 4.
		Assert.Equal(50, GameController.GetMoney());
	}

	[Fact]
	public void LocationsUnlockAtTheirLevelAndTheSelectedOneIsActivatedAndSaved() {
		Run("tap shop", "tap locations");
		Assert.Contains("[select-City] locked\n        select: Locked\n      name: City\n      description: need 4 level", Run("show"));
		Assert.Equal("select-City is locked", Run("tap select-City"));

		// 200 experience passes the 195.3125 threshold, which is level 4, the level City needs.
		Restart("Exp=200");
		Run("tap shop", "tap locations", "tap select-City");
		Assert.Contains("[select-City]\n        select: Selected", Run("show"));
		// Only the selected location's scene is active.
		Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(SceneItems(), s => s.scene.activeSelf));
		Assert.Contains("world: location City,", Run("show"));
		Restart();
		Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(SceneItems(), s => s.scene.activeSelf));
		Assert.Equal("City", SceneController.GetSelectedScene().label);
	}

	static SceneItem[] SceneItems() {
		return new[] { SceneController.GetScene(0), SceneController.GetScene(1), SceneController.GetScene(2) };
	}
}
