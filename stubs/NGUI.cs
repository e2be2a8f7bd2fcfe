// Replacement for NGUI, the UI library that the menus use (no registry serves it): only the members that the
// game's scripts and the example call, written from what they ask of it.
using System.Linq;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();

	void OnClick() => onClick?.Invoke(gameObject);
}

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = new Color(1, 1, 1);
}

public class UIScrollView : MonoBehaviour { }

/// <summary>Scrolls the content, a child of the scroll view: value 0 shows its first child and 1 its last.</summary>
public class UIScrollBar : MonoBehaviour
{
	public Transform content;

	public float value
	{
		set
		{
			float first = content.children[0].localPosition.x, last = content.children.Last().localPosition.x;
			content.localPosition = new Vector3(-Mathf.Lerp(first, last, value), 0, 0);
		}
	}
}

/// <summary>Sits on the scroll view's content and centres it on the child nearest the view's centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject;

	void OnEnable() => Recenter();

	public void Recenter()
	{
		Transform view = transform.parent, nearest = transform.children.OrderBy(c => System.Math.Abs(c.position.x - view.position.x)).First();
		transform.localPosition = new Vector3(-nearest.localPosition.x, 0, 0);
		centeredObject = nearest.gameObject;
	}
}
