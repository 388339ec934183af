// Stand-in for the NGUI 3.x UI library: UIScrollView and UIDragScrollView. Nothing is dragged here (no touch input),
// so the content stays at its start position; ResetPosition puts it back there.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 mStartPos;
	bool mStartSet;

	protected virtual void Awake()
	{
		RememberStart();
	}

	void RememberStart()
	{
		if (mStartSet) return;
		mStartPos = transform.localPosition;
		mStartSet = true;
	}

	/// <summary>Scrolls the content back to its start (the top-left of the list).</summary>
	public void ResetPosition()
	{
		RememberStart();
		transform.localPosition = mStartPos;
	}

	/// <summary>Brings content scrolled away from its start back; returns whether it had to move.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		RememberStart();
		if (transform.localPosition == mStartPos) return false;
		transform.localPosition = mStartPos;
		return true;
	}
}

/// <summary>Lets dragging this object scroll the given scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
