/*
 * Each time it is enabled, it compares GameController's player level with the required level. When
 * the player is below it, the lock sprite shows, the label adds the level needed, and the collider
 * is disabled so the button cannot be clicked.
 */
using UnityEngine;

public class UIModeItem : MonoBehaviour
{
	#region Variables

	/// <summary>
	/// The new modifier hides the inherited Component.collider; the field is filled in Awake,
	/// before OnEnable reads it.
	/// </summary>
	private new Collider collider;

	public GameObject lockSprite;
	public UILabel lockLabel;

	public GameMode mode;
	public string modeDescription;
	public int level;

	#endregion

	#region Method
	private void checkLevel()
	{
		int currentLevel = GameController.GetLevel();
	
		if (currentLevel < this.level)
		{
			this.lockSprite.SetActive(true);
			this.lockLabel.text = this.modeDescription;
			this.lockLabel.text += "\nNeed " + this.level + " level";

			this.collider.enabled = false;
		}
		else
		{
			this.lockSprite.SetActive(false);
			this.lockLabel.text = this.modeDescription;

			this.collider.enabled = true;
		}
	}

	void Awake()
	{
		this.collider = GetComponent<Collider>();
	}

	void OnEnable()
	{
		this.checkLevel();
	}
	#endregion
}
