/*
 * Keeps the weapon list behind one static instance. The first Awake registers itself and loads
 * ownership and selection from PlayerPrefs; later instances only log. Static methods select, buy
 * and look up weapons by index or label, save after each change, and pick a random owned weapon
 * with equal odds for each. Most lookups return null while no instance is registered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponController : MonoBehaviour
{
	#region Variables

	/// <summary>
	/// Only the first Awake sets this, and nothing here clears it.
	/// </summary>
	private static WeaponController instantiate;
	
	[SerializeField]
	public WeaponItem[] weapons;

	/// <summary>
	/// This index is saved under weaponSelect and changes only when a selection succeeds.
	/// </summary>
	private int selectIndex;

	#endregion

	#region Method

	public static WeaponItem SelectWeapon(int index)
	{
		if (instantiate == null)
		{
			return null;
		}

		if (instantiate.weapons == null ||
			instantiate.weapons.Length == 0)
		{
			return null;
		}

		if (index < 0 ||
			index >= instantiate.weapons.Length)
		{
			return null;
		}

		// Clearing every flag first leaves exactly one weapon selected after a valid index.
		foreach (var item in instantiate.weapons)
		{
			item.isSelected = false;
		}

		instantiate.weapons[index].isSelected = true;
		instantiate.selectIndex = index;
		instantiate.saveData();

		return instantiate.weapons[index];
	}

	public static WeaponItem SelectWeapon(string name)
	{
		if (instantiate == null)
		{
			return null;
		}

		if (instantiate.weapons == null ||
			instantiate.weapons.Length == 0)
		{
			return null;
		}

		// Flags are cleared before the search. When no label matches, the call below reselects the
		// previous selectIndex so a weapon still ends up selected.
		foreach (var item in instantiate.weapons)
		{
			item.isSelected = false;
		}

		for (int i=0;i<instantiate.weapons.Length;i++)
		{
			if (instantiate.weapons[i].label == name)
			{
				instantiate.weapons[i].isSelected = true;
				instantiate.selectIndex = i;
				instantiate.saveData();

				return instantiate.weapons[i];
			}
		}

		SelectWeapon(instantiate.selectIndex);
		Debug.LogErrorFormat ("ERROR: Can't find {0} weapon.", name);

		return null;
	}

	public static WeaponItem BuyWeapon(int index)
	{
		if (instantiate == null)
		{
			return null;
		}

		if (instantiate.weapons == null ||
			instantiate.weapons.Length == 0)
		{
			return null;
		}

		if (index < 0 ||
			index >= instantiate.weapons.Length)
		{
			return null;
		}

		// This only marks ownership; UIShopMenu.BuyItem deducts the money before calling it.
		instantiate.weapons[index].isEnable = true;
		instantiate.saveData();

		return instantiate.weapons[index];
	}

	public static WeaponItem BuyWeapon(string name)
	{
		if (instantiate == null)
		{
			return null;
		}
		
		if (instantiate.weapons == null ||
		    instantiate.weapons.Length == 0)
		{
			return null;
		}

		// The first weapon whose label matches is bought.
		foreach (var item in instantiate.weapons)
		{
			if (item.label == name)
			{
				item.isEnable = true;
				instantiate.saveData();

				return item;
			}
		}

		return null;
	}

	public static WeaponItem[] GetEnableWeapon()
	{
		if (instantiate == null)
		{
			return null;
		}
		
		if (instantiate.weapons == null ||
		    instantiate.weapons.Length == 0)
		{
			return null;
		}

		List<WeaponItem> list = new List<WeaponItem>();

		foreach (var item in instantiate.weapons)
		{
			if (item.isEnable)
			{
				list.Add(item);
			}
		}

		WeaponItem[] enableWeapons = new WeaponItem[list.Count];
		list.CopyTo(enableWeapons);

		return enableWeapons;
	}

	public static WeaponItem[] GetWeapons()
	{
		if (instantiate == null)
		{
			return null;
		}
		
		return instantiate.weapons;
	}

	public static WeaponItem GetRatedWeapon()
	{
		WeaponItem[] enableWeapons = WeaponController.GetEnableWeapon ();

		if (enableWeapons.Length <= 0)
		{
			return null;
		}
		
		// Each owned weapon gets an equal slice, counted from the end. With 4 owned weapons and a
		// random value of 0.6, the running sum goes 0.25, 0.5, 0.75, so index 1 is returned.
		float value = 1.0f / enableWeapons.Length;
		float currentValue = 0.0f;
		float randomValue = UnityEngine.Random.value;

		for (int i=enableWeapons.Length-1;i>=0;i--)
		{
			currentValue += value;

			if (randomValue <= currentValue)
			{
				Debug.LogFormat("===== Select {0} weapon by 'RatedWeapon' with {1}/{2} percents =====", enableWeapons[i].type, randomValue, currentValue);

				return enableWeapons[i];
			}
		}

		// This is reached only if rounding leaves the summed slices just below the random value;
		// the last owned weapon is used.
		return enableWeapons [enableWeapons.Length - 1];
	}

	public static WeaponItem GetSelectedWeapon()
	{
		if (instantiate == null)
		{
			return null;
		}

		foreach (var item in instantiate.weapons)
		{
			if (item.isSelected)
			{
				return item;
			}
		}

		// If nothing is flagged, the first weapon is flagged and returned without saving.
		instantiate.weapons[0].isSelected = true;

		return instantiate.weapons[0];
	}

	public static WeaponItem GetWeapon(int index)
	{
		if (instantiate == null)
		{
			return null;
		}

		if (instantiate.weapons == null ||
			instantiate.weapons.Length == 0)
		{
			return null;
		}

		if (index < 0 ||
			index >= instantiate.weapons.Length)
		{
			return null;
		}

		return instantiate.weapons [index];
	}

	public static int GetRatedWeaponID()
	{
		WeaponItem[] enableWeapons = WeaponController.GetEnableWeapon ();

		if (enableWeapons.Length <= 0)
		{
			return -1;
		}
		
		float value = 1.0f / enableWeapons.Length;
		float currentValue = 0.0f;
		float randomValue = UnityEngine.Random.value;
		
		for (int i=enableWeapons.Length-1;i>=0;i--)
		{
			currentValue += value;
			
			if (randomValue <= currentValue)
			{
				Debug.LogFormat("===== Select {0} weapon by 'RatedWeapon' with {1}/{2} percents =====", enableWeapons[i].type, randomValue, currentValue);
				// The result is the position in the full weapons array, not in the owned subset,
				// so it fits GetWeapon and SelectWeapon.
				return (Array.IndexOf(instantiate.weapons, enableWeapons[i]));
			}
		}
		
		return (Array.IndexOf(instantiate.weapons, enableWeapons[enableWeapons.Length-1]));
	}

	private void loadData()
	{
		foreach (var item in this.weapons)
		{
			// Ownership is stored as 0 or 1 under each weapon's label; a missing key loads as not
			// owned.
			item.isEnable = System.Convert.ToBoolean(PlayerPrefs.GetInt(item.label, 0));
		}

		int selectedWeapon = PlayerPrefs.GetInt("weaponSelect", 0);

		// The first weapon is owned and selected by default. A valid saved index then moves the
		// selection and saves; an invalid one leaves the first weapon selected.
		this.weapons[0].isSelected = true;
		this.weapons[0].isEnable = true;
		WeaponController.SelectWeapon(selectedWeapon);
	}

	private void saveData()
	{
		foreach (var item in this.weapons)
		{
			// Labels serve as PlayerPrefs keys, so weapons sharing a label share one stored value.
			PlayerPrefs.SetInt(item.label, System.Convert.ToInt32(item.isEnable));
		}

		PlayerPrefs.SetInt("weaponSelect", this.selectIndex);
	}

	private void Awake()
	{
		if (instantiate != null)
		{
			Debug.Log("ERROR: Weapon controller already attached.");
		}
		else
		{
			// This must be set before loadData, because the static SelectWeapon it calls reads
			// instantiate.
			instantiate = this;
			this.loadData ();
		}
	}

	#endregion
}
