/// <summary>
/// Serializable difficulty level whose ResetValues sets the current value back to its base.
/// </summary>
[System.Serializable]
public class Difficulty
{
	public float m_fBaseValue;
	public float m_fValue;
	
	public void ResetValues()
	{
		m_fValue = m_fBaseValue;
	}
}
