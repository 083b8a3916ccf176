/*
 * When clicked, raycasts from the mouse into its own collider and places a particle from demo at
 * the hit, facing along the surface normal.
 */
using UnityEngine;

public class WFX_Demo_Wall : MonoBehaviour {

	public WFX_Demo demo;

	void OnMouseDown() {
		RaycastHit hit = new RaycastHit();
		if(GetComponent<Collider>().Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 9999))
		{			
			GameObject particles = demo.spawnParticle();
			particles.transform.position = hit.point;
			particles.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
		}
	}
}
