// Stand-in for the NGUI widgets and helpers the scripts use: labels, sprites, textures, panels, the
// scroll view, UIEventListener, UICamera.lastHit and NGUITools.SetActive.
using UnityEngine;

public class UIRect : MonoBehaviour { }

public class UIWidget : UIRect
{
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;

	public virtual Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = new Color(0, 0, 0);
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : UIRect
{
	public Vector2 clipOffset;
}

public class UIScrollView : MonoBehaviour
{
	// How far one unit of Scroll moves the content.
	const float unitsPerScroll = 200;

	Vector3 startPosition;

	void Awake()
	{
		startPosition = transform.localPosition;
	}

	// Back to where the content started.
	public void ResetPosition()
	{
		transform.localPosition = startPosition;
	}

	public void Scroll(float delta)
	{
		Vector3 p = transform.localPosition;
		p.x -= delta * unitsPerScroll;
		transform.localPosition = p;
	}
}

public class UICamera : MonoBehaviour
{
	public static RaycastHit lastHit;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

public static class NGUITools
{
	// Activating an object whose children are all inactive activates them too, as NGUI 3 does.
	public static void SetActive(GameObject go, bool state)
	{
		if (state)
		{
			Activate(go.transform);
		}
		else
		{
			go.SetActive(false);
		}
	}

	static void Activate(Transform t)
	{
		bool anyActive = false;
		foreach (Transform child in t)
		{
			anyActive |= child.gameObject.activeSelf;
		}
		if (!anyActive)
		{
			foreach (Transform child in t)
			{
				Activate(child);
			}
		}
		t.gameObject.SetActive(true);
	}
}

public class UIToggle : MonoBehaviour { }

public class UICenterOnChild : MonoBehaviour { }

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

// Lays its children out; nothing is drawn here, so only the child list and re-parenting matter.
public class UIGrid : MonoBehaviour
{
	public void Reposition() { }

	public System.Collections.Generic.List<Transform> GetChildList()
	{
		System.Collections.Generic.List<Transform> children = new System.Collections.Generic.List<Transform>();
		foreach (Transform child in transform)
		{
			children.Add(child);
		}
		return children;
	}

	public void AddChild(Transform trans)
	{
		trans.parent = transform;
	}
}

// Springs a panel to a position; the stand-in has no panel motion, so it is only the component.
public class SpringPanel : MonoBehaviour
{
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel spring = go.GetComponent<SpringPanel>();
		return spring != null ? spring : go.AddComponent<SpringPanel>();
	}
}
