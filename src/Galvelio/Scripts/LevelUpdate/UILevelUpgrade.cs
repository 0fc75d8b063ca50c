/*
 * A popup that offers a stronger upgrade for the item at a given index, paid for either by
 * watching a video ad or by using diamonds. ShowLevelUpgradePanel must run first: it fills the
 * view and stores the index and the two amounts that the click handlers later pass to
 * FreetoUpgradeBall10Time. While the panel is open, CheckVedioState reschedules itself every
 * second under the key "CheckVedioState" to keep the ad button in step with ad availability. Every
 * exit goes through HideLevelUpgradePanel, which cancels that key and closes the current panel.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UILevelUpgrade : BaseView
{
    private Text commonLevelText;
    private Text strongerLevelText;
    //强
    private Text strongthLevelText;
    private Button ADSButton;
    private Button diamondButton;
    private Button closeButton;
    private Image commonLevelImage;
    private Image strongerLevelImage;
    //强
    private Image strongthLevelImage;
    /// <summary>
    /// Amount passed as the next-level money to FreetoUpgradeBall10Time; set only by
    /// ShowLevelUpgradePanel.
    /// </summary>
    private BigInteger _nextLevelMoney = 0;
    /// <summary>
    /// Upgrade price, taken from the UpgradedMoney argument of ShowLevelUpgradePanel.
    /// </summary>
    private BigInteger _nextLevelPrice = 0;
    private int _UpgradedIndex;
    private GameObject Panel_Select;

    /// <summary>
    /// The grey* fields are the button graphics that are greyed out or restored together with the
    /// button's interactable state.
    /// </summary>
    private Image greyADSBtnImage;
    private Image greyVedioImage;

    private Image greyDiamondBtnImage;
    private Image greyDiamondImage;
    private Text greyFreeText;
    private Text greyDiamondText;
    private void Awake()
    {
        ADSButton = base.transform.Find("Panel_Select/ADSButton").GetComponent<Button>();
        diamondButton = base.transform.Find("Panel_Select/DiamondButton").GetComponent<Button>();
        closeButton = base.transform.Find("Panel_Select/CloseButton").GetComponent<Button>();

        commonLevelImage = base.transform.Find("Panel_Select/CommonImage").GetComponent<Image>();
        strongerLevelImage = base.transform.Find("Panel_Select/StrongerImage").GetComponent<Image>();

        commonLevelText = commonLevelImage.transform.Find("Text").GetComponent<Text>();
        strongerLevelText = strongerLevelImage.transform.Find("Text").GetComponent<Text>();

        // StrongerLevelUp is found outside Panel_Select, so it stays visible after Panel_Select is
        // hidden during the result delay.
        strongthLevelImage = base.transform.Find("StrongerLevelUp").GetComponent<Image>();
        strongthLevelText = strongthLevelImage.transform.Find("Text").GetComponent<Text>();

        Panel_Select = base.transform.Find("Panel_Select").gameObject;

        greyADSBtnImage = ADSButton.GetComponent<Image>();
        greyVedioImage = greyADSBtnImage.transform.Find("com/Image").GetComponent<Image>();
        greyFreeText = greyADSBtnImage.transform.Find("com/Text").GetComponent<Text>();

        greyDiamondBtnImage = diamondButton.GetComponent<Image>();
        greyDiamondImage = greyDiamondBtnImage.transform.Find("com/Image").GetComponent<Image>();
        greyDiamondText = greyDiamondBtnImage.transform.Find("com/Text").GetComponent<Text>();
        ADSButton.onClick.AddListener(OnADSButtonClick);
        diamondButton.onClick.AddListener(OnDiamondButtonClick);
        closeButton.onClick.AddListener(OnCloseButtonClick);
    }

    public void ShowLevelUpgradePanel(int Index, BigInteger currentMoney, BigInteger UpgradedMoney, BigInteger nextLevelMoney)
    {
        CheckVedioState();
        InitLevelUpSelectPanel(Index, currentMoney, UpgradedMoney);
        _nextLevelMoney = nextLevelMoney;
        _nextLevelPrice = UpgradedMoney;
        _UpgradedIndex = Index;
    }

    private void HideLevelUpgradePanel(float timer)
    {
        // A nonzero timer shows the result image for that many seconds before closing; zero closes
        // at once.
        if (timer != 0)
        {
            strongthLevelImage.gameObject.SetActive(true);
            Panel_Select.SetActive(false);
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                // Restores the selection view before closing, so the next opening starts from the
                // choice screen rather than the result image.
                strongthLevelImage.gameObject.SetActive(false);
                Panel_Select.SetActive(true);
                GameController._instance.mLogicScheduler.UnSchedule("CheckVedioState");
                PanelManager.instance.CloseCurrentPanel();
            }, timer);
        }
        else
        {
            GameController._instance.mLogicScheduler.UnSchedule("CheckVedioState");
            PanelManager.instance.CloseCurrentPanel();
        }
        
    }

    /// <summary>
    /// 选择升级界面
    /// </summary>
    /// <param name="Index"></param>
    /// <param name="currentMoney"></param>
    /// <param name="UpgradedMoney"></param>
    private void InitLevelUpSelectPanel(int Index, BigInteger currentMoney, BigInteger UpgradedMoney)
    {
        // The diamond option needs at least 10 diamonds; below that the button is disabled and
        // greyed.
        if (GameDataUtils._currentDiamond >= 10f)
        {
            diamondButton.interactable = true;
            // Clearing the material returns each graphic to its default look, undoing an earlier
            // grey-out.
            greyDiamondBtnImage.material = null;
            greyDiamondImage.material = null;
            greyDiamondText.material = null;
        }
        else
        {
            diamondButton.interactable = false;
            ImageGrey.OnImageGrey(greyDiamondBtnImage);
            ImageGrey.OnImageGrey(greyDiamondImage);
            ImageGrey.OnTextGrey(greyDiamondText);
        }
        string uipath = EnumUtils.GetTexturePackPath(TexturePackPath.WorldCarTexGroup);
        // Index is zero-based while sprite names start at 1, so index 0 loads "Car1".
        Sprite sp = PPTextureManage.getInstance().LoadAtlasSprite(uipath, "Car"+(Index+1));
        commonLevelImage.sprite = sp;
        strongerLevelImage.sprite = sp;
        strongthLevelImage.sprite = sp;

        commonLevelText.text ="$"+ GameDataUtils.getUnitSpaceString(currentMoney, 2);
        strongerLevelText.text ="$"+ GameDataUtils.getUnitSpaceString(UpgradedMoney, 2);
        // The result image repeats the upgraded price shown on the stronger option.
        strongthLevelText.text =strongerLevelText.text;
    }

    #region 选择升级按钮点击事件

    /// <summary>
    /// 可以免费升级一次
    /// </summary>
    private void OnADSButtonClick()
    {        
        // The upgrade and the hide run only inside the callback passed to ShowADS.
        SDKSupervisorDemo._ins.ShowADS(2,10, () =>
        {
            GameController._instance._mapRoot.FreetoUpgradeBall10Time(_UpgradedIndex,_nextLevelPrice,_nextLevelMoney, 0);
            HideLevelUpgradePanel(1.5f);
        });
    }

    private void OnDiamondButtonClick()
    {
        // The last argument is 1 here and 0 on the ad path. This handler does not change the
        // diamond count itself.
        GameController._instance._mapRoot.FreetoUpgradeBall10Time(_UpgradedIndex, _nextLevelPrice, _nextLevelMoney, 1);
        HideLevelUpgradePanel(1.5f);
    }
    private void OnCloseButtonClick()
    {
        HideLevelUpgradePanel(0);
    }
    #endregion

    private void CheckVedioState()
    {
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            // Materials are swapped only when the interactable state changes, so repeated polls do
            // not regrey or restore the graphics every second.
            if (!ADSButton.interactable)
            {
                ADSButton.interactable = true;
                greyADSBtnImage.material = null;
                greyVedioImage.material = null;
                greyFreeText.material = null;
            }
            greyFreeText.text = "FREE";
        }
        else
        {
            if (ADSButton.interactable)
            {
                ADSButton.interactable = false;
                ImageGrey.OnImageGrey(greyADSBtnImage);
                ImageGrey.OnImageGrey(greyVedioImage);
                ImageGrey.OnTextGrey(greyFreeText);
            }
            greyFreeText.text = "Loading";
        }
        // Rescheduling under a fixed name lets HideLevelUpgradePanel cancel the loop when the
        // panel closes.
        GameController._instance.mLogicScheduler.Schedule(
                      () => CheckVedioState(),
                      1f,
                     "CheckVedioState"
              );
    }
}
