using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays on a fresh session of the example's own scene: seeded Random, prefs in a
// temporary file.
public abstract class Session : IDisposable {
	protected readonly string prefs = Path.GetTempFileName();

	protected Session() { Scene.Build(prefs, 7); }

	// Quits (writing the prefs) and starts a new session on the prefs file, edited first if given.
	protected void Restart(string prefsText = null) {
		Host.Quit();
		if (prefsText != null) File.WriteAllText(prefs, prefsText.Replace(' ', '\n'));
		Scene.Build(prefs, 7);
	}

	protected static string Run(params string[] lines) {
		return string.Join("\n", lines.Select(Program.Run));
	}

	// Starts a game in that mode and waits until the first guard stands at his target point.
	protected static void Play(string mode = "standart") {
		Run("tap play", "tap " + mode, "wait 2");
		Assert.Equal(PersonController.State.Idle, Guard().state);
	}

	protected static PersonController Guard(int i = 0) { return PersonController.Characters[i]; }

	protected static T Spawn<T>(GameObject prefab, float x, float z) {
		return UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity).GetComponent<T>();
	}

	protected static EnemyController Kidnapper(float x, float z) { return Spawn<EnemyController>(Scene.Level.enemiesPrefabs[0], x, z); }

	protected static string Click(Vector3 world) {
		Vector3 p = Scene.WorldCamera.WorldToScreenPoint(world);
		return Run(FormattableString.Invariant($"click {p.x} {p.y}"));
	}

	protected static string ClickOn(Component c) { return Click(c.transform.position + Vector3.up); }

	protected static object Get(object o, string field) { return Scene.Field(o.GetType(), field).GetValue(o); }

	public void Dispose() { File.Delete(prefs); }
}
