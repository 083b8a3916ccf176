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

	// Quits (writing the prefs) and starts a new session on the same prefs file.
	protected void Restart(string prefsText = null) {
		Host.Quit();
		if (prefsText != null) File.WriteAllText(prefs, prefsText);
		Scene.Build(prefs, 7);
	}

	protected static string Run(params string[] lines) {
		return string.Join("\n", lines.Select(Program.Run));
	}

	public void Dispose() { File.Delete(prefs); }
}
