// Stand-in for the NGUI 3.x UI library: UITweener and the tweens (TweenAlpha, TweenColor, TweenPosition,
// TweenRotation, TweenScale). Nothing is animated: once its delay has passed, a playing tween jumps to its end,
// `to` when played forward and `from` when played in reverse, and (style Once) disables itself.
// As in NGUI, an enabled tween plays forward, so a tween that should wait for code starts disabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	/// <summary>Seconds between being played and reaching its end.</summary>
	public float delay = 0f;
	/// <summary>The length of the animation in NGUI; here the end is reached at once, so it is only kept.</summary>
	public float duration = 1f;
	/// <summary>Count the delay in real time (true) or in game time scaled by Time.timeScale.</summary>
	public bool ignoreTimeScale = true;

	bool mForward = true;
	bool mStarted = false;
	float mWait = 0f;
	float mFactor = 0f;

	/// <summary>Where the tween is between from (0) and to (1).</summary>
	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); Sample(mFactor); }
	}

	/// <summary>Puts the target back at the start of the current direction (from when forward, to when reversed).</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor);
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Plays toward `to` (forward) or `from`; with no delay on an active object the end is applied now.</summary>
	public void Play(bool forward)
	{
		mForward = forward;
		mStarted = false;
		enabled = true;
		if (delay <= 0f && gameObject.activeInHierarchy) Advance(0f);
	}

	protected virtual void Update()
	{
		Advance(ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
	}

	void Advance(float delta)
	{
		if (!mStarted)
		{
			mStarted = true;
			mWait = delay;
		}
		else
		{
			mWait -= delta;
		}
		if (mWait > 0f) return;

		mFactor = mForward ? 1f : 0f;
		Sample(mFactor);
		if (style == Style.Once) enabled = false;
	}

	/// <summary>Applies the value at factor (0 = from, 1 = to) to the target.</summary>
	protected abstract void Sample(float factor);
}

/// <summary>Fades the widget or panel on this object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get { UIRect r = GetComponent<UIRect>(); return (r != null) ? r.alpha : 1f; }
		set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}

	protected override void Sample(float factor)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}

/// <summary>Colours the widget on this object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return (w != null) ? w.color : Color.black; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void Sample(float factor)
	{
		value = Color.Lerp(from, to, factor);
	}
}

/// <summary>Moves this object (local position).</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void Sample(float factor)
	{
		value = from * (1f - factor) + to * factor;
	}
}

/// <summary>Turns this object (local Euler angles).</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	protected override void Sample(float factor)
	{
		value = Quaternion.Euler(from * (1f - factor) + to * factor);
	}
}

/// <summary>Scales this object (local scale).</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void Sample(float factor)
	{
		value = from * (1f - factor) + to * factor;
	}
}
