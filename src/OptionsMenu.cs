/*
 * Runs the options screen. Open reads the stored graphics, sound, push, particle and name settings
 * and writes them into the button labels. Each toggle changes its setting, refreshes its label,
 * saves PlayerPrefs and sends an analytics hit through MainUIControler. The options and FAQ panes
 * share one area: two tweens cross-fade them, and the FAQ button label switches between FAQ/HELP
 * and BACK. SaveName filters the player name, shows a short coloured result message and stores the
 * name.
 */
using UnityEngine;

public class OptionsMenu : MonoBehaviour {

    [SerializeField] 
    private UITweener FaqTween;

    [SerializeField]
    private UIWidget FaqWidget;

    [SerializeField]
    private UITweener OptionsTween;
    
    [SerializeField]
    private UIWidget OptionsWidget;

    [SerializeField]
    private UILabel GraphicsLabel;

    [SerializeField]
    private UILabel ParticlesLabel;
    
    [SerializeField] 
    private UILabel SoundLabel;

    [SerializeField]
    private UILabel PushLabel;

    [SerializeField]
    private UILabel FaqLabel;

    [SerializeField]
    private UIInput NameLabel;

    [SerializeField]
    private UITweener Invalid;

    [SerializeField]
    private UILabel InvalidLable;

    public void Open()
    {
        gameObject.SetActive(true);
        // The tweens are rewound and the alphas set directly, so the screen always opens on the
        // options pane.
        OptionsTween.ResetToBeginning();
        FaqTween.ResetToBeginning();
        OptionsWidget.alpha = 1;
        FaqWidget.alpha = 0;
        FaqLabel.text = "FAQ/HELP";
        UpdateGraphcsButton(ControlScript.graphicsLevel);
        // AudioListener.volume is a float and the cast truncates it, so only a full volume of 1
        // shows On. For example, 0.5 becomes 0 and shows Off.
        UpdateSoundButton((int)AudioListener.volume);
        // A missing Notifications key returns an empty string and reads as Off. Particles default
        // to 1, meaning on.
        UpdateNoteButton(PlayerPrefs.GetString("Notifications") == "Enabled");
        UpdateParticlesButton(System.Convert.ToBoolean(PlayerPrefs.GetInt("Particles", 1)));
        NameLabel.value = SaveGameHandler.instance.GetPlayerName();

    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void ToggleFaq()
    {
        // Alpha is compared exactly, so a press while a tween sits between 0 and 1 does nothing.
        if(OptionsWidget.alpha == 0)
        {
            OpenOptions();
        }
        else if(OptionsWidget.alpha == 1)
        {
            OpenFaq();
        }
    }

    public void OpenFaq()
    {
        OptionsTween.PlayForward();
        FaqTween.PlayForward();
        FaqLabel.text = "BACK";
    }

    public void OpenOptions()
    {
        OptionsTween.PlayReverse();
        FaqTween.PlayReverse();
        FaqLabel.text = "FAQ/HELP";
    }

    //graphics toggle
    public void ChangeGraphcs()
    {
        UpdateGraphcsButton(ControlScript.Instance.GraphicsToggle());
        PlayerPrefs.Save();
        MainUIControler.Instance.SendAnaliticsHit("Options", "Change Graphcs", GraphicsLabel.text);
    }

    private void UpdateGraphcsButton(int level)
    {
        // Any level above 1, not only 2, shows High.
        if (level == 0)
        {
            GraphicsLabel.text = "Graphics Quality: Low";
        }
        else if (level == 1)
        {
            GraphicsLabel.text = "Graphics Quality: Good";
        }
        else
        {
            GraphicsLabel.text = "Graphics Quality: High";
        }
    }

    //sound toggle
    public void SoundToggle()
    {
        UpdateSoundButton(ControlScript.Instance.SoundToggle());

        MainUIControler.Instance.SendAnaliticsHit("Options", "Changed Sound", SoundLabel.text);

        PlayerPrefs.Save();
    }

    private void UpdateSoundButton(int level)
    {
          if (level == 0)
            {
                SoundLabel.text = "Sound Effects:\nOff";
            }
            else
            {
                SoundLabel.text = "Sound Effects:\nOn";
            }
    }

    //notificationToggle
    public void NoteToggle()
    {
        // Anything other than "Enabled", including a key that was never set, counts as disabled,
        // so the first press enables notifications. The same value is sent as a OneSignal tag.
        if (PlayerPrefs.GetString("Notifications") == "Enabled")
        {
            PlayerPrefs.SetString("Notifications", "Disabled");
            OneSignal.SendTag("Notifications", "Disabled");
            UpdateNoteButton(false);
            MainUIControler.Instance.SendAnaliticsHit("Options", "Notifications Toggle", "Disabled");
        }
        else
        {
            PlayerPrefs.SetString("Notifications", "Enabled");
            OneSignal.SendTag("Notifications", "Enabled");
            UpdateNoteButton();
            MainUIControler.Instance.SendAnaliticsHit("Options", "Notifications Toggle", "Re enabled");
        }
        PlayerPrefs.Save();
    }

    private void UpdateNoteButton(bool active = true)
    {
        if (active)
        {
            PushLabel.text = "Push Notifications:\nOn";
        }
        else
        {
            PushLabel.text = "Push Notifications:\nOff";
        }
    }

    public void ParticlesToggle()
    {
        // The stored int is flipped, and the label shows the new state.
        bool particlesOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("Particles", 1));
        if (particlesOn)
        {
            PlayerPrefs.SetInt("Particles", 0);
            MainUIControler.Instance.SendAnaliticsHit("Options", "Particles", "Enabled");
        }
        else
        {
            PlayerPrefs.SetInt("Particles", 1);
            MainUIControler.Instance.SendAnaliticsHit("Options", "Particles", "Disabled");
        }
        UpdateParticlesButton(!particlesOn);
        PlayerPrefs.Save();
    }

    private void UpdateParticlesButton(bool value)
    {
        if(value)
        {
            ParticlesLabel.text = "Particles:\nOn";
        }
        else
        {
            ParticlesLabel.text = "Particles:\nOff";
        }
    }

    public void SaveName()
    {
        // checkSwearing returns the name to use, and a changed result shows the invalid message.
        // The returned name is saved either way, also as the Photon player name.
        string saveName = BannedWords.checkSwearing(NameLabel.value);
        PhotonNetwork.playerName = saveName;

        if(NameLabel.value != saveName)
        {
            NameLabel.value = saveName;
            Invalid.gameObject.SetActive(true);
            InvalidLable.text = "[FF0000]INVALD\nNAME[-]";
            Invalid.PlayForward();
            // KillTween is invoked by name after 3 seconds to hide the message.
            Invoke("KillTween", 3f);
        }
        else
        {
            Invalid.gameObject.SetActive(true);
            InvalidLable.text = "[00FF00]SAVED[-]";
            Invalid.PlayForward();
            Invoke("KillTween", 3f);
        }
        SaveGameHandler.instance.SetPlayerName(saveName);
        PlayerLevel.Instance.RefreshMenu();
        MainUIControler.Instance.SendAnaliticsHit("Options", "Changed Name", saveName);
    }

    void KillTween()
    {
        Invalid.gameObject.SetActive(false);
    }
}
