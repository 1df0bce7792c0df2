/*
 * One armor item in the armory: its saved state under Key decides whether EquipAtStart puts
 * ArmorPiece on the ninja, with state 2 meaning equipped.
 */
using UnityEngine;
using CodeStage.AntiCheat;

public class ArmoringDisplay : MonoBehaviour
{
	public const int Equipped = 2;
	
	public static SpriteText TotalArmorRatingDisplay;
	public static ArmorDetailsDisplay m_ArmorDetailsDisplay;
	
	public string Key;
	public GameObject ArmorPiece;
	[System.NonSerialized]
	public int Cost;
	
	public void EquipAtStart()
	{
		if( PlayerPrefsObscured.GetInt( Key, 0 ) == Equipped )
			Game.Instance.m_Ninja.NinjaArmor.Equip( ArmorPiece );
	}
}
