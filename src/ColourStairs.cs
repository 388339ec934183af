/*
 * Cycles one step's material through seven colours, advancing every 0.15 seconds. Update adds up
 * frame time and, once it reaches timerReset, resets the timer and calls ShiftColour. ShiftColour
 * assigns the next material in the cycle and moves stepColour along with it. The stepColour set on
 * the object is the starting point, so the first change shows the colour after it.
 */
using UnityEngine;

public class ColourStairs : MonoBehaviour {

	public Material PurpleMat;
	public Material RedMat;
	public Material OrangeMat;
	public Material YellowMat;
	public Material GreenMat;
	public Material BlueMat;
	public Material LightPurpleMat;

	public enum StepColour {Purple, Red, Orange, Yellow, Green, Blue, LightPurple};
	public StepColour stepColour;

	private float stepTimer;
	private float timerReset = 0.15f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(stepTimer < timerReset)
		{
			// Time beyond 0.15 is dropped when the timer resets, so at low frame rates each colour
			// lasts a little longer than timerReset.
			stepTimer+= Time.deltaTime;
		}
		else
		{
			stepTimer = 0;
			// change colour
			ShiftColour();
		}
	
	}

	void ShiftColour()
	{
		switch (stepColour) {
			
		case StepColour.Purple:
			gameObject.GetComponent<Renderer>().material = RedMat;
			stepColour = StepColour.Red;
			break;
		case StepColour.Red:
			gameObject.GetComponent<Renderer>().material = OrangeMat;
			stepColour = StepColour.Orange;
			break;
		case StepColour.Orange:
			gameObject.GetComponent<Renderer>().material = YellowMat;
			stepColour = StepColour.Yellow;
			break;
		case StepColour.Yellow:
			gameObject.GetComponent<Renderer>().material = GreenMat;
			stepColour = StepColour.Green;
			break;
		case StepColour.Green:
			gameObject.GetComponent<Renderer>().material = BlueMat;
			stepColour = StepColour.Blue;
			break;
		case StepColour.Blue:
			gameObject.GetComponent<Renderer>().material = LightPurpleMat;
			stepColour = StepColour.LightPurple;
			break;
		case StepColour.LightPurple:
			gameObject.GetComponent<Renderer>().material = PurpleMat;
			stepColour = StepColour.Purple;
			break;

		}
	}
}
