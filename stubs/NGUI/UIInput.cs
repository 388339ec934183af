// Stand-in for the NGUI 3.x UI library: UIInput, a text field. No keyboard is read; its value is set by code
// (or by the host acting as the player's typing) and is shown on its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>The label that shows the typed text.</summary>
	public UILabel label;

	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}
}
