/*
 * Persistent singleton that instantiates the popup prefab for the first queued achievement under
 * UIParent at the menu height. PlayPopup does nothing while PopupPlaying is set, when the queue is
 * empty, or on the results screen without the premium version.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementPopupManager : MonoBehaviour 
{
	public static AchievementPopupManager Instance;
	
	public Object PopupAnimation;
	public GameObject UIParent;
	
	float menuTop = 280;
	float inGameTop = 250;
	
	private Dictionary<string, Achievement> AchievementQueue = new Dictionary<string, Achievement>();
	
	bool PopupPlaying = false;
	private void Awake()
	{
		PopupPlaying = false;
		// Runs before the duplicate check, so even a copy about to be destroyed tries to play.
		PlayPopup();
		
		if(Instance)
		{
			DestroyImmediate(gameObject);	
		}	
		else		
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}	
	}

	public void PlayPopup()
	{
		if(PopupPlaying)
			return;
		
		if(AchievementQueue == null)
		{
			return;
		}
		if(AchievementQueue.Count == 0)
		{
			return;
		}
		
		if (!ControlScript.Instance.unlockedPremiumVersion && AchievementTriggerManager.Instance.ResultsScreen)
		{
            return;
		}

		foreach (KeyValuePair<string, Achievement> keyvalue in AchievementQueue)
		{
			// An entry with a null name is dropped and this call ends; the next call tries the
			// following entry.
			if(keyvalue.Value.Name == null)
			{
				AchievementQueue.Remove(keyvalue.Key);
				return;
			}
					
			float top = 0;
			GameObject go = (GameObject)Instantiate(PopupAnimation);
			AchievementPopupAnimation script = go.GetComponent<AchievementPopupAnimation>() ;
			script.SetupPopupInfo(keyvalue.Value.Name, keyvalue.Value.Description, keyvalue.Value.Reward.ToString());
			go.transform.parent= UIParent.transform;
			go.transform.localScale = new Vector3(1,1,1);
	
			
		top = menuTop;

			go.transform.localPosition = new Vector3(0,top,0);
			PopupPlaying = true;
			break;
		}
	}
}
