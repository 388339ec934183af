/*
 * Represents one achievement: its target, reward and unlock rule, with progress and unlocked state
 * mirrored to SaveGameHandler under the achievement's name. The constructor loads or creates the
 * saved record, so SaveGameHandler.instance must exist first. Statistic achievements read a total
 * from the save handler in CheckProgress and unlock once that total reaches the target. Trigger
 * achievements are unlocked only by a direct UnlockAchievement call. Unlocking pays the reward,
 * saves, queues the UI popup and reports to analytics and Google Play.
 */
using UnityEngine;

public class Achievement
{	
	private string mName = "";
	private string mDescription ="";
	private int mTarget = 0;
	private int mProgress = 0;
	private int mReward = 0;
	private bool mUnlocked = false;
	
	private string _googleID ="";
	
	public enum UnlockType{ Trigger = 0, Statistic = 1  }
	public enum UnlockCriteria{PlayerLevel= 0, CargoDrops =1,ZombieTags =2,CoinWins=3,FlagWins=4,CoinBest=5,FlagBest=6,ZombieWins=7,SurvivorWins=8,EnduranceWins=9,EnduranceBest=10,NA=11}	

	public UnlockType mUnlockType = UnlockType.Trigger;
	public UnlockCriteria mUnlockCriteria = UnlockCriteria.NA;	
	
	public Achievement(string name,string description, int target,  int reward, UnlockType unlockType,string googleID ,UnlockCriteria unlockCriteria  = UnlockCriteria.NA)
	{
		mName = name;
		mDescription = description;
		mTarget = target;
		mReward = reward;
		mUnlockType = unlockType;
		mUnlockCriteria= unlockCriteria;
		_googleID = googleID;
		
		//Check Achievement State.
		Achievements achievement = SaveGameHandler.instance.GetAchievement(mName);
		// A returned record with a null name means nothing is saved under this name yet, so a
		// locked record with zero progress is added.
		if(achievement.name == null)//No progress found so create new
		{
			achievement = new Achievements();
			achievement.name = mName;
			achievement.unlocked = false;
			achievement.progress = 0;
			SaveGameHandler.instance.AddAchievement(achievement);
		}
		else//Get Achievement progress
		{
			Achievements savedAchievement = SaveGameHandler.instance.GetAchievement(mName);
			mName = savedAchievement.name;
			mUnlocked = savedAchievement.unlocked;
			mProgress = savedAchievement.progress;
		}
	}
	
	public string Name
	{
		get{return mName;}
	}
	
	public string Description
	{
		get{return mDescription;}	
	}
	
	public int Target
	{
		get{return mTarget;}	
	}
	
	public int Progress
	{
		get{return mProgress;}	
	}
	
	public int Reward
	{
		get{return mReward;}	
	}
	
	public bool Unlocked
	{
		get{return mUnlocked;}	
	}
	
	public void CheckProgress()
	{	
		//No Need to Check progress unlocked or no type given.
		if(mUnlocked)
			return;
		
		if(mUnlockType == UnlockType.Trigger)
			return;

		// Progress is replaced by the current total, not added to it. NA matches no case and
		// leaves progress as it was loaded.
		switch(mUnlockCriteria)
		{
			case UnlockCriteria.PlayerLevel:
				mProgress = SaveGameHandler.instance.GetPlayerLevel();
				break;
			
			case UnlockCriteria.CargoDrops:
					mProgress = SaveGameHandler.instance.GetScore("BonusDropsCollected");
				break;

			case UnlockCriteria.ZombieTags:
					mProgress =  SaveGameHandler.instance.GetScore("InfectionZombieTags");
				break;

			case UnlockCriteria.CoinWins:
					mProgress =  SaveGameHandler.instance.GetScore("CoinWins");
				break;

			case UnlockCriteria.FlagWins:
					mProgress =  SaveGameHandler.instance.GetScore("FlagWins");
				break;

			case UnlockCriteria.CoinBest:
					mProgress =  SaveGameHandler.instance.GetScore("CoinBest");
				break;

			case UnlockCriteria.FlagBest:
					mProgress =  SaveGameHandler.instance.GetScore("FlagBest");
				break;
			case UnlockCriteria.ZombieWins:
					mProgress =  SaveGameHandler.instance.GetScore("InfectionZombieWins");
				break;
			case UnlockCriteria.SurvivorWins:
					mProgress =  SaveGameHandler.instance.GetScore("InfectionSurvivorWins");
				break;
			case UnlockCriteria.EnduranceWins:
					mProgress =  SaveGameHandler.instance.GetScore("EnduranceWins");
				break;
			case UnlockCriteria.EnduranceBest:
					mProgress =  SaveGameHandler.instance.GetScore("EnduranceBest");
				break;
		};

		// For example Priority Mail has target 250: a score of 120 is saved as progress 120, while
		// 250 or more unlocks it.
		if(mProgress >= mTarget)
		{
			UnlockAchievement();
			return;
		}
		SaveGameHandler.instance.EditAchievement(mName,mUnlocked,mProgress);
	}
	
	/// <summary>
	/// Does not test mUnlocked, so each call pays the reward again; CheckProgress and
	/// AchievementManager.CheckAchievement hold that guard.
	/// </summary>
	public void UnlockAchievement()
	{
		CurrencyManager.Instance.Deposit(mReward);	
		// Progress is clamped to the target, so an overshoot such as level 31 on a target of 30 is
		// saved as 30.
		mProgress = mTarget;
		mUnlocked = true;
		SaveGameHandler.instance.EditAchievement(mName,mUnlocked,mProgress);
		
		if(mName != string.Empty)
		{
			MainUIControler.Instance.QueueNewAchievement(this);
			AnalyticsTracker.Instance.UnlockedAchievement(mName);
		}
		else
			Debug.LogError("No Name");
		
		SaveGameHandler.instance.SaveLocal(false);
		if(Social.localUser.authenticated)
		{
			GooglePlayManager.GiveAchievement(_googleID);
		}
			
		SaveGameHandler.instance.SaveLocal(false);
	}
}
