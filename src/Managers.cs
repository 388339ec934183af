/*
 * Keeps the first Managers object alive across scene loads and switches on its matchmaker object;
 * any later copy is disabled and destroyed immediately.
 */
using UnityEngine;

public class Managers : MonoBehaviour {

	static Managers Instance;

	[SerializeField]
	RandomMatchmaker match;

	void Awake () {
		if(Instance)
		{
			gameObject.SetActive(false);
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(this);
			Instance = this;
			match.gameObject.SetActive(true);
		}

	}
}
