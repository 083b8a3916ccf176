/*
 * Holds a serialized array of bonuses and exposes it through static lookups on the single instance
 * registered in Awake. Each bonus's enabled flag is stored in PlayerPrefs under its label as 0 or
 * 1. loadData reads every flag in Awake, and BuyBonus sets one flag and then saveData writes them
 * all. The lookups return null when no instance is registered, the index is out of range or
 * nothing matches.
 */
using UnityEngine;

using System;

[Serializable]
public class BonusItem
{
	public string label;
	public string description;
	
	public BonusType type;
	
	public int price;		
	
	public bool isEnable;
}

public class BonusController : MonoBehaviour
{
	private static BonusController instantiate;
	
	public BonusItem[] bonuses;
	
	public static BonusItem BuyBonus (int index)
	{
		if (instantiate == null) return null;

		if (index < 0 || index >= instantiate.bonuses.Length) {
			return null;		
		}

		instantiate.bonuses [index].isEnable = true;

		instantiate.saveData ();	

		return instantiate.bonuses [index];
	}

	public static BonusItem GetBonusByID (int index)
	{
		if (instantiate == null)
			return null;
		
		if (instantiate.bonuses == null || instantiate.bonuses.Length == 0)
			return null;
		
		if (index < 0 || index >= instantiate.bonuses.Length) {
			return null;		
		}
		
		return instantiate.bonuses [index];
	}		
	
	public static BonusItem GetBonusByName (string name)
	{				
		if (instantiate == null)
			return null;
		
		if (instantiate.bonuses == null || instantiate.bonuses.Length == 0)
			return null;
		
		foreach (BonusItem bonus in instantiate.bonuses) {
			// The first bonus whose label matches is returned.
			if (bonus.label == name) {
				return bonus;
			}
		}	
		
		return null;
	}

	public static BonusItem GetBonusByType (BonusType type)
	{
		if (instantiate == null)
			return null;
		
		if (instantiate.bonuses == null || instantiate.bonuses.Length == 0)
			return null;
		
		foreach (BonusItem bonus in instantiate.bonuses) {
			if (bonus.type == type ) {
				return bonus;
			}
		}	
		
		return null;
	}

	private void loadData ()
	{
		foreach (BonusItem bonus in bonuses) {
			// A missing key defaults to 0, so a bonus that was never saved loads as disabled, and
			// bonuses with the same label share one key.
			bonus.isEnable = Convert.ToBoolean (PlayerPrefs.GetInt (bonus.label, 0));
		}
	}
	
	private void saveData ()
	{
		foreach (BonusItem bonus in bonuses) {
			PlayerPrefs.SetInt (bonus.label, Convert.ToInt32 (bonus.isEnable));
		}	
	}		

	void Awake ()
	{
		if (instantiate != null) {
			Debug.LogError ("ERROR: Bonus controller already exist.");
			return;
		}

		instantiate = this;
		
		loadData ();
	}
}
