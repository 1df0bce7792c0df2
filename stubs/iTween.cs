// Stand-in for the iTween tweening plug-in: each tween applies its end state at once, since the
// menu code already waits for the tween's time before it goes on.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
	public enum EaseType { easeInOutQuad, easeOutQuad }

	public static Hashtable Hash( params object[] args )
	{
		Hashtable hash = new Hashtable();
		for( int i = 0; i + 1 < args.Length; i += 2 )
			hash[args[i]] = args[i + 1];
		return hash;
	}

	// Moves by "x" and "y", relative to where the object stands.
	public static void MoveBy( GameObject target, Hashtable args )
	{
		Vector3 position = target.transform.localPosition;
		if( args.ContainsKey( "x" ) ) position.x += Convert.ToSingle( args["x"] );
		if( args.ContainsKey( "y" ) ) position.y += Convert.ToSingle( args["y"] );
		target.transform.localPosition = position;
	}

	public static void MoveTo( GameObject target, Hashtable args )
	{
		target.transform.position = (Vector3)args["position"];
	}

	// Grows back from the given scale to the current one, so the tween ends where it started.
	public static void ScaleFrom( GameObject target, Hashtable args )
	{
	}
}
