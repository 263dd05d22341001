/*
 * Options popup that switches music and sound, sets a three-step quality slider, toggles a credits
 * view, and opens policy and contact links taken from localized strings. OnClick receives a string
 * id from the UI and plays a click sound after every case, including unknown ids. Each setting
 * change calls UpdateButtons. It shows the "on" button only while a setting is off and the "off"
 * button only while it is on, so the visible button is always the one that changes the setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupOptions : Popup
{
    public Button btnMusicOn;
    public Button btnMusicOff;
    public Button btnSoundOn;
    public Button btnSoundOff;
    public Slider qualitySlider;

    public GameObject objCredits;
    public GameObject objButtons;

    public override void OnShow()
    {
        objCredits.SetActive(false);
        objButtons.SetActive(true);
        // Credits are hidden and button states are refreshed on every open, so the popup always
        // starts on the button view with current values.
        UpdateButtons();

        base.OnShow();
    }

    public void OnClick(string _id)
    {
        switch (_id)
        {
            case "music_on":
            {
                Options.SetMusic(true);
                UpdateButtons();
                break;
            }

            case "music_off":
            {
                Options.SetMusic(false);
                UpdateButtons();
                break;
            }

            case "sound_on":
            {
                Options.SetSound(true);
                UpdateButtons();
                break;
            }

            case "sound_off":
            {
                Options.SetSound(false);
                UpdateButtons();
                break;
            }

            case "policy":
            {
                Application.OpenURL(LocaManager.GetString("POLICY_URL"));
                break;
            }

            case "credits":
            {
                objCredits.SetActive(true);
                objButtons.SetActive(false);
                break;
            }

            case "buttons":
            {
                objCredits.SetActive(false);
                objButtons.SetActive(true);
                break;
            }

            case "contact":
            {
                Application.OpenURL(LocaManager.GetString("MAIL_URL"));
                break;
            }
        }

        Game.PlayClickSound();
    }

    private void UpdateButtons()
    {
        btnMusicOn.gameObject.SetActive(Options.playMusic == false);
        btnMusicOff.gameObject.SetActive(Options.playMusic == true);
        btnSoundOn.gameObject.SetActive(Options.playSounds == false);
        btnSoundOff.gameObject.SetActive(Options.playSounds == true);

        // Slider positions map high quality to 2, medium to 1 and anything else to 0;
        // OnQualitySlider reverses this, so a value of 1 sets medium.
        switch (Game.quality)
        {
            case QualityLevel.high:
            {
                qualitySlider.value = 2;
                break;
            }

            case QualityLevel.medium:
            {
                qualitySlider.value = 1;
                break;
            }

            default:
            {
                qualitySlider.value = 0;
                break;
            }
        }
    }

    public void OnQualitySlider()
    {
        // The cast truncates, so a non-whole slider value such as 1.7 counts as 1 and sets medium.
        switch ((int)qualitySlider.value)
        {
            case 2:
            {
                Game.SetQuality(QualityLevel.high);
                break;
            }
            case 1:
            {
                Game.SetQuality(QualityLevel.medium);
                break;
            }

            default:
            {
                Game.SetQuality(QualityLevel.low);
                break;
            }
        }

        Game.PlayClickSound();
    }
}
