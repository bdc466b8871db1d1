// Stand-in for NGUI 2.x's input and layout parts (global namespace): UICamera (with host-side Tap/Press, as
// there is no screen to touch), UIButtonMessage, UIInput (with host-side Type), UISlider, UICheckbox, UIScrollBar, UIGrid,
// UIDraggablePanel, UIDragPanelContents, UIDraggableCamera and UIDragCamera. Events reach objects as NGUI sends them:
// OnPress(bool), OnClick.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Turns touches into NGUI's messages to the object touched. An object can be touched when it is active,
/// has an enabled collider, and an enabled UICamera's camera sees its layer (culling mask).</summary>
[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	static GameObject mPressed;

	/// <summary>Host side: whether a touch on the object would reach it now.</summary>
	public static bool IsTouchable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider c = go.collider;
		if (c == null || !c.enabled) return false;
		foreach (UICamera cam in FindObjectsOfType<UICamera>())
		{
			Camera camera = cam.GetComponent<Camera>();
			if (cam.enabled && (camera == null || (camera.cullingMask & (1 << go.layer)) != 0)) return true;
		}
		return false;
	}

	/// <summary>Host side: a finger goes down on (true) or comes up from (false) the object. Down sends OnPress(true);
	/// up sends OnPress(false) to the object that was pressed, then OnClick when it is still touchable. Returns whether
	/// the object received the touch.</summary>
	public static bool Press(GameObject go, bool pressed)
	{
		if (pressed)
		{
			if (!IsTouchable(go)) { mPressed = null; return false; }
			mPressed = go;
			Notify(go, "OnPress", true);
			return true;
		}
		GameObject was = mPressed;
		mPressed = null;
		if (was == null) return false;
		Notify(was, "OnPress", false);
		if (was != go || !IsTouchable(go)) return false;
		Notify(go, "OnClick", null);
		return true;
	}

	/// <summary>Host side: a tap (press and release) on the object; returns whether it was clicked.</summary>
	public static bool Tap(GameObject go) { return Press(go, true) && Press(go, false); }

	static void Notify(GameObject go, string message, object arg)
	{
		if (arg == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Sends functionName, with its own object, to target (or its own object when there is none) when the object
/// is pressed (OnPress) or released (OnRelease).</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnPress, OnRelease }
	public GameObject target;
	public string functionName;
	public Trigger trigger;

	void OnPress(bool isPressed)
	{
		if (enabled && isPressed == (trigger == Trigger.OnPress))
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A text field. While the player types, its label shows the text and the caret (|); return sends functionName
/// (OnSubmit) with the text to eventReceiver, or to its own object when there is none, and the typing ends.</summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	/// <summary>Host side: the player types the text into the field and presses return.</summary>
	public void Type(string text)
	{
		label.text = text + "|";
		(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, text, SendMessageOptions.DontRequireReceiver);
		label.text = text;
	}
}

/// <summary>A 0..1 slider. Setting sliderValue to a new value sends functionName (OnSliderChange) with the value to
/// eventReceiver, or to its own object when there is none.</summary>
public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float rawValue = 1f;

	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == rawValue) return;
			rawValue = v;
			if (!string.IsNullOrEmpty(functionName))
				(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>A toggle. A click flips it; a change sends functionName (OnActivate) with the new state to eventReceiver,
/// or to its own object when there is none. Set before Start, it only takes the state.</summary>
public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public bool startsChecked = true;

	bool mChecked;
	bool mStarted;

	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set
		{
			if (!mStarted) { startsChecked = value; return; }
			if (mChecked == value) return;
			mChecked = value;
			if (!string.IsNullOrEmpty(functionName))
				(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Start()
	{
		mStarted = true;
		mChecked = startsChecked;
	}

	void OnClick() { if (enabled) isChecked = !isChecked; }
}

/// <summary>A 0..1 scroll bar; a change of scrollValue calls onChange.</summary>
public class UIScrollBar : MonoBehaviour
{
	public delegate void OnScrollBarChange(UIScrollBar sb);
	public OnScrollBarChange onChange;
	[SerializeField] float mScroll;

	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mScroll) return;
			mScroll = v;
			if (onChange != null) onChange(this);
		}
	}
}

/// <summary>Lays its children out in cells: along x, a new line every
/// maxPerLine cells (0: one line), skipping inactive children. Repositions at Start, when repositionNow is set, and on Reposition().</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;
	public bool sorted;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform t in transform) if (t.gameObject.activeSelf) children.Add(t);
		if (sorted) children = children.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
		for (int i = 0; i < children.Count; i++)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			float z = children[i].localPosition.z;
			children[i].localPosition = new Vector3(cellWidth * along, -cellHeight * line, z);
		}
	}
}

/// <summary>A panel whose contents scroll when dragged; ResetPosition puts it back where it started.</summary>
public class UIDraggablePanel : MonoBehaviour
{
	bool mHaveStart;
	Vector3 mStart;

	void Awake() { Remember(); }

	void Remember()
	{
		if (mHaveStart) return;
		mHaveStart = true;
		mStart = transform.localPosition;
	}

	public void ResetPosition()
	{
		Remember();
		transform.localPosition = mStart;
	}
}

/// <summary>On an item inside a draggable panel: dragging the item drags the panel.</summary>
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}

/// <summary>A camera moved by drags: Drag moves it against the finger (delta times scale).</summary>
public class UIDraggableCamera : MonoBehaviour
{
	public Vector2 scale = Vector2.one;
	public float momentumAmount = 35f;

	public void Drag(Vector2 delta)
	{
		transform.localPosition -= new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
	}
}

/// <summary>On an object seen by a draggable camera: dragging the object drags the camera.</summary>
public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}
