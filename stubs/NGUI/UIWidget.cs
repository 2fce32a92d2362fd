// Stand-in for NGUI 2.x's widgets (UIWidget, UILabel, UISprite, UITexture): the members the menus use, kept as plain data.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { Center }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public Transform cachedTransform { get { return transform; } }
}

public class UILabel : UIWidget
{
	public string text = "";
	public Vector2 effectDistance = Vector2.one;
	public bool shrinkToFit;
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
