// Stand-in for the NGUI 3.x UI library: UITweener and TweenAlpha. Nothing is animated: once its delay has passed,
// a playing tween jumps to its end, `to` when played forward and `from` when played in reverse, and (style Once)
// disables itself.
// As in NGUI, an enabled tween plays forward, so a tween that should wait for code starts disabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
	}

	public Style style = Style.Once;
	/// <summary>Seconds between being played and reaching its end.</summary>
	public float delay = 0f;

	bool mForward = true;
	bool mStarted = false;
	float mWait = 0f;
	float mFactor = 0f;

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
		// the delay counts in real time, as NGUI's ignoreTimeScale (on by default) has it
		Advance(Time.unscaledDeltaTime);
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

	protected override void Sample(float factor)
	{
		UIRect r = GetComponent<UIRect>();
		if (r != null) r.alpha = Mathf.Lerp(from, to, factor);
	}
}
