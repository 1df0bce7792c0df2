// Stand-in for the EZ GUI user-interface plug-in: the controls keep their values in memory and
// draw nothing.
using System.Collections.Generic;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text = "";
	public Color Color = new Color { r = 1, g = 1, b = 1, a = 1 };
}

public class PackedSprite : MonoBehaviour
{
	public Color Color = new Color { r = 1, g = 1, b = 1, a = 1 };
}

public class UIButton : MonoBehaviour
{
	public bool controlIsEnabled = true;
	public float width = 1;
	public float height = 1;

	public Vector3 TopLeft { get { return new Vector3( -width / 2, height / 2, 0 ); } }
	public Vector3 BottomRight { get { return new Vector3( width / 2, -height / 2, 0 ); } }
}

public class UIManager : MonoBehaviour
{
	public bool blockInput;
}

public class UIScrollList : MonoBehaviour
{
	public List<GameObject> Items = new List<GameObject>();

	/// <summary>
	/// Ignores destroy and just empties Items; EZ GUI's ClearList(true) also destroys the items.
	/// </summary>
	public void ClearList( bool destroy )
	{
		Items.Clear();
	}
}

public class UISlider : MonoBehaviour
{
	public float Value;
	public float defaultValue;
}
