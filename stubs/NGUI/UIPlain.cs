// Stand-in for NGUI 2.x components the menus only find or enable: UIRoot, UIPanel, UIDragPanelContents, UIScrollBar,
// UIButtonScale, plus UIGrid (lays out its active children) and UIButtonSound (plays its clip when clicked).
using UnityEngine;

public class UIRoot : MonoBehaviour { }
public class UIPanel : MonoBehaviour { }
public class UIDragPanelContents : MonoBehaviour { }
public class UIScrollBar : MonoBehaviour { }
public class UIButtonScale : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	// Active children are placed in a row, cellWidth apart, in hierarchy order.
	public void Reposition()
	{
		int x = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(cellWidth * x++, 0f, child.localPosition.z);
		}
	}
}

public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;

	void OnClick()
	{
		if (enabled) NGUITools.PlaySound(audioClip, volume);
	}
}
