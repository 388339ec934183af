/*
 * Custom colour panel of the customise screen. It opens on the car's current colour; every colour
 * picked is shown on the swatch and previewed on the car through the menu without saving, and
 * Apply saves the colour last picked.
 */
using UnityEngine;

public class AdvancedPaint : MonoBehaviour
{
	[SerializeField]
	private UIWidget Swatch;

	private CustomiseMenuControler Menu;

	private Color Picked;

	public void SetUp(Color current, CustomiseMenuControler menu, bool show)
	{
		Menu = menu;
		Picked = current;
		Swatch.color = current;

		gameObject.SetActive(show);
	}

	/// <summary>
	/// The palette buttons pass their colour's red, green and blue, each from 0 to 1.
	/// </summary>
	public void PickColour(float red, float green, float blue)
	{
		Picked = new Color(red, green, blue);
		Swatch.color = Picked;

		Menu.UseColour(Picked, false);
	}

	//button
	public void Apply()
	{
		Menu.UseColour(Picked, true);
	}
}
