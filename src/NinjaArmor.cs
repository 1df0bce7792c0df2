/*
 * Keeps the armor pieces equipped so far, showing each one when equipped and again on reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class NinjaArmor : MonoBehaviour
{
	List<GameObject> m_EquippedPieces = new List<GameObject>();
	
	public void Equip( GameObject piece )
	{
		m_EquippedPieces.Add( piece );
		piece.SetActive( true );
	}
	
	public void ResetPeices()
	{
		foreach( GameObject piece in m_EquippedPieces )
		{
			piece.SetActive( true );
		}
	}
}
