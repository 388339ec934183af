/*
 * Relays NGUI touch-button events to the vehicle passed to GiveCar. Each button is tinted while
 * held and set back to white on release, and RunUpdate pushes the converted speed to InGameUI.
 * Activate shows the controls and records whether the game is single or multiplayer. GiveCar then
 * supplies the car and decides whether the fire button shows, and Close clears the car so every
 * driving handler does nothing until the next GiveCar. The singlePlayer flag picks which pause,
 * quit and restart path runs.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using DaveDebug;

public class GameUIControlScript : MonoBehaviour {
    /// <summary>
    /// Set only by GiveCar, and cleared by Close or by Activate when no car is held; every press
    /// and release handler checks it first, so input that arrives before a car is given does
    /// nothing.
    /// </summary>
    private bool isCar;
    private bool singlePlayer;
    private VehicleParent CurrentCar;
    [SerializeField]
    private Color ButtonPressed;
    [SerializeField]
    private UISprite leftButton;
    [SerializeField]
    private UISprite rightButton;
    [SerializeField]
    private UISprite AccelratorButton;
    [SerializeField]
    private UISprite BrakeButton;
    [SerializeField]
    private UISprite HandbrakeButton;
    [SerializeField]
    private UISprite BoostButton;
    [SerializeField]
    private UIWidget MobileControls;
    [SerializeField]
    private UISprite FireButton;
    [SerializeField]
    private UISprite HornButton;
    [SerializeField]
    public InGameUI gameUI;
    private bool isMoble = true;
    private bool UseShoot;
    /// <summary>
    /// Multiplier from raw vehicle speed to displayed units, chosen in GiveCar together with
    /// CurrentCar, so RunUpdate, which needs a car, never reads it unset.
    /// </summary>
    private float speedUnit;
	/// <summary>
	/// True during the window after an accelerator press in which a second press boosts instead of
	/// pressing the gas; RestetDouble clears it.
	/// </summary>
	private bool doubleTapBoost;
    /// <summary>
    ///  updates the spped unit using the meteric/imperial settiong
    /// </summary>
    public void RunUpdate() {
        if (CurrentCar) {
			// On the ground the larger of the absolute forward and sideways speeds is shown, so a
			// sliding car still reads fast; in the air the full velocity magnitude is used.
			// Example: forward -12 and side 5 give 12.
			float speedMag = CurrentCar.oneGrounded ? Mathf.Max (Mathf.Abs(CurrentCar.forwardSpeed), Mathf.Abs(CurrentCar.sideSpeed)) : CurrentCar.velMag;
			// Converted, rounded and capped at 9999 so the label never exceeds four digits; for
			// example 12 with the 2.237 factor gives 26.844, which is shown as 27.
			gameUI.setSpeed (Mathf.Min(9999,Mathf.Round(speedMag * speedUnit)).ToString (), CurrentCar.boost);

			// Bus achievement: the first reading above 50 starts the timer, and any later reading
			// below 50 while it runs marks the attempt failed; a reading of exactly 50 changes
			// neither flag.
			if( AchievementTriggerManager.Instance.CurrentVehicle == Vehicles.Bus )
			{
				if( !AchievementTriggerManager.Instance.BusTimerActive && Mathf.Min(9999,Mathf.Round(speedMag * speedUnit)) > 50 )
					AchievementTriggerManager.Instance.BusTimerActive = true;
				else if( AchievementTriggerManager.Instance.BusTimerActive && Mathf.Min(9999,Mathf.Round(speedMag * speedUnit)) < 50 )
					AchievementTriggerManager.Instance.BusTimerFailed = true;
			}
        }
    }
    /// <summary>
    /// When the game starts this is called
    /// it is who we know if its for singlep or multip
    /// </summary>
    /// <param name="isSinglePlayer"> is it for singlep</param>
    public void Activate(bool isSinglePlayer, bool Shoot = false) {
        gameObject.SetActive(true);
        // Without a car the driving inputs stay disabled; if a car is already held, isCar keeps
        // its value.
        if (CurrentCar == null)
            isCar = false;
        singlePlayer = isSinglePlayer;
        // Only records the flag; the fire button itself is shown or hidden only by GiveCar,
        // ShowFireButton and HideFireButton.
        UseShoot = Shoot;
    }
    /// <summary>
    /// Giveds the content of this class the car it is controling
    /// </summary>
    /// <param name="theCar">the vehcile it is hosting</param>
    public void GiveCar(VehicleParent theCar) {
        isCar = true;
        CurrentCar = theCar;
        // The metric setting picks 3.599, otherwise 2.237; it is read only here, so a change of
        // units applies from the next GiveCar.
        speedUnit = ControlScript.metricUnits ? 3.599f : 2.237f;
        // Tanks always get the fire button, whatever Activate passed.
        if (CurrentCar.getthisVehicle == Vehicles.Tank)
            UseShoot = true;
        FireButton.gameObject.SetActive(UseShoot);
    }
    /// <summary>
    /// forces the fire button to one
    /// called when you pe up an object
    /// </summary>
    /// <param name="show"></param>
    public void ShowFireButton(bool show) {
        UseShoot = show;
        FireButton.gameObject.SetActive(UseShoot);
    }
    /// <summary>
    /// Hids the fire button
    /// called when you lose an powerup
    /// </summary>
    /// <param name="HideIfTank">should we forve it to hide else it only shows for the tank</param>
    public void HideFireButton(bool HideIfTank = false) {
        // With HideIfTank false the result depends on the vehicle type, so a car must have been
        // given first.
        if (HideIfTank)
            UseShoot = false;
        else
            UseShoot = CurrentCar.getthisVehicle == Vehicles.Tank ? true : false;
        FireButton.gameObject.SetActive(UseShoot);
    }      
    /// <summary>
    /// do this if whent he game is restatrt
    /// it will allow it to get the values for the next car
    /// </summary>
    public void Close() {
        isCar = false;
        CurrentCar = null;
        gameObject.SetActive(false);
    }
    /// <summary>
    /// when the accelation button is pressed
    /// also checks if the player has tuned on double tap to boost  
    /// </summary>
    public void AccelratorDown() {
        if (isCar) {
            AccelratorButton.color = ButtonPressed;            
            // A second press while the flag is still set turns boost on instead of pressing the
            // gas again.
            if (doubleTapBoost) {
                CurrentCar.BoostOn();
            } else {
                doubleTapBoost = true;
                CurrentCar.GasPedalOn();
                // Invoke finds the method by its name string, so renaming RestetDouble would stop
                // the window from ever closing.
                Invoke("RestetDouble", 0.4f);
            }
        }
    }
    /// <summary>
    /// Acceletor is released
    /// </summary>
    public void AccelratorUp() {
        if (isCar) {
            AccelratorButton.color = Color.white;
            BoostButton.color = Color.white;            
            // Releasing the accelerator always ends boost, whether it came from a double tap or
            // from the boost button.
            CurrentCar.BoostOff();
            // A release inside the window shortens it to 0.1 seconds from now, so the second tap
            // must follow the release quickly to count.
            if (doubleTapBoost) {
                Invoke("RestetDouble", 0.1f);
            }
            CurrentCar.GasPedalOff();
        }
    }
    /// <summary>
    /// Brake is pressed
    /// </summary>
    public void BrakeDown() {
        if (isCar) {
            BrakeButton.color = ButtonPressed;
            CurrentCar.BrakePedalOn();           
        }
    }
    /// <summary>
    /// brake is released
    /// </summary>
    public void BrakeUp() {
        if (isCar) {
            BrakeButton.color = Color.white;
            CurrentCar.BrakePedalOff();           
        }
    }
    /// <summary>
    /// left is pressed
    /// </summary>
    public void LeftDown() {
        if (isCar) {
            leftButton.color = ButtonPressed;
            CurrentCar.LeftOn();
        }
    }
    /// <summary>
    /// left is released
    /// </summary>
    public void LeftUp() {
        if (isCar) {
            leftButton.color = Color.white;
            CurrentCar.LeftOff();
        }
    }
    /// <summary>
    /// right is presed
    /// </summary>
    public void RightDown() {
        if (isCar) {
            rightButton.color = ButtonPressed;
            CurrentCar.RightOn();
        }
    }
    /// <summary>
    /// right is released
    /// </summary>
    public void RightUp() {
        if (isCar) {
            rightButton.color = Color.white;
            CurrentCar.RightOff();
        }
    }
    /// <summary>
    /// boost is pressed
    /// </summary>
    public void BoostOn() {
        if (isCar) {
            AccelratorButton.color = ButtonPressed;
            BoostButton.color = ButtonPressed;
            CurrentCar.BoostOn();
        }
    }
    /// <summary>
    /// boost is released
    /// </summary>
    public void BoostOff() {
        if (isCar) {
            AccelratorButton.color = Color.white;
            BoostButton.color = Color.white;
            CurrentCar.BoostOff();
        }
    }
    /// <summary>
    /// horn is pressed
    /// </summary>
    public void HornOn() {
        if (isCar) {
            HornButton.color = ButtonPressed;
            CurrentCar.TheHorn.HornOn();
        }
    }
    /// <summary>
    /// Horn is released
    /// </summary>
    public void HornOff() {
        if (isCar) {
            HornButton.color = Color.white;
            CurrentCar.TheHorn.HornOff();
        }
    }
    /// <summary>
    /// fire is pressed
    /// </summary>
    public void FireShot() {
        if (isCar) {
            FireButton.color = ButtonPressed;
            // In deathmatch every vehicle fires through the match's shooting mode; in other modes
            // only tanks fire, and other vehicles just tint the button.
            if (RandomMatchmaker.Instance.gameMode.ThisMode == ModeType.DeathmatchMode)
                RandomMatchmaker.Instance.shootingMode.Fire ();
            else if (CurrentCar.getthisVehicle == Vehicles.Tank)
                CurrentCar.Fire();
        }
    }
    /// <summary>
    /// fire is released
    /// </summary>
    public void FireReleised() {
        // Not gated by isCar, so the tint resets even after Close.
        FireButton.color = Color.white;
    }
    /// <summary>
    /// camera button is pressed   
    /// </summary>
    public void CameraPressed() {
        if (CameraScript.Instatnce)
            CameraScript.Instatnce.ChangeCamera();
    }
    /// <summary>
    ///  called when the menu buttin is pressed
    ///  checks it it si single or multiplayer mode
    /// </summary>
    public void MenuPresed() {
        // Single player opens the pause menu; multiplayer opens the score menu instead.
        if (singlePlayer)
            gameUI.OpenPauseMenu();
        else
            gameUI.OpenScoreMenu();
    }
    /// <summary>
    /// called when they hit quit 
    /// </summary>
    public void ClickedQuit() {
        PhotonController.Instance.ShowingAdvert = true;

        // Both paths move the main menu to the matching screen and load scene 1; single player
        // also ends the session through SinglePlayerManager, and multiplayer leaves the Photon
        // room.
        if (singlePlayer) {
            MainUIControler.Instance.GoToSinglePlayer();
            SinglePlayerManager.Instance.Quit();
            Application.LoadLevel(1);
        }
        else {
            MainUIControler.Instance.GoToLanding();
            PhotonNetwork.LeaveRoom();
            Application.LoadLevel(1);
        }
        // Runs for both modes, after the scene load has been requested.
        ControlScript.Instance.BacktoMenu(true);
    }
    /// <summary>
    /// what to do when the car has crashed and they remix it
    /// if its multiplayer - call the rest super class
    /// singleplayer - call the cpecial singlpayer contoler
    /// </summary>
    public void Restart() {
        // Multiplayer resets the car directly, so it needs a car given through GiveCar.
        if (singlePlayer) {
            SinglePlayerManager.Instance.Reset();
        }
        else {
            CurrentCar.Reset();
        }
    }
    /// <summary>
    /// resets the double tap flag
    /// </summary>
    void RestetDouble() {
        doubleTapBoost = false;
    }     
    /// <summary>
    /// called when mobile stuff is choosen.
    /// </summary>
    public void Mobile() {
        // A static flag on VehicleParent, so it affects every vehicle and not just CurrentCar.
        VehicleParent.mobile = true;
    }
}
