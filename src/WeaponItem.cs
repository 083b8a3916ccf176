/*
 * Serializable weapon entry holding display text, weapon type, price, and selected and enabled
 * flags; the constructor leaves both flags false.
 */
using UnityEngine;

using System;

[Serializable]
public class WeaponItem{
	public string 		label;
	public string 		description;
	public WeaponType	type;
	public int			price;
	public bool			isSelected;
	public bool			isEnable;

	public WeaponItem(string _label, string _description, WeaponType _type, int _price){
		label 		= _label;
		description = _description;
		type 		= _type;
		price		= _price;
	}
}
