/*
 * Records its object's starting local x position when it wakes.
 */
using UnityEngine;

public class DynamicUIObject : MonoBehaviour
{
	[System.NonSerialized]
	public float m_fBaseLocalPosition;
	
	void Awake()
	{
		m_fBaseLocalPosition = transform.localPosition.x;
	}
}
