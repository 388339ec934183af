// Stand-in for the NGUI 3.x UI library: UIGrid, which lays out its child objects in a grid of cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	/// <summary>Horizontal fills rows left to right, Vertical fills columns top to bottom.</summary>
	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>Cells per row (Horizontal) or per column (Vertical); 0 means one unbroken line.</summary>
	public int maxPerLine = 0;

	protected virtual void Start()
	{
		Reposition();
	}

	/// <summary>Places each active child at its cell of 200 by 200 (inactive children take none): the first at (0,0),
	/// then along the line and down (or across) to the next, in the order of the children.</summary>
	public void Reposition()
	{
		const float cell = 200f;
		Transform myTrans = transform;
		int x = 0;
		int y = 0;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cell * x, 0f - cell * y, z) :
				new Vector3(cell * y, 0f - cell * x, z);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
