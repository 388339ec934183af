/*
 * Runs the in-game HUD: Open and Close show or hide it and hand this instance to the shared
 * control script, and each SetUp method calls Clear and then fills the labels a solo or networked
 * mode needs. The Update methods overwrite timer, score, position, FPS and ping text each time
 * they are called, and one-shot methods restart tweens for bonuses, join notices, countdowns and
 * air time. Score popups rotate through a fixed pool, and the score and pause widgets sit on top
 * of the HUD and are hidden again by Close and CloseScoreMenu.
 */
using UnityEngine;

/// <summary>
/// Every serialized reference is used without a null check, so a reference left unassigned in the
/// inspector throws on first use.
/// </summary>
public class InGameUI : MonoBehaviour
{
    [SerializeField]
    private UILabel ModeNameLabel;          //Game Mode Name
    [SerializeField]
    private UILabel ModeTimerLabel;         //Game Mode Time Left

    [SerializeField]
    private UILabel PingLable;              //ping
    [SerializeField]
    private UILabel PosLable;               //Player pos
    [SerializeField]
    private UILabel PlayerNumberLable;      //Number Of Players
    [SerializeField]
    private UILabel ScoreLabel;             //Social Score (Coins etc)
    [SerializeField]
    private UILabel PlayerListLable;        //Top Players

    [SerializeField]
    private UILabel TitleLable;
    [SerializeField]
    private UILabel SubtitleLable;
    [SerializeField]
    private UILabel CountDownLable;
    [SerializeField]
    private UITweener CountDownTween;
    [SerializeField]
    private UILabel BodyLable;
    [SerializeField]
    private UILabel BonusLable;
    [SerializeField]
    private UITweener BonusTween;

    [SerializeField]
    private UILabel AirTimeLable;
    [SerializeField]
    private UITweener AirTimeTween;
    [SerializeField]
    private UILabel AirBonusLable;

    [SerializeField]
    private UILabel JoinedLable;
    [SerializeField]
    private UITweener JoinedTween;

    [SerializeField]
    private UILabel FpsLable;
    [SerializeField]
    private UILabel SpeedLable;
    [SerializeField]
    private UISlider BoostLevel;
    /// <summary>
    /// Open writes this instance into UIControl.gameUI, so the HUD and the control script point at
    /// each other while the HUD is open.
    /// </summary>
    [SerializeField]
    public GameUIControlScript UIControl;

    [SerializeField]
    private UILabel TimeBonusLable;
    [SerializeField]
    private UITweener TimeBonusTween;

    [SerializeField]
    private ScorePopup[] ScorePopupArray;
    /// <summary>
    /// Next slot of ScorePopupArray that playScorePopUp fires; it wraps to 0 after the last, so
    /// with four popups the fifth call reuses the first.
    /// </summary>
    private int ScorePopupIterator = 0;

    /*scorePopUp*/

    [SerializeField]
    private UILabel ScoreMenuTitleLable;
    [SerializeField]
    private UILabel ScoreMenuPosLable;
    [SerializeField]
    private UILabel ScoreMenuPLayersLable;
    [SerializeField]
    private UILabel ScoreMenuSocreLable;

    /* Score menu*/
    [SerializeField]
    private UIWidget ScoreMenuWidget;

    [SerializeField]
    private UIWidget PauseMenuWidget;

    [SerializeField]
    private UILabel KickTimmerLable;
    [SerializeField]
    private GameObject KickTimmerWidget;
   
    public void Open()
    {
        // The control object is activated before this one, and gameUI is assigned afterwards.
        UIControl.gameObject.SetActive(true);
        gameObject.SetActive(true);
        UIControl.gameUI = this;
    }

    public void Close()
    {
        // Labels are blanked before the control closes, so the next Open starts from empty text.
        Clear();
        UIControl.Close();
        gameObject.SetActive(false);
        ScoreMenuWidget.gameObject.SetActive(false);
        PauseMenuWidget.gameObject.SetActive(false);
    }

    public void Clear()
    {
        ModeNameLabel.text = string.Empty;
        ModeTimerLabel.text = string.Empty;
        PingLable.text = string.Empty;
        PosLable.text = string.Empty;
        PlayerNumberLable.text = string.Empty;
        ScoreLabel.text = string.Empty;
        PlayerListLable.text = string.Empty;
        TitleLable.text = string.Empty;
        SubtitleLable.text = string.Empty;
        CountDownLable.text = string.Empty;
        BodyLable.text = string.Empty;
        BonusLable.text = string.Empty;
        AirTimeLable.text = string.Empty;
        AirBonusLable.text = string.Empty;
        JoinedLable.text = string.Empty;
        TimeBonusLable.text = string.Empty;
        // Hidden here and shown again only by UpdateKickTimmer when it gets a value other than -1.
        KickTimmerWidget.SetActive(false);
        ScoreMenuWidget.gameObject.SetActive(false);
    }

    /*Single player UI*/
    public void SetUpSinglePlayerMode(SoloGameMode gameMode, string ModeName, float timeLimit = 60, int HighScore = -1)
    {
        Clear();
        ModeNameLabel.text = ModeName;

        // Timed modes show a countdown with hundredths plus the high score, and the default -1
        // shows as "High Score: -1". PinballMode reuses timeLimit as a try count, so 3 gives
        // "Tries left: 3". FreeRoam blanks the timer.
        if (gameMode != SoloGameMode.FreeRoam && gameMode != SoloGameMode.PinballMode )
        {
            SetTime(timeLimit, true);
            ScoreLabel.text = "High Score: " + HighScore;
        }
        else if (gameMode == SoloGameMode.PinballMode)
        {
            ModeTimerLabel.text = "Tries left: " + timeLimit;
        }
        else
        {
            TimeBonusLable.text = string.Empty;
            ModeTimerLabel.text = string.Empty;
        }

        // The first argument is true here and false in SetUpMulti; that is the only difference
        // between solo and multiplayer activation.
        UIControl.Activate(true, false);
    }

    public void UpdateSoloModeUI(SoloGameMode soloGameMode, string ScoreType, float time, int Score)
    {
        if (soloGameMode != SoloGameMode.PinballMode)
        {
            SetTime(time, true);
        }
        else
        {
            ModeTimerLabel.text = "Tries left: " + time;
        }

        // ScoreType is a prefix joined directly to the score, so "Coins: " and 12 give "Coins:
        // 12". The text goes into PlayerNumberLable, not ScoreLabel.
        PlayerNumberLable.text = ScoreType + Score.ToString();
    }

    public void TimeAwarded(float time)
    {
        // time.ToString() uses the current culture, so 2.5 shows as "+2.5s" in most locales. The
        // tween is rewound first, so a second award restarts it.
        TimeBonusLable.text = "+" + time.ToString() + "s";
        TimeBonusTween.ResetToBeginning();
        TimeBonusTween.PlayForward();
    }
    /*General mode UI*/
    public void playScorePopUp(Transform positon, int score, Color col)
    {
        // The int overload only adds the "+ " prefix, so 50 becomes "+ 50".
        playScorePopUp(positon, "+ " + score, col);
    }

    public void playScorePopUp(Transform positon, string score, Color col)
    {
        // An empty ScorePopupArray throws here, because index 0 is read without a length check.
        ScorePopupArray[ScorePopupIterator].TriggerScorePopup(positon, score);
        ScorePopupIterator++;
        if (ScorePopupIterator == ScorePopupArray.Length)
        {
            ScorePopupIterator = 0;
        }
    }

    public void SetUpMulti()
    {
        Clear();
        SubtitleLable.text = "Waiting For Players";
        UIControl.Activate(false, false);
    }

    public void SetUpMultiGameMode(BaseMode gameMode, bool inCountDown = true,float countdown = 10 )
    {
        Clear();
        // The join tween is rewound and its label blanked, so a notice from the previous round
        // does not carry over.
        JoinedTween.ResetToBeginning();
        JoinedLable.text = string.Empty;
        if (inCountDown)
        {
            ModeNameLabel.text = gameMode.ModeName;
            // The "0" format rounds, so 9.6 shows "10". [FFFF00]...[-] is label colour markup that
            // makes the title yellow.
            CountDownLable.text = countdown.ToString("0");
            TitleLable.text = "[FFFF00]Next Mode " + gameMode.ModeName + "[-]";
            SubtitleLable.text = "Starting in...";
            BodyLable.text = gameMode.GetGameTip();
            ModeTimerLabel.text = string.Empty;
        }
        else 
        {
            SubtitleLable.text = string.Empty;
        }

        // The fire button is shown only for DeathmatchMode.
        UIControl.ShowFireButton(gameMode.ThisMode == ModeType.DeathmatchMode);

        if (gameMode.ModeActive)
        {
            // If the mode is already running, the countdown text switches to "Go" two seconds
            // later. Invoke finds the method by its string name, so renaming StartMultiModeUI
            // breaks this call silently.
            Invoke("StartMultiModeUI", 2.0f);
        }
    }

    public void StartMultiModeUI()
    {
        TitleLable.text = string.Empty;
        SubtitleLable.text = string.Empty;
        BodyLable.text = string.Empty;
        // UpdateMultiModeUI compares the label against this exact "Go" text, so the two strings
        // must match.
        CountDownLable.text = "Go";
        CountDownTween.PlayForward();
    }

    public void ResetCountdown()
    {
        CountDownLable.text = string.Empty;
        CountDownTween.ResetToBeginning();
    }

    public void UpdateMultiModeUI(BaseMode gameMode, float time = 60)
    {
        if (gameMode.ModeActive)
        {
            SubtitleLable.text = string.Empty;
            SetTime(time);
            ModeNameLabel.text = gameMode.ModeName;
            PosLable.text = gameMode.GetLocalPosition();
            // Only the player total goes here, as "/8"; the local position is written to PosLable.
            PlayerNumberLable.text = "/" + PhotonNetwork.playerList.Length;
            ScoreLabel.text = gameMode.GetPlayerScore();
            PlayerListLable.text = gameMode.GetTopScores();
            // Below 5.5 seconds the whole-second countdown appears, rounded, so 4.6 shows "5". A
            // time of exactly -1 leaves the label unchanged.
            if (time < 5.5f)
            {
                if (time != -1)
                {
                    CountDownLable.text = time.ToString("0");
                }
            }
            else
            {
                CountDownLable.text = string.Empty;
            }
        }
        else 
        {
            if (time < 0)
            {
                // Clamping keeps a late negative time from showing as "-1".
                time = 0;
            }
            // The "Go" banner that StartMultiModeUI writes is kept.
            if (CountDownLable.text != "Go")
            {
                CountDownLable.text = time.ToString("0");
            }
        }
    }

    public void OpenQuit()
    {
        // ClickedQuit is passed as a callback, so quitting reaches UIControl.ClickedQuit only
        // through MainUIControler's quit path.
        MainUIControler.Instance.OpenQuit(ClickedQuit);
    }

    public void ClickedQuit()
    {
        UIControl.ClickedQuit();
    }

    public void setSpeed(string Speed, float boost)
    {
        SpeedLable.text = Speed;
        // boost goes straight into the slider value with no scaling.
        BoostLevel.value = boost;
    }
    /*misk*/
    public void SetTime(float time, bool showMill = false)
    {
        if (showMill)
        {
            // Minutes and seconds come from the same span, so Minutes wraps past an hour.
            // Milliseconds/10 shows hundredths, e.g. 61.25s gives 01:01:25 and 61.05s 01:01:05.
            ModeTimerLabel.text = (System.TimeSpan.FromSeconds(time).Minutes).ToString("D2") + "\t\t:"
                                + (System.TimeSpan.FromSeconds(time).Seconds).ToString("D2") + "\t\t:"
                                + ((System.TimeSpan.FromSeconds(time).Milliseconds) / 10).ToString("D2");
        }
        else 
        {
            // Times of zero or less leave the previous text. For example, 125.7 gives minutes 2
            // and seconds 5, shown as "2:05".
            if (time > 0)
            {
                int minutes = Mathf.FloorToInt(time / 60F);
                int seconds = Mathf.FloorToInt(time - minutes * 60);
                ModeTimerLabel.text = string.Format("{0:0}:{1:00}", minutes, seconds);
            }
        }
    }
    /*Score Menu*/
    public void OpenPauseMenu()
    {
        // The pause widget is opened on its own; CloseScoreMenu and Close hide it together with
        // the score menu.
        PauseMenuWidget.gameObject.SetActive(true);
    }
    public void OpenScoreMenu()
    {
        // All four labels are blanked first, so an inactive mode does not leave text from an
        // earlier opening.
        ScoreMenuTitleLable.text = string.Empty;
        ScoreMenuPosLable.text = string.Empty;
        ScoreMenuPLayersLable.text = string.Empty;
        ScoreMenuSocreLable.text = string.Empty;

        ScoreMenuWidget.gameObject.SetActive(true);
        // The mode comes from the RandomMatchmaker singleton, and while a round is active
        // OpenScore fills the position, player and score labels.
        BaseMode mode = RandomMatchmaker.Instance.gameMode;
        if (mode.ModeActive)
        {
            ScoreMenuTitleLable.text = mode.ModeName;
            mode.OpenScore(ScoreMenuPosLable, ScoreMenuPLayersLable, ScoreMenuSocreLable);
        }
        else
        {
            ScoreMenuPLayersLable.text = "Waiting for round to start";
        }
    }
    public void CloseScoreMenu()
    {
        ScoreMenuWidget.gameObject.SetActive(false);
        PauseMenuWidget.gameObject.SetActive(false);
    }

    /*message Alart*/
    public void SendUIMessage(string Message, float displaytime)
    {
        BonusLable.text = Message;
        if (displaytime > 0)
        {
            // The text changes at once; the tween is set to play once after a delay of displaytime
            // seconds. A displaytime of zero or less sets the text without replaying the tween.
            BonusTween.style = UITweener.Style.Once;
            BonusTween.delay = displaytime;
            BonusTween.ResetToBeginning();
            BonusTween.PlayForward();
        }
        else
        {

        }
    }

    public void PlayPlayerJoined(string playerName, bool joined, float time)
    {
        // For example, playerName with joined false gives "[b]Player -[-] " + playerName + "
        // Left". time becomes the tween delay.
        JoinedLable.text = "[b]Player -[-] " + playerName + (joined ? " Joined" : " Left");
        JoinedTween.delay = time;
        JoinedTween.ResetToBeginning();
        JoinedTween.PlayForward();
    }

    /*Score Loop*/
    public void ShowGameOver()
    {
        // The countdown tween is rewound before the text is replaced, so "Game Over" does not play
        // the "Go" animation.
        ResetCountdown();
        CountDownLable.text = "Game Over";
    }

    public void UpdateFps(int fps)
    {
        string color = string.Empty;
        // At 20 FPS or more the text is white, from 10 to 19 it is yellow, and below 10 it is red.
        // The "n0" format adds group separators for the current culture.
        if(fps > 19)
        {
            color = "[FFFFFF]";
        }
        else if (fps > 9)
        {
            color = "[FFFF00]";
        }
        else
        {
            color = "[FF0000]";
        }
            
        FpsLable.text = color + "FPS: " + fps.ToString("n0") + "[-]";

        // Ping is updated only inside a room; outside one PingLable keeps its last text. Below 100
        // it is white, from 100 to 199 yellow, and 200 or more red.
        if(PhotonNetwork.inRoom)
        {
            if (PhotonNetwork.GetPing() < 100)
            {
                color = "[FFFFFF]";
            }
            else if (PhotonNetwork.GetPing() < 200)
            {
                color = "[FFFF00]";
            }
            else
            {
                color = "[FF0000]";
            }

            PingLable.text = color + "Ping: " + PhotonNetwork.GetPing() + "[-]";
        }
    }

    public void UpdateKickTimmer(int countdownTimer)
    {
        // -1 hides the widget. Any other value shows it, activating it only when it is inactive.
        if (countdownTimer != -1)
        {
            if (!KickTimmerWidget.activeSelf)
            {
                KickTimmerWidget.SetActive(true);
            }
            KickTimmerLable.text = countdownTimer.ToString("0");
        }
        else
        {
            KickTimmerWidget.SetActive(false);
        }
    }

    public void UpdateAirTimer(float Time, bool Crashed, int Combo, AirPhase CurrentPhase)
    {
        // FadeIn plays the air-time tween in reverse. Independently, a time of zero or less
        // without a crash plays it forward.
        if (CurrentPhase == AirPhase.FadeIn)
        {
            AirTimeTween.PlayReverse();
        }
        else
        {

        }
        if (Crashed)
        {
            // Crashed is checked before time. AirBonusLable is not touched here, so it keeps the
            // last combo text.
            AirTimeLable.text = "Air Time:\nCrashed";
        }
        else if (Time > 0)
        {
            // The "n2" format keeps two decimals, so 1.234 shows "1.23". The combo text appears
            // only from 2 upward, as "x2!".
            AirTimeLable.text = "Air Time:\n" + Time.ToString("n2") + "s";
            if (Combo > 1)
            {
                AirBonusLable.text = "x" + Combo + "!";
            }
            else
            {
                AirBonusLable.text = string.Empty;
            }
        }
        else 
        {
            AirTimeTween.PlayForward();
        }
    }
}
