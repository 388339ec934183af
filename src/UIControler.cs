/*
 * Keeps only the newest UIControler alive across scene loads, destroying any earlier instance when
 * another one awakes.
 */
using UnityEngine;

public class UIControler : MonoBehaviour {
	static private UIControler Instance;
	private void Awake()
	{
		if (Instance)
		{
			Instance.gameObject.SetActive(false);
			DestroyImmediate(Instance.gameObject);
		} 
		DontDestroyOnLoad(this);
		Instance = this;
			 
	}

}
