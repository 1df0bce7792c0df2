/*
 * Exposes itself as Instance and writes messages into its object's SpriteText.
 */
using UnityEngine;

public class ServerMessageSpin : MonoBehaviour
{
	public static ServerMessageSpin Instance;
	
	void Awake()
	{
		Instance = this;
	}
	
	public void SetMessage( string szMessage )
	{
		GetComponent<SpriteText>().Text = szMessage;
	}
}
