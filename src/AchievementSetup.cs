/*
 * Fills static arrays of general achievement titles and descriptions when Start runs, and records
 * the running instance in Instance. Until some instance's Start runs, both arrays are null. Each
 * later Start replaces both arrays with fresh copies of the same lists.
 */
using UnityEngine;

public class AchievementSetup : MonoBehaviour 
{
	public static AchievementSetup Instance;
	
	public static string[] GeneralAchievementTitle;
	public static string[] GeneralAchievementDescription;
	public static string[] GeneralAchievementProgress;
	public static string[] GeneralAchievementReward;
		
	
	void Start () 
	{
		
		// Instance is assigned in Start without any duplicate check, so the last object to start
		// wins.
		Instance = this;
	
		GeneralAchievementTitle = new string[] {
										"Level 10",
										"Level 20",
										"Level 30",
										"Level 40",
										"Level 50",
										"Level 60",
										"Level 70",
										"Level 80",
										"Level 90",
										"Max Level",
										"Special Delivery",
										"Priority Mail",
										"Welcome To Stunt Car Arena",
										"Getting Dizzy Now",
										"Look Ma', No Hands!",
										"Two Games For The Price Of One",
										"This Isn't A Football Game?",
										"The Power Of 64-bit",
										"Getting A Bit Cliché Now",
										"Gladiator",
										"Ground Control",
										"On Home Turf",
										"Thanks For All The Fish",
										"Who Left This Here?",
										"Top of the Podium"};
		
		// Index 10 here pairs with the title Special Delivery: Collect your first Cargo Drop.
		GeneralAchievementDescription = new string[] {
										"Reach Level 10",
										"Reach Level 20",
										"Reach Level 30",
										"Reach Level 40",
										"Reach Level 50",
										"Reach Level 60",
										"Reach Level 70",
										"Reach Level 80",
										"Reach Level 90",
										"Reach Level 100",
										"Collect your first Cargo Drop",
										"Collect 250 Cargo Drops",
										"Won a game on Classic Map",
										"On Classic Map, fall through the prize slots of the car drop machine",
										"Trigger the slow-mo jump camera on Classic Map",
										"Drive through the LiteBike tunnel on Classic Map without hitting an obstacle",
										"Get the football into the back of the net on Classic Map",
										"Won a Coin game on Block Fort",
										"Won an Infected game on Shopping Mall",
										"Won a game on the Coliseum",
										"Won a game on Airport",
										"Collect a Cargo Drop on Airport",
										"Jump into the sea using the runway ramp on Airport",
										"???"};
		
	}

	

	
}
