using UnityEngine;

/// <summary>
/// The name label over another player's car: the "Info" child of each online vehicle prefab, whose
/// "Text" child is the TextMesh. It shows the owner's name and level as the score lists do, and
/// always faces the camera. The local player's own car shows no label, and in single player the
/// whole object is switched off (SinglePlayerManager).
/// </summary>
public class EnemyInfo : MonoBehaviour
{
	public TextMesh label;

	void Start()
	{
		PhotonView view = transform.root.GetComponent<PhotonView>();

		// Labels are for online play only (a solo car may still carry its PhotonView).
		if (!ControlScript.Instance.multiPlayer || view == null || view.isMine)
		{
			gameObject.SetActive(false);
			return;
		}

		if (!label)
			label = transform.Find("Text").GetComponent<TextMesh>();

		label.text = view.owner.name + " [Lv" + view.owner.customProperties["playerLevel"] + "]";
	}

	void LateUpdate()
	{
		// Turned like the camera, so the text reads the right way round from the player's view.
		if (Camera.main)
			transform.rotation = Camera.main.transform.rotation;
	}
}
