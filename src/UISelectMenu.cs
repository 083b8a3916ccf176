/*
 * Shows GameController's current player level in a label each time the menu is enabled.
 */
using UnityEngine;

public class UISelectMenu : MonoBehaviour
{
	#region Variables

	public UILabel levelLabel;

	#endregion

	#region Method

	void OnEnable ()
	{
		int currentLevel = GameController.GetLevel ();
		this.levelLabel.text = currentLevel.ToString ();
	}
	#endregion
}
