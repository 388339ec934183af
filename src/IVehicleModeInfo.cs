// IVehicleModeInfo

using UnityEngine;

/// <summary>
/// Steps a vehicle game mode implements: set up, reset, begin, update and end the mode.
/// </summary>
public interface IVehicleModeInfo
{
	void ModeSetup();
	void ResetMode();
	void BeginMode();
	void UpdateMode();
	void EndMode();
}
