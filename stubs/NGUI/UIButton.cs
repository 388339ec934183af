// Stand-in for the NGUI 3.x UI library: UIButtonColor and UIButton. Taps are not simulated (the host calls the
// handlers directly); a button keeps its colours and state and tints its target widget with the state's colour.
using UnityEngine;

/// <summary>Tints a target widget by the button state: normal, hover, pressed or disabled.</summary>
public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	/// <summary>The object whose widget is tinted; this object when unset.</summary>
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;

	[SerializeField] protected Color mDefaultColor = Color.white;
	[SerializeField] protected bool mDefaultColorSet = false;
	protected State mState = State.Normal;

	protected UIWidget TargetWidget
	{
		get
		{
			GameObject go = (tweenTarget != null) ? tweenTarget : gameObject;
			return go.GetComponent<UIWidget>();
		}
	}

	/// <summary>The colour of the normal state; until set, the target widget's own colour.</summary>
	public Color defaultColor
	{
		get
		{
			if (!mDefaultColorSet)
			{
				UIWidget w = TargetWidget;
				if (w != null) mDefaultColor = w.color;
				mDefaultColorSet = true;
			}
			return mDefaultColor;
		}
		set
		{
			mDefaultColor = value;
			mDefaultColorSet = true;
			if (mState == State.Normal) Tint(value);
		}
	}

	public State state
	{
		get { return mState; }
		set { SetState(value); }
	}

	public void SetState(State s)
	{
		Color c;
		switch (s)
		{
			case State.Hover: c = hover; break;
			case State.Pressed: c = pressed; break;
			case State.Disabled: c = disabledColor; break;
			default: c = defaultColor; break;
		}
		mState = s;
		Tint(c);
	}

	void Tint(Color c)
	{
		UIWidget w = TargetWidget;
		if (w != null) w.color = c;
	}
}

/// <summary>A clickable button.</summary>
public class UIButton : UIButtonColor { }
