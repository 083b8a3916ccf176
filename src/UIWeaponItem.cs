/*
 * Refreshes one weapon shop row from WeaponController by its index. An owned weapon hides the buy
 * button and shows the select button labelled Select or Selected. An unowned weapon shows the buy
 * button with its price. Name and description are set in both cases. If no weapon exists at that
 * index, the row is left unchanged.
 */
using UnityEngine;

public class UIWeaponItem : MonoBehaviour
{
	#region Variables

	public int index;

	[SerializeField]
	GameObject buyButton;

	[SerializeField]
	GameObject selectButton;

	[SerializeField]
	UILabel nameLabel;

	[SerializeField]
	UILabel descriptionLabel;

	[SerializeField]
	UILabel priceLabel;

	[SerializeField]
	UILabel selectLabel;

	#endregion

	#region Method

	public void UpdateItem ()
	{
		WeaponItem item = WeaponController.GetWeapon(this.index);

		if (item == null)
		{
			return;
		}

		if (item.isEnable)
		{
			this.buyButton.SetActive(false);
			this.selectButton.SetActive(true);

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
			this.buyButton.SetActive(true);
			this.selectButton.SetActive(false);

			this.priceLabel.text = item.price.ToString();
		}

		this.nameLabel.text = item.label;
		this.descriptionLabel.text = item.description;
	}

	#endregion
}
