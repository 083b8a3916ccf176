/*
 * Runs the shop screen. A tab switch shows one of four panels, records it in tab, and refreshes
 * every item row. BuyItem and SelectItem then act through the controller for the recorded tab, so
 * the index they receive is read in that tab's context. A purchase deducts money through
 * GameController, marks the item bought, saves, plays a cash sound, and refreshes the rows and
 * labels. Without enough money, the popup opens instead.
 */
using UnityEngine;

public class UIShopMenu : MonoBehaviour
{
	#region Variables

	public enum Tab
	{
		Weapon,
		Bonus,
		Helper,
		Location
	}

	public AudioClip cashSFX;

	public UIWeaponItem[] UIWeaponItems;
	public UIBonusItem[] UIBonusItems;
	public UIHelperItem[] UIHelpersItems;
	public UISceneItem[] UISceneItems;

	/// <summary>
	/// This stays Weapon until a switch method runs, and it decides which controller BuyItem and
	/// SelectItem call.
	/// </summary>
	Tab tab;
	public GameObject weaponTab;
	public GameObject bonusTab;
	public GameObject helperTab;
	public GameObject locationTab;

	public UILabel moneyLabel;
	public UILabel levelLabel;
	public UILabel helperLabel;

	public GameObject moneyPopup;

	#endregion

	#region Method

	public void ShowPopup()
	{
		this.moneyPopup.SetActive(true);
	}

	public void HidePopup()
	{
		this.moneyPopup.SetActive(false);
	}

	/// <summary>
	/// The tab arrives as an int from the UI event; values outside 0 to 3 match no case and do
	/// nothing.
	/// </summary>
	public void SwitchTab (int _tab)
	{
		switch (_tab)
		{
		case (int)Tab.Weapon:
			SwitchWeaponTab(true);
			break;

		case (int)Tab.Bonus:
			SwitchBonusTab(true);
			break;

		case (int)Tab.Helper:
			SwitchHelperTab(true);
			break;

		case (int)Tab.Location:
			SwitchLocationTab(true);
			break;
		}
	}

	/// <summary>
	/// Passing false does nothing. Passing true hides the other three panels, shows this one and
	/// refreshes all rows.
	/// </summary>
	public void SwitchWeaponTab (bool _status)
	{
		if (_status)
		{
			tab = Tab.Weapon;

			this.bonusTab.SetActive(false);
			this.helperTab.SetActive(false);
			this.locationTab.SetActive(false);
			this.weaponTab.SetActive(true);

			UpdateItems();
		}
	}

	public void SwitchBonusTab (bool _status)
	{
		if (_status)
		{
			tab = Tab.Bonus;

			this.weaponTab.SetActive(false);
			this.helperTab.SetActive(false);
			this.locationTab.SetActive(false);
			this.bonusTab.SetActive(true);

			UpdateItems();
		}
	}

	public void SwitchHelperTab (bool _status)
	{
		if (_status)
		{
			tab = Tab.Helper;

			this.weaponTab.SetActive(false);
			this.bonusTab.SetActive(false);
			this.locationTab.SetActive(false);
			this.helperTab.SetActive(true);

			UpdateItems();
		}
	}

	public void SwitchLocationTab (bool _status)
	{
		if (_status)
		{
			tab = Tab.Location;			

			this.weaponTab.SetActive(false);
			this.bonusTab.SetActive(false);
			this.helperTab.SetActive(false);
			this.locationTab.SetActive(true);

			UpdateItems();
		}
	}

	public void UpdateLabels ()
	{
		int money = GameController.GetMoney();
		int helpers = GameController.GetHelpers();
		int level = GameController.GetLevel();

		this.moneyLabel.text = money.ToString();
		this.helperLabel.text = helpers.ToString();
		this.levelLabel.text = level.ToString();
	}

	/// <summary>
	/// Rows on every tab are refreshed, not only those on the visible one.
	/// </summary>
	public void UpdateItems ()
	{
		foreach (var item in this.UIWeaponItems)
		{
			item.UpdateItem();
		}

		foreach (var item in this.UIBonusItems)
		{
			item.UpdateItem();
		}

		foreach (var item in this.UIHelpersItems)
		{
			item.UpdateItem();
		}

		foreach (var item in this.UISceneItems)
		{
			item.UpdateItem();
		}
	}

	/// <summary>
	/// There is no Location case, so on that tab the switch is skipped and the sound and refresh
	/// still run.
	/// </summary>
	public void BuyItem (int index)
	{
		int money = GameController.GetMoney();

		switch (tab)
		{
		case Tab.Weapon:
			WeaponItem wItem = WeaponController.GetWeapon(index);
			// A price equal to the money is accepted: 100 with 100 leaves 0.
			if (wItem.price <= money)
			{
				GameController.AdjustMoney (-wItem.price);
				WeaponController.BuyWeapon(index);
				GameController.SaveGame();
			}
			else
			{
				ShowPopup();
				// Returning here skips the sound and the refresh, so labels keep their earlier
				// values.
				return;
			}
			break;

		case Tab.Bonus:
			BonusItem bItem = BonusController.GetBonusByID(index);
			if (bItem.price <= money)
			{
				GameController.AdjustMoney (-bItem.price);
				BonusController.BuyBonus(index);
				GameController.SaveGame();
			}
			else
			{
				ShowPopup();
				return;
			}
			break;

		case Tab.Helper:
			HelperItem hItem = HelpersController.GetHelper(index);
			if (hItem.price <= money)
			{
				GameController.AdjustMoney (-hItem.price);
				HelpersController.BuyHelper(index);
				GameController.SaveGame();
			}
			else
			{
				ShowPopup();
				return;
			}
			break;
		}


		AudioController.PlaySound (this.cashSFX, 0.0f);

		this.UpdateItems();
		this.UpdateLabels();
	}

	/// <summary>
	/// Only the weapon and location tabs select an item; on other tabs this just refreshes the
	/// rows.
	/// </summary>
	public void SelectItem (int index)
	{
		switch (tab)
		{
		case Tab.Weapon:
			WeaponController.SelectWeapon(index);
			break;

		case Tab.Location:
			SceneController.SelectScene(index);
			break;
		}

		this.UpdateItems();
	}

	/// <summary>
	/// Refreshing on each enable makes rows and money reflect changes made since the shop was last
	/// shown.
	/// </summary>
	void OnEnable()
	{
		this.UpdateItems();
		this.UpdateLabels();
	}

	#endregion
}
