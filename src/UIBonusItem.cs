/*
 * Refreshes one bonus shop row from BonusController by its index. An enabled bonus hides the buy
 * button and shows Selected. Any other bonus shows the buy button and its price. Name and
 * description are set in both cases. If no bonus exists at that index, the row is left unchanged.
 */
using UnityEngine;

public class UIBonusItem : MonoBehaviour
{
	#region Variables

	public int index;

	[SerializeField]
	GameObject buyButton;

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
		BonusItem item = BonusController.GetBonusByID(this.index);

		if (item == null)
		{
			return;
		}

		if (item.isEnable)
		{
			this.buyButton.SetActive(false);
			this.selectLabel.text = "Selected";
		}
		else
		{
			this.buyButton.SetActive(true);
			this.priceLabel.text = item.price.ToString();
		}

		this.nameLabel.text = item.label;
		this.descriptionLabel.text = item.description;
	}

	#endregion
}
