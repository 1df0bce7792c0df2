/*
 * Holds a reference to the rain manager object and nothing else.
 */
using UnityEngine;

public class WeatherManager : MonoBehaviour
{
	public GameObject m_RainManager;
}
