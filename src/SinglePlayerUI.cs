/*
 * Single-player menu panel. Each mode button carries the name of its solo mode; choosing a mode
 * shows its name, description and score line, and Play starts it through SinglePlayerManager.
 */
using UnityEngine;

public class SinglePlayerUI : MonoBehaviour
{
	/// <summary>
	/// The modes offered, in the order of ModeButtonLabels.
	/// </summary>
	[SerializeField]
	private SoloGameMode[] Modes =
	{
		SoloGameMode.CoinMode,
		SoloGameMode.FlagMode,
		SoloGameMode.PinballMode,
		SoloGameMode.Bowling,
		SoloGameMode.ShootingRange,
		SoloGameMode.FreeRoam,
		SoloGameMode.SurvivalMode
	};

	[SerializeField]
	private UILabel[] ModeButtonLabels;

	[SerializeField]
	private UILabel ModeName;

	[SerializeField]
	private UILabel ModeDiscription;

	[SerializeField]
	private UILabel ModeScore;

	/// <summary>
	/// Kept between openings, so the panel comes back on the last mode chosen; the coin mode is
	/// shown until one is.
	/// </summary>
	private SoloGameMode SelectedMode = SoloGameMode.CoinMode;

	public void Open()
	{
		gameObject.SetActive(true);

		for (int i = 0; i < ModeButtonLabels.Length && i < Modes.Length; i++)
		{
			ModeButtonLabels[i].text = SinglePlayerManager.Instance.getModeName(Modes[i]);
		}

		SelectMode(SelectedMode);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	//button
	public void SelectMode(SoloGameMode mode)
	{
		SelectedMode = mode;

		ModeName.text = SinglePlayerManager.Instance.getModeName(mode);
		ModeDiscription.text = SinglePlayerManager.Instance.getModeDiscription(mode);
		ModeScore.text = SinglePlayerManager.Instance.getModeScore(mode);
	}

	//button
	public void Play()
	{
		// Free roam starts on the default map; the other modes take theirs from the presets.
		SinglePlayerManager.Instance.StartGame(SelectedMode);
	}
}
