/*
 * Scrolls the renderer's main texture offset each physics step by offsetSpeed units per second.
 */
using UnityEngine;

public class River : MonoBehaviour 
{
	#region Variables

	[SerializeField]
	Renderer renderer;

	[SerializeField]
	Vector2 offsetSpeed;

	#endregion

	#region Method

	void FixedUpdate ()
	{
		renderer.material.mainTextureOffset += offsetSpeed * Time.deltaTime;
	}

	#endregion
}
