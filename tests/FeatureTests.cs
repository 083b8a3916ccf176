/*
 * Checks bonuses, sound, quitting, effects and gizmos through the same scripted input a player
 * would use. Each test starts from the session's scene, optionally rewritten prefs, and a game
 * begun with Play. It drives the game with Run commands and clicks, then reads state back through
 * Scene, Host and the controllers' static getters. Expected values come from the running game:
 * light angles, hit counts, sound names, object lifetimes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FeatureTests : Session {
	/// <summary>
	/// Instantiated objects carry the prefab name plus "(Clone)", so this finds the first live copy
	/// of a prefab, or null when none exists.
	/// </summary>
	static GameObject Clone(string name) { return Host.Objects.FirstOrDefault(o => o.name == name + "(Clone)"); }

	[Fact]
	public void HealthShieldExplosionAndLightBonusesWorkInPlay() {
		// Exp=200 puts the player at level 4, which is enough for zombie mode. With one guard the
		// spot angle is 45 in TheSpotLightFollowsTheGuardCount, so 90 here is the Light bonus
		// doubling it.
		Restart("Health=1 Shield=1 Explosion=1 Light=1 Exp=200");
		Play("zombie");
		Run("wait 3");
		Assert.Equal(90, Scene.SpotLight.spotAngle, 0);
		PersonController guard = Guard();
		EnemyController near = Kidnapper(guard.transform.position.x + 4, 0), far = Kidnapper(guard.transform.position.x, 9);
		ZombieController zombie = Spawn<ZombieController>(Scene.Level.zombiesPrefabs[0], -14, 10);
		Run("wait 0.1");
		guard.hit();
		guard.hit();
		Assert.False(guard.isDead || near.isDead || zombie.isDead);
		// With the Health bonus the guard survives two hits and dies on the third. The Explosion
		// bonus then kills the kidnapper 4 units away and the zombie, but not the kidnapper 9
		// units deep.
		guard.hit();
		Run("wait 0.1");
		Assert.True(guard.isDead && near.isDead && zombie.isDead);
		Assert.False(far.isDead);
		Assert.NotNull(Clone("Explosion"));
	}

	[Fact]
	public void SoundTogglesOffDroppingRequestsAndOnAgain() {
		Play();
		Run("tap pause", "tap menu", "show", "tap sound");
		// Muting stops the music at once. Every sound requested later is dropped rather than
		// queued.
		Assert.Equal(new[] { "Music (stopped)" }, Host.Sounds);
		Assert.Contains("sound: off", Run("show"));
		Run("tap play", "tap standart", "wait 2");
		ClickOn(Kidnapper(Guard().transform.position.x, 8));
		Run("wait 1");
		Assert.Empty(Host.Sounds);
		Run("tap pause", "tap menu", "tap sound", "wait 0.1");
		Assert.Equal("Music (playing)", Host.Sounds.First());
	}

	[Fact]
	public void EscapeQuitsAndWritesThePrefs() {
		Restart("Money=300");
		Run("tap shop", "tap buy-Revolver", "key Escape");
		// Escape in the shop does not quit. It quits only once a game is running.
		Assert.False(Host.QuitRequested);
		Run("tap back", "tap play", "tap standart");
		Assert.Equal("the game quit; prefs written", Run("key Escape"));
		Assert.Contains("Revolver=1", File.ReadAllLines(prefs));
		// Revolver costs the full 300, which leaves Money=0 in the written prefs.
		Assert.Contains("Money=0", File.ReadAllLines(prefs));
	}

	[Fact]
	public void AClickOnTheWallSpawnsTheDemoParticleFacingTheNormalWhichBillboardsAndGoes() {
		Play();
		Click(new Vector3(1, 2, 19.75f));
		GameObject sparks = Clone("Sparks");
		Assert.Equal(19.75f, sparks.transform.position.z, 3);
		// The sparks face against the wall's normal, which points toward -z.
		Assert.Equal(-1, sparks.transform.forward.z, 3);
		Transform spin = sparks.transform.Cast<Transform>().Single();
		Assert.NotEqual(0, spin.localRotation.eulerAngles.y, 1);
		Mesh mesh = spin.GetComponent<ParticleSystemRenderer>().mesh;
		Assert.Equal("Quad(Clone)", mesh.name);
		Vector3 camera = Scene.WorldCamera.transform.rotation * Vector3.up;
		// A dot product of 1 means the quad's edge from vertex 1 to vertex 3, after the spin
		// rotation, is one unit long along the camera's up axis. In other words, the particle is
		// billboarded.
		Assert.Equal(1, Vector3.Dot(spin.rotation * mesh.vertices[3] - spin.rotation * mesh.vertices[1], camera), 4);
		Assert.Contains("effects: Sparks", Run("show"));
		Run("wait 1.5");
		// A destroyed Unity object compares as false, so this checks that the effect removed
		// itself.
		Assert.False(sparks);
	}

	[Fact]
	public void ShellsRiverExplosionFlickerAndTheMapViewportRunOnTheirOwn() {
		Assert.False(Scene.MapCamera.enabled);
		Play();
		Assert.True(Scene.MapCamera.enabled);
		Assert.Equal(new Rect(0.775f, 430 / 600f, 0.2f, 0.25f).ToString(), Scene.MapCamera.rect.ToString());
		Assert.Equal(10, Scene.MapCamera.orthographicSize, 3);
		Assert.Equal(0.1f * Time.time, Scene.River.GetComponent<Renderer>().material.mainTextureOffset.x, 4);

		Click(new Vector3(0, 0, 5));
		Run("wait 0.12");
		Rigidbody shell = Clone("Shell").GetComponent<Rigidbody>();
		Assert.True(shell.velocity.magnitude > 0 && shell.angularVelocity.magnitude > 0);
		Run("wait 1");
		Assert.False(shell);

		GameObject explosion = Object.Instantiate(Guard().explosionFX);
		// Samples the light every 0.02 s. The expected pattern is on only for the fourth to sixth
		// samples.
		bool[] light = Enumerable.Range(0, 8).Select(i => { Run("wait 0.02"); return explosion.GetComponent<Light>().enabled; }).ToArray();
		Assert.Equal(new[] { false, false, false, true, true, true, false, false }, light);
		Run("wait 0.7");
		Assert.True(explosion);
		Run("wait 0.3");
		// The object is still present after about 0.86 s and gone by about 1.16 s.
		Assert.False(explosion);
	}

	[Fact]
	public void GizmosDrawTheTargetAndSpawnIcons() {
		string icons = Run("gizmos");
		Assert.Equal(6, icons.Split('\n').Count(l => l.StartsWith("Target.png at ")));
		Assert.Equal(4, icons.Split('\n').Count(l => l.StartsWith("Spawn.png at ")));
		Assert.Contains("Spawn.png at (14.00, 0.00, -8.00)", icons);
	}
}
