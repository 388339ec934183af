/*
 * Achievements panel: one label row for each achievement of AchievementManager, general first,
 * then vehicle, then mode, rebuilt every time the panel opens. An unlocked row shows its name in
 * green; a locked one hides the name, as the save's Achievements entry asks, and shows how far it
 * has got.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementMenu : MonoBehaviour
{
	[SerializeField]
	private UILabel RowPrefab;

	[SerializeField]
	private UIGrid Grid;

	[SerializeField]
	private UIScrollView View;

	private List<UILabel> Rows = new List<UILabel>();

	public void Open()
	{
		gameObject.SetActive(true);
		ClearRows();

		AddRows(AchievementManager.Instance.GeneralAchievements);
		AddRows(AchievementManager.Instance.VehicleAchievements);
		AddRows(AchievementManager.Instance.ModeAchievements);

		Grid.Reposition();
		View.ResetPosition();
	}

	public void Close()
	{
		ClearRows();
		gameObject.SetActive(false);
	}

	private void AddRows(Dictionary<string, Achievement> achievements)
	{
		foreach (Achievement achievement in achievements.Values)
		{
			UILabel row = Instantiate(RowPrefab) as UILabel;

			// For example "Level 10\nReach Level 10\nUnlocked" or "Locked\nReach Level 10\n3 / 10".
			if (achievement.Unlocked)
			{
				row.text = achievement.Name + "\n" + achievement.Description + "\nUnlocked";
				row.color = Color.green;
			}
			else
			{
				row.text = "Locked\n" + achievement.Description + "\n" + achievement.Progress + " / " + achievement.Target;
				row.color = Color.gray;
			}

			row.transform.parent = Grid.transform;
			row.transform.localScale = new Vector3(1, 1, 1);
			Rows.Add(row);
		}
	}

	private void ClearRows()
	{
		foreach (UILabel row in Rows)
		{
			Destroy(row.gameObject);
		}
		Rows.Clear();
	}
}
