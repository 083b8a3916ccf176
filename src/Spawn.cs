/*
 * Marks a spawn position in the Scene view with an icon.
 */
using UnityEngine;

public class Spawn : MonoBehaviour
{
	#region Methods
	
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "Spawn.png", false);
	}

	#endregion
}
