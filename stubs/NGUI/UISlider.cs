// Stand-in for the NGUI 3.x UI library: UISlider, a progress bar / slider whose value runs from 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	/// <summary>The fill amount, kept within 0..1 as NGUI's sliders do.</summary>
	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
