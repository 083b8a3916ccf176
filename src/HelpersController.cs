/*
 * Lists the helper items on offer and lets other code look one up or buy one by index through a
 * single registered instance.
 */
using UnityEngine;

/// <summary>
/// Serializable so the helpers array can be edited in the inspector.
/// </summary>
[System.Serializable]
public class HelperItem {
	public string label;
	public string description;

	public int price;
	public int value;
}

public class HelpersController : MonoBehaviour {
	private static HelpersController instantiate;
	public HelperItem[] helpers;

	public static HelperItem BuyHelper(int index) {
		if (instantiate == null) return null;

		if(instantiate.helpers == null || instantiate.helpers.Length == 0) return null;
		// An index out of range, an empty array or no instance returns null without changing
		// anything.
		if(index < 0 || index >= instantiate.helpers.Length) return null;
 
		// Buying adds the item's value to GameController's helper count.
		GameController.AdjustHelpers(instantiate.helpers[index].value);
		return instantiate.helpers[index];
	}

	public static HelperItem GetHelper(int index) {
		if (instantiate == null) return null;
		
		if(instantiate.helpers == null || instantiate.helpers.Length == 0) return null;
		if(index < 0 || index >= instantiate.helpers.Length) return null;

		return instantiate.helpers[index];
	}

	private void Awake() {
		if (instantiate != null) {
			Debug.Log("ERROR: Helpers controller already attached.");
			return;
		}

		instantiate = this;
	}
}
