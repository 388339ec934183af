using UnityEngine;
using Xunit;

/// <summary>
/// The colour rule of the car records (CarInfo) that the paint shop rests on.
/// </summary>
public class SaveRulesTests : TestWorld
{
	[Fact]
	public void AnOwnedCustomColourIsKeptAndAPreviewOnlyShown()
	{
		new GameObject("CustomProperties").AddComponent<CustomPropertiesHelper>();
		Color teal = new Color(0.2f, 0.4f, 0.6f);
		CarInfo owned = new CarInfo { basicPaint = 1 };
		CarInfo preview = new CarInfo { basicPaint = 1 };
		Assert.Equal(Color.white, owned.GetColour());

		owned.SetColour(teal);
		Assert.Equal(teal, owned.GetColour());
		preview.SetColour(Color.red, false);
		Assert.Equal(Color.white, preview.GetColour());
		Assert.Equal(new Color(1f, 0f, 0f), new Color(preview.customColour.r, preview.customColour.g, preview.customColour.b));

		// The other players see what was set last.
		Assert.Equal("Custom", CustomPropertiesHelper.instance.pattern);
		Assert.Equal(new Vector3(1f, 0f, 0f), CustomPropertiesHelper.instance.colour);
		preview.PaintType = PaintType.gold;
		Assert.Equal(PaintType.gold, CustomPropertiesHelper.instance.paintType);
	}
}
