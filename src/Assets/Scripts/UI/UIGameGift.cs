/*
 * Displays the daily gift and sells it through an in-app purchase. The panel is filled from a
 * GiftsItemsData and refilled when the UpdateGiftItemInfo event arrives. Once hasGoneGift is set,
 * it shows a disabled, greyed "Gained" button. A successful purchase grants gems, an optional
 * boost buff and an amount of cash, then closes the panel.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日礼包：钻石 + 若干小时收益 + 永久加成
/// </summary>
public class UIGameGift : BaseView
{
    private Text _gemText;
    private Text _fastCashText;
    private Text _boostText;
    private Text _timeText;
    private Text _showPricesText;
    private Text _buyText;
    private Button _buyBtn;
    private Button _closeBtn;
    private GiftsItemsData _gift;

    private void Awake()
    {
        _gemText = transform.Find("Panel_Gift/GemNumb").GetComponent<Text>();
        _fastCashText = transform.Find("Panel_Gift/FastCash").GetComponent<Text>();
        _boostText = transform.Find("Panel_Gift/Boost").GetComponent<Text>();
        _timeText = transform.Find("Panel_Gift/Time").GetComponent<Text>();
        _showPricesText = transform.Find("Panel_Gift/ShowPrices").GetComponent<Text>();
        _buyBtn = transform.Find("Panel_Gift/Button_Buy").GetComponent<Button>();
        _buyText = _buyBtn.transform.Find("Text").GetComponent<Text>();
        _closeBtn = transform.Find("Panel_Gift/Button_Close").GetComponent<Button>();
        _buyBtn.onClick.AddListener(OnBuyBtn);
        _closeBtn.onClick.AddListener(OnCloseBtn);
        //新的一天换礼包
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdateGiftItemInfo", UpdateGiftItemInfo);
    }

    public void InitGameGiftInfo(GiftsItemsData gift)
    {
        _gift = gift;
        _gemText.text = "x" + gift.GemNumb;
        _fastCashText.text = "$" + GameDataUtils.getUnitOnePointString(FastCashMoney(), 1);
        _boostText.text = "x" + gift.Boost;
        //原价
        _showPricesText.text = gift.ShowPrices;
        if (GameDataUtils.hasGoneGift)
        {
            _buyBtn.interactable = false;
            _buyText.text = GameDataUtils.GetUnitLanguageStr("Gained");
            ImageGrey.OnImageGrey(_buyBtn.image);
        }
        else
        {
            _buyBtn.interactable = true;
            _buyText.text = gift.Prices;
            // Resetting the material removes the grey that is applied when the gift has already
            // been gained.
            _buyBtn.image.material = null;
        }
    }

    private void Update()
    {
        _timeText.text = GameController._instance._mapRoot.gameGiftTime;
    }

    private void UpdateGiftItemInfo(string str, CEventObj cobj)
    {
        // Reloads the gift at the current giftID index.
        InitGameGiftInfo(GameDataUtils.mineGiftData.items[GameDataUtils.giftID]);
    }

    private BigInteger FastCashMoney()
    {
        // The value from caculateUnLuckType is multiplied by 3600 times FastCash, so FastCash 2
        // gives 7200 times that value.
        return GameController._instance.caculateUnLuckType() * (3600 * _gift.FastCash);
    }

    private void OnBuyBtn()
    {
        if (GameDataUtils.hasGoneGift)
        {
            return;
        }
        // isShowStop stays true for the whole purchase and is reset in the callback whatever the
        // outcome.
        GameDataUtils.isShowStop = true;
        // The product index is offset by the gift id, so giftID 1 requests 9.
        GameController._instance.m_Purchaser.DoIapPurchase(8 + GameDataUtils.giftID, (state) =>
        {
            GameDataUtils.isShowStop = false;
            // Only a state of 1 grants anything.
            if (!state.Equals(1))
            {
                return;
            }
            GameDataUtils.hasGoneGift = true;
            GameDataUtils._currentDiamond += _gift.GemNumb;
            if (_gift.Boost > 0)
            {
                // A Boost of 3 adds the buff named BoostX3.
                GameController._instance._mapRoot.AddDefineBuff("BoostX" + _gift.Boost);
            }
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
            CEventMonitor<CEventObj>.DisPatchEvent("GameGiftState");
            // The cash amount is computed before the panel closes, and the gather UI opens only
            // when it is above 0.
            BigInteger money = FastCashMoney();
            // The panel is closed only if it is still active.
            if (gameObject.activeSelf)
            {
                PanelManager.instance.CloseCurrentPanel();
            }
            if (money > 0)
            {
                GameController._instance.OpenUIGather(money);
            }
        });
    }

    private void OnCloseBtn()
    {
        PanelManager.instance.CloseCurrentPanel();
    }
}
