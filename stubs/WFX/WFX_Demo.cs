// Stand-in for the effects pack's demo script (WFX_Demo): it holds the demo's current particle
// prefab and spawns a copy of it on request. Not the pack's code; written from its one caller.
using UnityEngine;

public class WFX_Demo : MonoBehaviour {
	public GameObject currentParticle;

	public GameObject spawnParticle() {
		return Instantiate(currentParticle);
	}
}
