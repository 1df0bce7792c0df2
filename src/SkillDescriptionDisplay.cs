/*
 * On waking, registers itself as the description display all SkillDisplays share.
 */
using UnityEngine;

public class SkillDescriptionDisplay : MonoBehaviour
{
	void Awake()
	{
		SkillDisplay.m_SkillDescriptionDisplay = this;
	}
}
