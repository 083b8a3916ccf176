/*
 * Covers the core play loop: shooting, kidnapping, zombie attacks, light sizing, helpers, the end
 * of a game and sharing. Each test spawns enemies at chosen offsets from the first guard and
 * advances time with "wait". It then checks states, sounds and the LevelController and
 * GameController counters. Kills and session totals are read both during play and after Restart,
 * so persistence to the prefs file is covered too.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : Session {
	[Fact]
	public void AClickMakesTheReadyGuardFireAndAKillPaysWhileFiringTooSoonJams() {
		Play();
		// The kidnapper 12 units out sits behind the target, on the same line as the shot, and
		// must survive. That shows a shot stops at its first hit.
		EnemyController behind = Kidnapper(Guard().transform.position.x, 12), enemy = Kidnapper(Guard().transform.position.x, 8);
		Run("wait 0.5");
		Host.Sounds.Clear();
		ClickOn(enemy);
		Run("wait 0.3");
		Assert.True(enemy.isDead);
		Assert.False(behind.isDead);
		// One kidnapper kill pays 10 money, 100 score and 10 experience.
		Assert.Equal(new[] { 10, 100, 10 }, new[] { LevelController.GetMoneyCount(), LevelController.GetScoreCount(), LevelController.GetExpCount() });
		Assert.Equal(new[] { "Pistol shot", "Enemy scream" }, Host.Sounds.Take(2));
		Assert.True(Guard().transform.forward.z > 0.99f);
		// Firing again straight away, before the guard is ready, plays "Jam" instead of a shot.
		Click(new Vector3(0, 0, 5));
		Run("wait 0.1");
		Assert.Contains("Jam", Host.Sounds);
	}

	[Fact]
	public void KidnappersGrabTheNearestIdleGuardCarryHimHomeAndVanishAndHeDies() {
		Play();
		Run("tap add");
		// "tap add" brings a second guard, so the kidnapper has to choose. The test expects it to
		// pick the first guard, who is nearest.
		float x = Guard().transform.position.x - 4;
		EnemyController enemy = Kidnapper(x, 0);
		Run("wait 0.1");
		Assert.Same(Guard(), Get(enemy, "grabTarget"));
		Run("wait 2.5");
		Assert.Equal(PersonController.State.Catched, Guard().state);
		Assert.True(enemy.isGrab);
		Run("wait 2");
		Assert.Equal(EnemyController.State.Death, enemy.state);
		// The kidnapper carries the guard back to its own spawn x, within 0.1.
		Assert.InRange(Vector3.Distance(enemy.transform.position, new Vector3(x, enemy.transform.position.y, 0)), 0, 0.1f);
		PersonController taken = Guard();
		Run("wait 3");
		Assert.False(enemy);
		Assert.Equal(PersonController.State.Death, taken.state);
		Run("wait 3.1");
		Assert.False(taken);
	}

	[Fact]
	public void ZombiesChaseAndHitThroughTheAttackAnimationEvent() {
		Restart("Exp=200");
		Play("zombie");
		ZombieController zombie = Spawn<ZombieController>(Scene.Level.zombiesPrefabs[0], Guard().transform.position.x, 5);
		Run("wait 2");
		// The zombie starts 5 units from the guard. After 2 s it has not reached him yet, and
		// after 4 s its Attack animation event has killed him.
		Assert.Equal(PersonController.State.Idle, Guard().state);
		Run("wait 2");
		Assert.Equal("Attack", Get(zombie, "state").ToString());
		Assert.Equal(PersonController.State.Death, Guard().state);
		Assert.Contains("log: Hit from animation", Run("show"));
	}

	[Fact]
	public void TheSpotLightFollowsTheGuardCount() {
		Restart("Helpers=2");
		Play();
		Run("wait 5");
		Assert.Equal(45, Scene.SpotLight.spotAngle, 0);
		Run("tap add", "tap add", "wait 5");
		// With two helpers added there are three guards, and the spot angle widens from 45 to 55.
		Assert.Equal(55, Scene.SpotLight.spotAngle, 0);
	}

	[Fact]
	public void AddUsesAHelperAndGoToWorkPaysForTheCrowdAndSendsAllButTheFirstAway() {
		Restart("Helpers=7");
		Play();
		Run("tap add", "tap add", "tap add", "tap add");
		// The work button is not on screen yet, so releaseCharacters is called directly before
		// adding once more.
		Assert.Equal("work is not on screen", Run("tap work"));
		Scene.Level.releaseCharacters();
		Assert.Equal(0, LevelController.GetMoneyCount());
		Run("tap add", "wait 0.1");
		string hud = Run("show");
		Assert.Contains("workers: 6/6\n  helpers: 0\n", hud);
		Assert.Equal(2, GameController.GetHelpers());
		Run("tap work");
		Assert.Equal(new[] { 60, 600, 300, 7 }, new[] { LevelController.GetMoneyCount(), LevelController.GetScoreCount(), LevelController.GetExpCount(), LevelController.GetWorkersCount() });
		Assert.False(Guard(0).isPanic);
		// Go-to-work keeps the first guard in place. Every other guard panics and walks to a Spawn
		// point.
		Assert.All(PersonController.Characters.Skip(1), p => Assert.True(p.isPanic && p.state == PersonController.State.Move && Get(p, "target") is Transform t && t.GetComponent<Spawn>()));
	}

	[Fact]
	public void WithNoGuardLeftTheGameEndsTheSessionIsBankedAndTheFinishScreenCountsUp() {
		Restart("Money=5 Exp=50");
		Play();
		ClickOn(Kidnapper(Guard().transform.position.x, 8));
		Kidnapper(Guard().transform.position.x - 3, 0);
		Run("wait 10");
		Assert.Equal(GameState.Finish, GameController.state);
		// Prefs start at Money=5 and Exp=50, and one kill adds 10 money and 10 experience, giving
		// totals of 15 and 60. The second kidnapper then takes the only guard, which ends the
		// game.
		Assert.Equal(new[] { 100, 15 }, new[] { GameController.GetScore(), GameController.GetMoney() });
		Assert.Equal(60, GameController.GetExperience());
		Run("wait 5");
		// The finish screen shows only this session's gains, 10 money and 10 experience, not the
		// banked totals.
		Assert.StartsWith("Finish menu (fade 1.00)\n  sprite level bar 0.50\n  score: 100\n  share score: 100\n  money: 10\n  level: 0\n  exp: 10", Run("show"));
		Restart();
		// The score survives a restart, so it was written at the finish.
		Assert.Equal(100, GameController.GetScore());
	}

	[Fact]
	public void ShareSendsTheScoreThroughAnAndroidSendIntent() {
		StringWriter console = new StringWriter();
		TextWriter standard = System.Console.Out;
		// Output is captured from standard output, where the share call writes the intent it would
		// start. The original writer is put back before asserting.
		System.Console.SetOut(console);
		LevelController.AdjustScoreCount(120);
		Scene.Gui.showFinishMenu();
		Run("tap share");
		System.Console.SetOut(standard);
		Assert.Equal("android.app.Activity started android.content.Intent [setAction android.intent.action.SEND, setType text/plain, putExtra android.intent.extra.TEXT = My score: 120]", console.ToString().Trim());
	}
}
