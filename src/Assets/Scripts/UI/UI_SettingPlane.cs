/*
 * Runs the settings panel, which has two views: the main settings list and a language picker shown
 * in its place. Awake finds every control by child path, wires the buttons, and gives all language
 * toggles one shared handler. Onshow localizes the labels, returns to the main view, syncs the
 * sound icons and ticks the toggle for the saved language code. Picking a language reloads the
 * language data, broadcasts a language-change event and calls Onshow again, so this panel redraws
 * in the new language.
 */
using CommonWorkFlow;
using CommonWorkFlow.SaveManager;
using CommonWorkFlow.SoundManager;
using CommonWorkFlow.UIBase;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_SettingPlane : BaseView
{
    private Button _btnClose;
    private Button _privacy;
    private Button _language;
    private Button _musicBtn;
    private Button evaluateButton;
    private Button facebookButton;
    private Image musicOn;
    private Image musicOff;
    private Transform normalPlane;
    private Transform lanuagePlane;
    /// <summary>
    /// Filled in Awake from the children of Panel_Language/SelectArea in hierarchy order; the
    /// index-to-language mapping in Onshow and in OnlanguageToggleChange depends on that order.
    /// </summary>
    private Toggle[] LanuageToggles; 
    private Text _lebel;
    private Text _evalTex;
    private Text _soundTex;
    private Text _langTex;
    private Text _langPlaneTex;
    private Text evaluateText;
    private Text faceBookText;

    // KPI
    private static Dictionary<string, int> kpiStateDict = new Dictionary<string, int>(){
        {"INIT",0},
        {"READY",1},
        {"RUN",2},
        {"FINISH",3},
        {"BREAKOFF",4},
        {"CANNOT",5},
        {"NON_EXIST",6},
    };
    // KPI END


    public void Onshow()
    {
        _lebel.text = GameDataUtils.GetUnitLanguageStr("Setting");
        _evalTex.text = GameDataUtils.GetUnitLanguageStr("PRIVACY");
        _soundTex.text = GameDataUtils.GetUnitLanguageStr("SOUND");
        _langTex.text = GameDataUtils.GetUnitLanguageStr("LANGUAGE");
        _langPlaneTex.text = GameDataUtils.GetUnitLanguageStr("Language");
        evaluateText.text = GameDataUtils.GetUnitLanguageStr("EVALUATE");
        // Onshow runs both when the panel opens and after a language pick, so either way the panel
        // comes back on the main settings view.
        normalPlane.gameObject.SetActive(true);
        lanuagePlane.gameObject.SetActive(false);

        // Only the muted case is applied here; when sound is on, the icons keep whatever active
        // state they already have.
        if (!MSoundManager.isAllVolumeOn())
        {
            musicOn.gameObject.SetActive(false);
            musicOff.gameObject.SetActive(true);
        }
        // An unknown or missing code matches no case, so no toggle is changed.
        string languageStr = PlayerPrefs.GetString("mLanguage");
        switch (languageStr)
        {
            // The indices do not follow the case order: FR uses index 2 and JP uses index 3, which
            // matches the switch in OnlanguageToggleChange.
            case "EN":
                LanuageToggles[0].isOn = true;
                break;
            case "CN":
                LanuageToggles[1].isOn = true;
                break;
            case "JP":
                LanuageToggles[3].isOn = true;
                break;
            case "DE":
                LanuageToggles[4].isOn = true;
                break;
            case "KR":
                LanuageToggles[5].isOn = true;
                break;
            case "FR":
                LanuageToggles[2].isOn = true;
                break;
            case "NED":
                LanuageToggles[6].isOn = true;
                break;
            case "AR":
                LanuageToggles[7].isOn = true;
                break;
            case "RU":
                LanuageToggles[8].isOn = true;
                break;
        }
    }
    private void Awake()
    {
        LanuageToggles = transform.Find("Panel_Language/SelectArea").GetComponentsInChildren<Toggle>();
        _btnClose = transform.Find("Button_Close").GetComponent<Button>();
        _privacy = transform.Find("Panel_Setting/Button_Privacy").GetComponent<Button>();
        _language = transform.Find("Panel_Setting/Button_Language").GetComponent<Button>();
        _musicBtn = transform.Find("Panel_Setting/Button_Sound").GetComponent<Button>();
        evaluateButton = transform.Find("Panel_Setting/Button_Evaluate").GetComponent<Button>();
        facebookButton = transform.Find("Panel_Setting/Button_FaceBook").GetComponent<Button>();
        musicOn = transform.Find("Panel_Setting/Button_Sound/Icon").GetComponent<Image>();
        musicOff = transform.Find("Panel_Setting/Button_Sound/Icon_1").GetComponent<Image>();
        normalPlane = transform.Find("Panel_Setting");
        lanuagePlane = transform.Find("Panel_Language");
        _lebel = transform.Find("Panel_Setting/Title").GetComponent<Text>();
        _evalTex = transform.Find("Panel_Setting/Button_Privacy/Text").GetComponent<Text>();
        _soundTex = transform.Find("Panel_Setting/Button_Sound/Text").GetComponent<Text>();
        _langTex = transform.Find("Panel_Setting/Button_Language/Text").GetComponent<Text>();
        _langPlaneTex = transform.Find("Panel_Language/Title").GetComponent<Text>();
        evaluateText = evaluateButton.transform.Find("Text").GetComponent<Text>();
        faceBookText = facebookButton.transform.Find("Text").GetComponent<Text>();

        _btnClose.onClick.AddListener(ClosePlane);
        _privacy.onClick.AddListener(OnPrivacy);
        _musicBtn.onClick.AddListener(OnclickMusic);
        evaluateButton.onClick.AddListener(OnEvaluate);
        facebookButton.onClick.AddListener(OnFaceBook);
        _language.onClick.AddListener(OpenLanguageWin);
        // Every toggle shares one handler, which finds the selected language by scanning for the
        // toggle that is on rather than by which toggle fired.
        for (int i = 0; i < LanuageToggles.Length; i++)
        {
            LanuageToggles[i].onValueChanged.AddListener(OnlanguageToggleChange);
        }
    }

    private void OnlanguageToggleChange(bool ison)
    {
        // A change to false is ignored, so only a toggle turning on can start a language switch.
        if (ison)
        {
            for (int i = 0; i < LanuageToggles.Length; i++)
            {
                // The first toggle found on decides the language; for example, ticking the toggle
                // at index 3 selects Japanese. An index past 8 matches no case but still
                // dispatches the event and redraws.
                if (LanuageToggles[i].isOn)
                {
                    switch (i)
                    {
                        case 0:
                            SettingLanguage(SystemLanguage.English);
                            break;
                        case 1:
                            SettingLanguage(SystemLanguage.ChineseTraditional);
                            break;
                        case 2:
                            SettingLanguage(SystemLanguage.French);
                            break;
                        case 3:
                            SettingLanguage(SystemLanguage.Japanese);
                            break;
                        case 4:
                            SettingLanguage(SystemLanguage.German);
                            break;
                        case 5:
                            SettingLanguage(SystemLanguage.Korean);
                            break;
                        case 6:
                            SettingLanguage(SystemLanguage.Dutch);
                            break;
                        case 7:
                            SettingLanguage(SystemLanguage.Arabic);
                            break;
                        case 8:
                            SettingLanguage(SystemLanguage.Russian);
                            break;
                    }
                    // Other listeners redraw for the new language, then Onshow re-localizes this
                    // panel; the break stops the scan after the first toggle that is on.
                    CEventMonitor<CEventObj>.DisPatchEvent("UIMainLanguageSetting");
                    Onshow();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Records the chosen language first, then reloads the language data through the same database
    /// manager.
    /// </summary>
    private void SettingLanguage(SystemLanguage language)
    {
        SDKSupervisorDemo._ins._dBManager.ChooseLanguageFirst(language);
        SDKSupervisorDemo._ins._dBManager.LoadlanguageInfor();
    }

    private void ClosePlane()
    {
        PanelManager.instance.CloseCurrentPanel();
    }


    private void OnPrivacy()
    {
        GameController._instance.OpenEUAgreement();
    }

    private void OnEvaluate()
    {
        Application.OpenURL(GameDataUtils._EvaluateUrl);
    }

    private void OnFaceBook()
    {
        Application.OpenURL(GameDataUtils._FaceBookUrl);
    }

    private void OnclickMusic()
    {
        // The visible icon stands for the current state: if the on icon shows, all sound stops and
        // the off icon takes its place; otherwise sound is reopened and the on icon returns.
        if (musicOn.gameObject.activeSelf)
        {
            MSoundManager.StopAllSound();
            musicOn.gameObject.SetActive(false);
            musicOff.gameObject.SetActive(true);

        }
        else
        {
            MSoundManager.OpenAllSound();
            musicOn.gameObject.SetActive(true);
            musicOff.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Swaps the main view for the language picker; Onshow swaps them back.
    /// </summary>
    private void OpenLanguageWin()
    {
        normalPlane.gameObject.SetActive(false);
        lanuagePlane.gameObject.SetActive(true);
    }
}
