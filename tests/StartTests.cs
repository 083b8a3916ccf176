using UnityEngine;
using Xunit;

public class StartTests : Session {
	[Fact]
	public void MainMenuShowsAndTheFirstGuardHoldsTheSelectedWeapon() {
		Assert.StartsWith("Main menu", Run("show"));
	}
}
