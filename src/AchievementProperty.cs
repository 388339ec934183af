/*
 * Holds the name, initial value, activation string and activation value handed to its constructor
 * in private fields.
 */
using UnityEngine;

public class AchievementProperty : MonoBehaviour 
{
	private string mName = "";
	private int mValue = 0;
	private string mActivation = "";
	private int mActivationValue = 0;
	private int mInitialValue = 0;
	
	public AchievementProperty (string name, int initialValue, string activation, int activationValue)
	{
		mName = name;
		mActivation = activation;
		mActivationValue = activationValue;
		mInitialValue = initialValue;
	}
}
