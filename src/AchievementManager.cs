/*
 * Builds and owns every Achievement object, grouped into general, vehicle and mode dictionaries,
 * and routes progress checks and unlock requests to them. Awake keeps a single instance in
 * Instance. Start fills the dictionaries, and each Achievement constructor loads or creates its
 * saved record at that point, so lookups made before Start find null dictionaries.
 * CheckAllProgress re-reads every statistic. CheckAchievement handles one achievement by its
 * dictionary key, either re-reading its statistic or unlocking it outright.
 */
using UnityEngine;
using System.Collections.Generic;


public class AchievementManager : MonoBehaviour
{
	/// <summary>
	/// Set by Awake to the first manager created; later copies are destroyed.
	/// </summary>
	public static AchievementManager Instance;
	
	private int achievementsCreated = 0;
	private int totalAchievements = 0;
	
	private int yDist = 130;
	
	/// <summary>
	/// Each map is keyed by achievement title and stays null until Start runs AchievementSetup;
	/// code in the same assembly or a subclass may replace it through the setter.
	/// </summary>
	public  Dictionary<string, Achievement>  GeneralAchievements{get;protected internal set ; }
	public  Dictionary<string, Achievement>   VehicleAchievements{get;protected internal set ; }
	public  Dictionary<string, Achievement>   ModeAchievements{get ;protected internal set ; }
	
	private void Awake()
	{
		// A second manager destroys its own GameObject at once, leaving the first one as Instance.
		if(Instance)
		{
			DestroyImmediate(gameObject);
		}	
		else		
			Instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{	
		// Setup runs in Start, after the Awake of every object in the scene, and each Achievement
		// built here reads SaveGameHandler.instance.
		AchievementSetup();	
	}

	/// <summary>
	/// Dictionary keys are what CheckAchievement looks up, while the Name given to each constructor
	/// is what save records, popups and analytics use. For a few entries, such as the Classic Map
	/// win and the ocean fall, the two differ, so callers must pass the key string.
	/// </summary>
	private void AchievementSetup()
	{
		// Local aliases shorten the table below. Level entries use the level as both target and
		// reward: Level 30 unlocks once GetPlayerLevel returns 30 or more, and it deposits 30.
		Achievement.UnlockType trigger = Achievement.UnlockType.Trigger;
		Achievement.UnlockType stat = Achievement.UnlockType.Statistic;
		Achievement.UnlockCriteria cargo = Achievement.UnlockCriteria.CargoDrops;
		Achievement.UnlockCriteria playerLevel = Achievement.UnlockCriteria.PlayerLevel;
		Achievement.UnlockCriteria zombieTags = Achievement.UnlockCriteria.ZombieTags;
		Achievement.UnlockCriteria coinWins = Achievement.UnlockCriteria.CoinWins;
		Achievement.UnlockCriteria flagWins = Achievement.UnlockCriteria.FlagWins;
		Achievement.UnlockCriteria coinBest = Achievement.UnlockCriteria.CoinBest;
		Achievement.UnlockCriteria flagBest = Achievement.UnlockCriteria.FlagBest;
		Achievement.UnlockCriteria zombieWins = Achievement.UnlockCriteria.ZombieWins;
		Achievement.UnlockCriteria survivorWins = Achievement.UnlockCriteria.SurvivorWins;
		
		//Name,Desc,target,reward,UnlockType,GoogleID,CriteriaType
		GeneralAchievements = new Dictionary<string, Achievement>
        {
			{"Level 10",new Achievement("Level 10","Reach Level 10",10,10,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_01",playerLevel)},
			{"Level 20",new Achievement("Level 20","Reach Level 20",20,20,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_02",playerLevel)},
			{"Level 30",new Achievement("Level 30","Reach Level 30",30,30,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_03",playerLevel)},
			{"Level 40",new Achievement("Level 40","Reach Level 40",40,40,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_04",playerLevel)},
			{"Level 50",new Achievement("Level 50","Reach Level 50",50,50,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_05",playerLevel)},
			{"Level 60",new Achievement("Level 60","Reach Level 60",60,60,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_06",playerLevel)},
			{"Level 70",new Achievement("Level 70","Reach Level 70",70,70,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_07",playerLevel)},
			{"Level 80",new Achievement("Level 80","Reach Level 80",80,80,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_08",playerLevel)},
			{"Level 90",new Achievement("Level 90","Reach Level 90",90,90,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_09",playerLevel)},
			{"Max Level",new Achievement("Max Level","Reach Level 100",100,100,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_10",playerLevel)},
			
			{"Special Delivery",new Achievement("Special Delivery", "Collect your first Cargo Drop",1,10,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_11",cargo)},
			{"Priority Mail",new Achievement("Priority Mail","Collect 250 Cargo Drops",250,50,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_12",cargo)},

			{"Welcome To Stunt Car Arena",new Achievement("Welcome To Real Car Racing", "Won a game on Classic Map",1,10,trigger,"GOOGLE_PLAY_ACHIEVEMENT_ID_13",Achievement.UnlockCriteria.NA)},

			{"Help!  I'm Drowning!",new Achievement("Help! I'm drowning!","Fall into the ocean in any map.",1,10,trigger,"GOOGLE_PLAY_ACHIEVEMENT_ID_14",Achievement.UnlockCriteria.NA)},
			{"Tree Hugger",new Achievement("Tree Hugger","Land next to the wall-shrouded tree in the city.",1,10,trigger,"GOOGLE_PLAY_ACHIEVEMENT_ID_15",Achievement.UnlockCriteria.NA)},
			{"Just Passin' Through!",new Achievement("Just Passin' Through!","Drive through someone's porch in the city.",1,10,trigger,"GOOGLE_PLAY_ACHIEVEMENT_ID_16",Achievement.UnlockCriteria.NA)},
			{"Wile.E Wall",new Achievement("Wile.E Wall","Drive into the sky!",1,10,trigger,"GOOGLE_PLAY_ACHIEVEMENT_ID_17",Achievement.UnlockCriteria.NA)}
			

		};
		
		// Every vehicle entry is a Trigger, so only CheckAchievement with its key can unlock it.
		VehicleAchievements = new Dictionary<string, Achievement>
        {
			{"This One Is Mine!",new Achievement("This One Is Mine!","Bought your first vehicle",1,20,trigger,"GOOGLE_PLAY_ACHIEVEMENT_ID_18",Achievement.UnlockCriteria.NA)},
			{"Groovy Baby",new Achievement("Groovy Baby","Won a game whilst using a new paint job",1,10,trigger,"GOOGLE_PLAY_ACHIEVEMENT_ID_19",Achievement.UnlockCriteria.NA)},
			
			{"Found A Wrench",new Achievement("Found A Wrench","Bought your first vehicle upgrade",1,10,trigger,"GOOGLE_PLAY_ACHIEVEMENT_ID_20",Achievement.UnlockCriteria.NA)},
			{"Pretty Fly For A Stunt Guy",new Achievement("Pretty Fly For A Stunt Guy","Won a game using a Gold or Chrome skin on any vehicle",1,10,trigger,"GOOGLE_PLAY_ACHIEVEMENT_ID_21",Achievement.UnlockCriteria.NA)}
			
		};
		
		// Mode entries mix both kinds: win counts and per-game bests such as CoinBest are
		// Statistic, while single-event feats are Trigger. Best-score entries compare the stored
		// best against the target, so Scrooge unlocks once CoinBest reaches 50.
		ModeAchievements = new Dictionary<string, Achievement>
        {
			{"Zombie Training Wheels",new Achievement("Zombie Training Wheels","Tag 50 Players as an Infected",50,10,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_22",zombieTags)},
			{"Zombie School Graduate",new Achievement("Zombie School Graduate","Tag 200 Players as an Infected",200,25,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_23",zombieTags)},
			{"Art Of The Zombie",new Achievement("Art Of The Zombie","Tag 500 Players as an Infected",500,50,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_24",zombieTags)},
			{"You’ve Got Green On You",new Achievement("You’ve Got Green On You","Tag 1000 Players as an Infected",1000,100,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_25",zombieTags)},
			
			{"Are You Guys Even Trying?",new Achievement("Are You Guys Even Trying?","As Host Zombie tag 7 Survivors in one Infected game",1,50,trigger,"GOOGLE_PLAY_ACHIEVEMENT_ID_26",Achievement.UnlockCriteria.NA)},

			{"Braaaaaiiiiins",new Achievement("Braaaaaiiiiins","Win your first Infected game as a Zombie",1,10,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_27",zombieWins)},
			{"Zombie Tamer",new Achievement("Zombie Tamer","Win your first Infected game as a Survivor",1,10,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_28",survivorWins)},

			{"Can't Touch This",new Achievement("Can't Touch This","Win a game of Infected as the only Survivor left against 7 Zombies",1,50,trigger,"GOOGLE_PLAY_ACHIEVEMENT_ID_29",Achievement.UnlockCriteria.NA)},
			{"Not Gone According To Plan",new Achievement("Not Gone According To Plan","Zombify yourself through suicide",1,10,trigger,"GOOGLE_PLAY_ACHIEVEMENT_ID_30",Achievement.UnlockCriteria.NA)},

			{"Pocket Money",new Achievement("Pocket Money","Won your first Coin game",1,10,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_31",coinWins)},
			{"Bank Job Newbie",new Achievement("Bank Job Newbie","Won 20 Coin games",20,25,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_32",coinWins)},
			{"Gonna Need A Bigger Vault",new Achievement("Gonna Need A Bigger Vault","Won 100 Coin games",100,50,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_33",coinWins)},
			{"Time To Buy An Island",new Achievement("Time To Buy An Island","Won 250 Coin games",250,100,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_34",coinWins)},
			{"Penny Pincher",new Achievement("Penny Pincher","Top 3 finish in a Coin game by only collecting bronze coins (5+ players)",1,25,trigger,"GOOGLE_PLAY_ACHIEVEMENT_ID_35",Achievement.UnlockCriteria.NA)},
			{"Scrooge",new Achievement("Scrooge","In a Coin game score over 50 coins",50,10,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_36",coinBest)},
						
			{"I Like Flags",new Achievement("I Like Flags","Won your first Flag game",1,10,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_37",flagWins)},
			{"All These Flags Belong To Me",new Achievement("All These Flags Belong To Me","Won 20 Flag games",20,25,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_38",flagWins)},
			{"The Flag Emperor",new Achievement("The Flag Emperor","Won 100 Flag games",100,50,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_39",flagWins)},
			{"The Flag Conqueror",new Achievement("The Flag Conqueror","Won 250 Flag games",250,100,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_40",flagWins)},
			{"Clutch Finish",new Achievement("Clutch Finish","Took the last flag to win a Flag game (won by 1 point or tie)",1,10,trigger,"GOOGLE_PLAY_ACHIEVEMENT_ID_41",Achievement.UnlockCriteria.NA)},
			{"Flag Hoarder",new Achievement("Flag Hoarder","In a Flag game score 8 or more flags",8,10,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_42",flagBest)},
			{"I Could Race All day",new Achievement("I Could Race All day","Won An Endurance Match",1,10,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_43",Achievement.UnlockCriteria.EnduranceWins)},
			{"I Can Race All Night",new Achievement("I Can Race All Night","Got Over 20 Checkpoints In Endurance Mode",20,10,stat,"GOOGLE_PLAY_ACHIEVEMENT_ID_44",Achievement.UnlockCriteria.EnduranceBest)}
			
		};	

		// Sums the three dictionary sizes; a key repeated within one initializer would already
		// have thrown before this point.
		totalAchievements = GeneralAchievements.Count+VehicleAchievements.Count+ModeAchievements.Count;	
	}

	/// <summary>
	/// Walks General, Vehicle and Mode in turn and asks each achievement to re-read its statistic.
	/// Trigger and already unlocked entries return at once, so this never unlocks a Trigger
	/// achievement.
	/// </summary>
	public void CheckAllProgress()
	{
		Dictionary<string,Achievement> achievementTypes = new Dictionary<string, Achievement>();
		// The loop index picks the dictionary: 0 general, 1 vehicle, anything else mode.
		for(int i =0 ;i < 3 ;i++)
		{
			if(i == 0)
				achievementTypes = GeneralAchievements;
			
			else if(i == 1)
				achievementTypes = VehicleAchievements;
			
			else
				achievementTypes = ModeAchievements;
			
			
			foreach (KeyValuePair<string, Achievement> keyValue in achievementTypes)
    		{
				// CheckProgress saves the re-read progress even when it stays below the target.
				keyValue.Value.CheckProgress();
			}
		}
	}
	
	/// <summary>
	/// Resolves the key by searching General, then Vehicle, then Mode, so a key present in more
	/// than one uses the first match.
	/// </summary>
	public void CheckAchievement(string achievementName)
	{
		Achievement achievement;
		if(GeneralAchievements.ContainsKey(achievementName))
		{
			achievement = GeneralAchievements[achievementName];
		}
		else if(VehicleAchievements.ContainsKey(achievementName))
		{
			achievement= VehicleAchievements[achievementName];
		}
		else if(ModeAchievements.ContainsKey(achievementName))
		{
			achievement = ModeAchievements[achievementName];
		}
		else
		{
			// An unknown key is only logged; nothing is unlocked or saved.
			Debug.LogError("Error: Can't find achievement: " + achievementName);
			return;
		}
		
		// Statistic achievements cannot be forced by name: they unlock only when the saved total
		// has reached the target. Calling with Pocket Money, target 1, unlocks it only once
		// CoinWins is at least 1.
		if(achievement.mUnlockType == Achievement.UnlockType.Statistic)
		{
			achievement.CheckProgress();
			return;
		}
		
		// Trigger achievements unlock once; this check keeps the reward from being paid twice.
		if(achievement.Unlocked)
			return;
		
		// Pays the reward, saves and queues the popup for this achievement.
		achievement.UnlockAchievement();
	}
}
