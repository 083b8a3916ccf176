/*
 * Keeps toggling its light on and off, holding each state for at least time seconds, counted down
 * frame by frame.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour {

    private float timer;
    public float time = 0.05f;

	void Start () {	
        timer = time;
        StartCoroutine("Flicker");
	}
    IEnumerator Flicker() {
        while (true) {
            GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
            // Always yields at least one frame, even if time is zero or negative.
            do {
                timer -= Time.deltaTime;
                yield return null;
            } while (timer > 0);
            timer = time;
        }
    }
}
