/*
 * Holds one PersonController for this point, which other code sets, reads and clears, and draws an
 * icon at the point in the Scene view.
 */
using UnityEngine;

public class Target : MonoBehaviour 
{
	#region Variables

	[SerializeField]
	PersonController _character;

	#endregion

	#region Methods

	public PersonController GetCharacter ()
	{
		return _character;
	}

	public void SetCharacter (PersonController character)
	{
		_character = character;
	}

	public void RemoveCharacter ()
	{
		_character = null;
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "Target.png", false);
	}

	#endregion
}
