/// <summary>Identifies the Photon Cloud Regions (short and long form).</summary>
public enum CloudRegionCode
{
	/// <summary>
	/// Values are explicit, so none is 4 and au is 5, and numeric order differs from declaration
	/// order.
	/// </summary>
	eu = 0,
	us = 1,
	asia = 2,
	jp = 3,
	au = 5,
	none = 4
}
