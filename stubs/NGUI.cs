// Small working replacement of the NGUI add-on: widgets keep their colour, text and sprite name
// (nothing is drawn), and Broadcast sends a message to every active object.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class SpringPanel : MonoBehaviour
{
}

public class UIDragPanelContents : MonoBehaviour
{
}

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
}

public static class NGUITools
{
	public static void Broadcast(string funcName)
	{
		foreach (var go in Player.Active()) go.SendMessage(funcName);
	}
}
