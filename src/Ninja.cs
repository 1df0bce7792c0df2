/*
 * Player ninja: MenuJump marks it jumping for m_fMenuJumpTime seconds through a coroutine, and
 * ResetNinja reshows its equipped armor.
 */
using UnityEngine;
using System.Collections;

public class Ninja : BaseNinja
{
	public NinjaArmor NinjaArmor;
	public float m_fMenuJumpTime = 1f;
	
	public void MenuJump()
	{
		StartCoroutine( DoMenuJump() );
	}
	
	IEnumerator DoMenuJump()
	{
		m_eState = State.Jumping;
		yield return new WaitForSeconds( m_fMenuJumpTime );
		m_eState = State.Standing;
	}
	
	public void ResetNinja()
	{
		NinjaArmor.ResetPeices();
	}
}
