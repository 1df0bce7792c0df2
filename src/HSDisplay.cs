/*
 * High-score display whose EmptyScrollList clears its scroll list's items.
 */
using UnityEngine;

public class HSDisplay : MonoBehaviour
{
	public UIScrollList m_ScrollList;
	
	public void EmptyScrollList()
	{
		m_ScrollList.ClearList( true );
	}
}
