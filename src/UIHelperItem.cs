/*
 * Fills one helper shop row with price, name and description from HelpersController by its index.
 * If no helper exists there, the row is left unchanged.
 */
using UnityEngine;

public class UIHelperItem : MonoBehaviour
{
	#region Variables

	public int index;

	[SerializeField]
	UILabel nameLabel;

	[SerializeField]
	UILabel descriptionLabel;

	[SerializeField]
	UILabel priceLabel;

	#endregion

	#region Method

	public void UpdateItem ()
	{
		HelperItem item = HelpersController.GetHelper(this.index);

		if (item == null)
		{
			return;
		}

		this.priceLabel.text = item.price.ToString();
		this.nameLabel.text = item.label;
		this.descriptionLabel.text = item.description;
	}

	#endregion
}
