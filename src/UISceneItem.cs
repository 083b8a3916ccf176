/*
 * Refreshes one location shop row from SceneController. A scene whose required level the player
 * has reached gets marked enabled. Enabled scenes get a clickable select button labelled Select or
 * Selected. Other scenes show Locked and the level needed.
 */
using UnityEngine;

public class UISceneItem : MonoBehaviour
{
	#region Variables

	public int index;

	[SerializeField]
	Collider selectButton;

	[SerializeField]
	UILabel nameLabel;

	[SerializeField]
	UILabel descriptionLabel;

	[SerializeField]
	UILabel selectLabel;

	#endregion

	#region Method

	public void UpdateItem ()
	{
		int currentLevel = GameController.GetLevel();
		SceneItem item = SceneController.GetScene(this.index);

		if (item == null)
		{
			return;
		}

		if (item.level <= currentLevel)
		{
			// This writes to the shared SceneItem, so the unlock stays on that object; nothing
			// here sets it back to false.
			item.isEnable = true;
		}

		if (item.isEnable)
		{
			this.selectButton.enabled = true;
			this.descriptionLabel.text = string.Empty;

			if (item.isSelected)
			{
				this.selectLabel.text = "Selected";
			}
			else
			{
				this.selectLabel.text = "Select";
			}
		}
		else
		{
			this.selectButton.enabled = false;
			this.descriptionLabel.text = "need " + item.level + " level";
			this.selectLabel.text = "Locked";
		}

		this.nameLabel.text = item.label;
	}

	#endregion
}
