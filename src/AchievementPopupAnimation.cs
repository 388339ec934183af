/*
 * Plays an unlock popup for each queued achievement, one at a time, as a timed state machine
 * stepped in FixedUpdate. Queueing starts playback only when the phase is Wait. The Done phase
 * removes the shown entry by its title and plays the next, and once the queue is empty ClearUp
 * destroys the popup and notifies the panel. Every fade and slide ends with its element back at
 * zero, so each popup starts from a hidden state.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementPopupAnimation : MonoBehaviour 
{

	[SerializeField]
	UISprite Trophy;
	[SerializeField]
	UILabel AchievementUnlockedLabel;
	[SerializeField]
	UILabel Title;
	[SerializeField]
	UILabel Description;
	[SerializeField]
	UISlider MainSlider ;
	[SerializeField]
	UISprite CoinTexture ;
	[SerializeField]
	UILabel Reward;
	float timer;
	Color tempColor = new Color();
	
	NotificationPannel Pannel;
	
	/// <summary>
	/// Keyed by achievement name, so each name can be queued only once until its popup finishes.
	/// </summary>
	private Dictionary<string, Achievement> AchievementQueue = new Dictionary<string, Achievement>();
	
	private enum Phase {Trophy, Stretch, AchievementUnlocked, ShowDescription, StretchBack, FadeOut, Done, Wait}
	private Phase CurrentPhase = Phase.Wait;
	// Use this for initialization
	void Start () 
	{
	
	}

	public void QueueNewAchievement(Achievement achievement,NotificationPannel pan)
	{
		Pannel = pan;
		QueueNewAchievement(achievement);
	}
	
	/// <summary>
	/// Queue keys are achievement names. Adding a name that is already queued throws, and an empty
	/// name is not queued.
	/// </summary>
	public void QueueNewAchievement(Achievement achievement, bool playnow = true)
	{
		if(AchievementQueue == null)
		{
			AchievementQueue = new Dictionary<string, Achievement>();
		}
		if(achievement.Name != string.Empty)
		{	
			AchievementQueue.Add(achievement.Name, achievement);
		}
		// A popup still animating plays to its end; RemoveAchievement then plays the next.
		if(CurrentPhase == Phase.Wait)
			playNext(playnow);
	}
	
	private void RemoveAchievement(string achievementName)
	{
		AchievementQueue.Remove(achievementName);
		playNext();
	}
	
	/// <summary>
	/// Runs half a second after the queue empties; an achievement queued in that gap is played
	/// instead of the popup being destroyed.
	/// </summary>
	void ClearUp()
	{
		if(AchievementQueue.Count == 0)
		{
			Destroy(gameObject);
			Pannel.AchievementDone();
		}
		else
		{
			playNext();
		}
	}
	
	/// <summary>
	/// Shows the first entry the dictionary enumeration yields and restarts the sequence at Trophy;
	/// the entry stays queued until Done removes it.
	/// </summary>
	public void playNext(bool playnow = true)
	{
		if(AchievementQueue.Count == 0)
		{
			Invoke("ClearUp", 0.5f);
		}
		else
		{
			CurrentPhase = Phase.Trophy;
			foreach(KeyValuePair<string, Achievement> keyvalue in AchievementQueue)
			{
				SetupPopupInfo(keyvalue.Value);
				break;
			}
		}
	}
	
	public void SetupPopupInfo(Achievement achievement)
	{
		Title.text = achievement.Name;
		Description.text = achievement.Description;
		Reward.text = achievement.Reward + "\ncr";
	}
	
	public void SetupPopupInfo(string title, string description, string reward)
	{
	}
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so rates are per second. An
	/// alpha rising at 1.5 per second takes about 0.67 s to go from 0 to 1, and the slider at 4 per
	/// second opens in 0.25 s.
	/// </summary>
	void FixedUpdate()
	{
		switch(CurrentPhase)
		{
			case Phase.Trophy:
				if(Trophy.color.a < 1)
				{
					tempColor = Trophy.color;
					tempColor.a += 1.5f * Time.deltaTime;
					Trophy.color = tempColor;
				}
				else
				{
					CurrentPhase = Phase.Stretch;
					timer = 0.5f;
				}
				break;
			
			case Phase.Stretch:
				if(timer > 0)
				{
					timer -= Time.deltaTime;	
				}
				else if(MainSlider.value < 1)
				{
					MainSlider.value += 4 * Time.deltaTime;
				}
				
				else
				{
					CurrentPhase = Phase.AchievementUnlocked;
					timer = 0;
				}
				break;
			
			case Phase.AchievementUnlocked:
				if(timer > 0)
				{
					timer -= Time.deltaTime;	
				}
				else if(AchievementUnlockedLabel.alpha < 1)
				{
					AchievementUnlockedLabel.alpha += 1.5f * Time.deltaTime;
				}
				else
				{
					CurrentPhase = Phase.ShowDescription;
					// The unlocked label stays fully visible for 1.5 s before it fades and the
					// achievement details fade in.
					timer = 1.5f;
				}
				break;
			
			case Phase.ShowDescription:
				if(timer > 0)
				{
					timer -= Time.deltaTime;	
				}
				else if(AchievementUnlockedLabel.alpha > 0)
				{
					AchievementUnlockedLabel.alpha -= 1.5f * Time.deltaTime;
				}
				else if(Title.alpha < 1)
				{
					Title.alpha += 1.5f * Time.deltaTime;
					Description.alpha = Title.alpha;
					Reward.alpha = Title.alpha;
					tempColor = CoinTexture.color;
					tempColor.a = Title.alpha;
					CoinTexture.color = tempColor;
				}
				else
				{
					CurrentPhase = Phase.StretchBack;
					// Details hold for 4 s, then fade, and only after that does the slider close.
					timer = 4.0f;
				}
				break;
				
			case Phase.StretchBack:
				if(timer > 0)
				{
					timer -= Time.deltaTime;	
				}
				else if(Title.alpha > 0)
				{
					Title.alpha -= 1.5f * Time.deltaTime;
					Description.alpha = Title.alpha;
					Reward.alpha = Title.alpha;
					tempColor = CoinTexture.color;
					tempColor.a = Title.alpha;
					CoinTexture.color = tempColor;
				}
				else if (MainSlider.value > 0)
				{
					MainSlider.value -= 4 * Time.deltaTime;
				}
				else
				{
					CurrentPhase = Phase.FadeOut;
					timer = 0.5f;
				}
				break;
				
			case Phase.FadeOut:
				if(timer > 0)
				{
					timer -= Time.deltaTime;
				}
				else if(Trophy.color.a > 0)	
				{
					tempColor = Trophy.color;
					tempColor.a -= 2.0f * Time.deltaTime;
					Trophy.color = tempColor;
				}
				else
				{
					CurrentPhase = Phase.Done;
				}
				break;
				
			case Phase.Done:
				// Wait is set before removal, so queue calls made while ClearUp is pending start
				// playback at once. Title.text was copied from the queued Name, which is also its
				// key.
				CurrentPhase = Phase.Wait;
				RemoveAchievement(Title.text);
				break;
				
			default:
				break;
		}
		
	}
}
