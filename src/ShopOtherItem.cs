/*
 * Drives one non-actor shop card whose behaviour follows productType_: 1 sells an energy lump for
 * gems, 2 a gem pack bought through in-app purchase, 3 the next working level and 4 the next
 * discount level, the last two paid from CurrentPlayerGold. InitShopItem stores the data, and
 * UpdateShopItem must run after it to fill the labels, pick the button group and, for type 1,
 * compute totalWarpCount_, which OnClickWarpShopItem later pays out. The warp, working-level and
 * discount handlers check the balance, deduct it, update game data and show a reward popup; the
 * gem pack hands payment to GOS_AppHelper and acts only in its callback.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ShopOtherItem : MonoBehaviour
{
    [SerializeField]
    private Sprite[] mainGemSprite_;
    [SerializeField]
    private Sprite[] gemEffectSprite_;

    [SerializeField]
    private Image imageColor_;
    [SerializeField]
    private Image[] gemImage_;
    [SerializeField]
    private Text levelText_;
    [SerializeField]
    private Text description_;
    /// <summary>
    /// Type 1 uses this as one badge per item ID; type 4 uses elements 0 and 1 as the two-digit and
    /// one-digit discount badges.
    /// </summary>
    [SerializeField]
    private GameObject[] discountObject_;
    [SerializeField]
    private Text[] discountDescription_;
    [SerializeField]
    private Text[] btnPrice_;
    [SerializeField]
    private GameObject btnDisable_;

    /// <summary>
    /// Button states for level cards: 0 for the next level, 2 for levels already held, 1 for levels
    /// further ahead.
    /// </summary>
    [SerializeField]
    private GameObject[] btnGroup_;

    [SerializeField]
    private RectTransform alignmentHori_;

    [SerializeField]
    private Text gemDCLabel_;

    /// <summary>
    /// Level offered by a type 3 or 4 card; set only by UpdateShopItem.
    /// </summary>
    private int itemLevel_;

    private Defines.ShopItemData shopInfo_;
    public int ItemLevel    {   get { return itemLevel_; } }
    public int ProductType { get { return shopInfo_.productType_; } }

    /// <summary>
    /// Energy a type 1 purchase pays out, as computed at the last UpdateShopItem.
    /// </summary>
    double totalWarpCount_ = 0.0d;

    public void InitShopItem(Defines.ShopItemData _data)
    {
        shopInfo_ = _data;
    }

    /// <summary>
    /// Any other productType_ leaves the card untouched.
    /// </summary>
    public void UpdateShopItem()
    {
        if (shopInfo_.productType_ == 1)
        {
            for (int i = 0; i < discountObject_.Length; i++)
            {
                bool enable = false;

                // Shows only the badge at index itemID_ - 1, so item ID 2 shows element 1.
                if ((i + 1) == shopInfo_.itemID_)
                    enable = true;

                discountObject_[i].SetActive(enable);
            }

            levelText_.text = shopInfo_.productName_;

            totalWarpCount_ = 0;

            // The lump is productCount_ times the summed enegy_Sec_ of every actor on the board:
            // three actors at 10 each with productCount_ 600 give 18000. An empty board gives 0.
            for (var i = 0; i < GameManager.Instance_.CurrentBoardAllActor.Count; i++)
            {
                totalWarpCount_ += GameManager.Instance_.CurrentBoardAllActor[i].ActorInfo.enegy_Sec_;
            }
            totalWarpCount_ *= shopInfo_.productCount_;

            string unit = string.Empty;
            string goldText = Defines.Utils.TranslateGoldWrite(totalWarpCount_, ref unit);
            description_.text = goldText + unit;

            for (int i = 0; i < btnPrice_.Length; i++)
            {
                btnPrice_[i].text = string.Format("{0:0}", shopInfo_.buyPrice_);
            }
        }
        else if (shopInfo_.productType_ == 2)
        {
            // Gem packs start at item ID 4, so ID 4 uses sprite 0 and ID 9 uses sprite 5.
            gemImage_[0].sprite = mainGemSprite_[shopInfo_.itemID_ - 4];
            gemImage_[1].sprite = gemEffectSprite_[shopInfo_.itemID_ - 4];

            description_.text = string.Format("{0:0}", shopInfo_.productCount_);

            for (int i = 0; i < btnPrice_.Length; i++)
            {
                btnPrice_[i].text = string.Format("${0:0.00}", shopInfo_.buyPrice_);
            }

            // The container widens to the count text plus 37 units of fixed room, at a fixed
            // height of 100.
            float _w = 37.0f + description_.preferredWidth;
            alignmentHori_.sizeDelta = new Vector3(_w, 100.0f);

            gemDCLabel_.transform.parent.gameObject.SetActive(true);

            // Bonus labels exist for offsets 1 to 5 only; offset 0 or anything above 5 hides the
            // label's parent.
            if ((shopInfo_.itemID_ - 4) == 1)    gemDCLabel_.text = "+20";
            else if ((shopInfo_.itemID_ - 4) == 2)    gemDCLabel_.text = "+40";
            else if ((shopInfo_.itemID_ - 4) == 3)    gemDCLabel_.text = "+60";
            else if ((shopInfo_.itemID_ - 4) == 4)    gemDCLabel_.text = "+70";
            else if ((shopInfo_.itemID_ - 4) == 5)    gemDCLabel_.text = "+90";
            else gemDCLabel_.transform.parent.gameObject.SetActive(false);
        }
        else if (shopInfo_.productType_ == 3)
        {
            // Working levels start at item ID 10, so ID 10 is level 1 and its colour index is 0.
            itemLevel_ = shopInfo_.itemID_ - 9 ;

            // productCount_ is a multiplier here: 1.5 shows "50%".
            description_.text = string.Format("{0:0}%", (shopInfo_.productCount_ - 1.0f) * 100.0f);
            imageColor_.color = GameManager.Instance_.GetShopItemColor(shopInfo_.itemID_ -1 - 9 );
            levelText_.text = string.Format("lv.{0}",  itemLevel_ );

            string unit = string.Empty;
            string goldText = Defines.Utils.TranslateGoldWrite(shopInfo_.buyPrice_, ref unit);

            for (int i = 0; i < btnPrice_.Length; i++)
            {
                btnPrice_[i].text = goldText + unit;
            }

            // With working level 3, the level-4 card gets group 0, levels 1 to 3 group 2, and
            // level 5 and above group 1.
            if ((GameDataManager.Instance.CurrentPlayerWorkingLevel + 1) ==  itemLevel_)
                BtnGroupSet(0);
            else if (GameDataManager.Instance.CurrentPlayerWorkingLevel >=  itemLevel_)
                BtnGroupSet(2);
            else
                BtnGroupSet(1);
        }
        else if (shopInfo_.productType_ == 4)
        {
            // Discount levels start at item ID 20; productCount_ is the price factor, so 0.9 shows
            // "10% off".
            itemLevel_ = shopInfo_.itemID_ - 19;

            description_.text = string.Format("{0:0}% off", (1.0f - shopInfo_.productCount_) * 100.0f);

            imageColor_.color = GameManager.Instance_.GetShopItemColor(shopInfo_.itemID_ - 1 - 19);
            levelText_.text = string.Format("lv.{0}",  itemLevel_ );

            string unit = string.Empty;
            string goldText = Defines.Utils.TranslateGoldWrite(shopInfo_.buyPrice_, ref unit);

            for (int i = 0; i < btnPrice_.Length; i++)
            {
                btnPrice_[i].text = goldText + unit;
            }

            for (int i = 0; i < discountDescription_.Length; i++)
            {
                discountDescription_[i].text = string.Format("{0:0}", (1.0f - shopInfo_.productCount_) * 100.0f);
            }

            // A one-digit percent such as "5" uses badge 1; two or more digits use badge 0.
            if (discountDescription_[0].text.Length == 1)
            {
                discountObject_[0].SetActive(false);
                discountObject_[1].SetActive(true);
            }
            else
            {
                discountObject_[0].SetActive(true);
                discountObject_[1].SetActive(false);
            }

            if ((GameDataManager.Instance.CurrentPlayerDiscountLevel + 1) ==  itemLevel_)
                BtnGroupSet(0);
            else if (GameDataManager.Instance.CurrentPlayerDiscountLevel >=  itemLevel_)
                BtnGroupSet(2);
            else
                BtnGroupSet(1);
        }
    }

    void BtnGroupSet(int _idx)
    {
        for (int i = 0; i < btnGroup_.Length; i++)
        {
            bool enable = false;

            if (i == _idx)
                enable = true;

            btnGroup_[i].SetActive(enable);
        }
    }

    float warpItemClickTime_ = 0.0f;

    /// <summary>
    /// Clicks within a second of the last successful purchase are ignored; failed attempts don't
    /// start that wait.
    /// </summary>
    public void OnClickWarpShopItem()
    {
        //warp 클릭 시간을 체크
        if ((Time.time - warpItemClickTime_) < 1.0f)
            return;

        if (GameDataManager.Instance.CurrentPlayerGem >= shopInfo_.buyPrice_)
        {
            warpItemClickTime_ = Time.time;

            SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Shop_purchase");
            GameUIManager.Instance_.CurrentGemUpdate(GameDataManager.Instance.CurrentPlayerGem
                   , GameDataManager.Instance.CurrentPlayerGem - shopInfo_.buyPrice_);

            GameDataManager.Instance.CurrentPlayerGem -= shopInfo_.buyPrice_;

            // Gems are taken at once, but the energy is added to ReservationGold after 0.25 s; the
            // lambda reads totalWarpCount_ when it fires, so a refresh in that window changes the
            // amount.
            DOTween.Sequence().AppendInterval(0.25f)
                .OnComplete(() =>
                {
                    GameDataManager.Instance.ReservationGold += totalWarpCount_;

                    GameUIManager.Instance_.CommonGoodsRewardPopup(Defines.REWARD_TYPE.ENERGY , totalWarpCount_);
                });
        }
        else
        {
            GameUIManager.Instance_.NoneEmptySlotUI("Not enough gems.");
        }
    }

    public void OnClickWorkinglineShopItem()
    {
        if (GameDataManager.Instance.CurrentPlayerGold >= shopInfo_.buyPrice_)
        {
            SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Shop_purchase");
            GameUIManager.Instance_.CurrentGoldUpdate(GameDataManager.Instance.CurrentPlayerGold
                         , GameDataManager.Instance.CurrentPlayerGold - shopInfo_.buyPrice_);

            GameDataManager.Instance.CurrentPlayerGold -= shopInfo_.buyPrice_;

            // The level is raised before the refresh calls so the ratio, the income display, the
            // other shop cards and the track colours all see the new level; the tracking event
            // also logs the new level.
            GameDataManager.Instance.CurrentPlayerWorkingLevel++;
            GameDataManager.Instance.UpdateWalkingLevelRatio();

            GameUIManager.Instance_.CurrnetSecGoldRatio();
            GameUIManager.Instance_.UpdateOtherShopItem();

            GameManager.Instance_.UpdateTrackSlotColor();

            GameUIManager.Instance_.CommonRewardPopup(Defines.REWARD_TYPE.WORKINGLEVEL);

            var eventName = string.Format("D{0:0}_BuyWorkingline", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(eventName, "Level", GameDataManager.Instance.CurrentPlayerWorkingLevel);
        }
        else
        {
            GameUIManager.Instance_.NoneEmptySlotUI("Not enough energy.");
        }
    }

    public void OnClickDiscountShopItem()
    {
        if (GameDataManager.Instance.CurrentPlayerGold >= shopInfo_.buyPrice_)
        {
            SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Shop_purchase");

            GameUIManager.Instance_.CurrentGoldUpdate(GameDataManager.Instance.CurrentPlayerGold
                         , GameDataManager.Instance.CurrentPlayerGold - shopInfo_.buyPrice_);

            GameDataManager.Instance.CurrentPlayerGold -= shopInfo_.buyPrice_;

            // Raised before UpdateOtherShopItem so that refresh sees the new discount level.
            GameDataManager.Instance.CurrentPlayerDiscountLevel++;

            GameUIManager.Instance_.UpdateOtherShopItem();

            GameUIManager.Instance_.CommonRewardPopup(Defines.REWARD_TYPE.DISCOUNT);

            var eventName = string.Format("D{0:0}_Discount", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(eventName, "Level", GameDataManager.Instance.CurrentPlayerDiscountLevel);
        }
        else
        {
            GameUIManager.Instance_.NoneEmptySlotUI("Not enough energy.");
        }
    }

    public void OnClickGemShopItem()
    {
        // The purchase sound plays before the store result, even if the purchase is later
        // cancelled or fails.
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Shop_purchase");

        GOS_AppHelper.Instance.IAP_BuyProductID(GameDataManager.Instance.GetShopProductID(shopInfo_.itemID_)  , 
            (_iapResult, _data) => {

                // Only a successful result changes anything: the product ID goes to
                // IAP_FinishPurchase and then to BuyIAPCheck; every other result returns with no
                // change.
                if (_iapResult == GOS_AppHelper.PurchaseResult.OK)
                {
                    string _productId = _data.definition.id;
                    string _receipt = _data.receipt;

                    //finish transaction purchase
                    GOS_AppHelper.Instance.IAP_FinishPurchase(_productId);

                    //добавляем покупку ну или не добавляем
                    GameDataManager.Instance.BuyIAPCheck(_productId);

                    return;
                }
                else if(_iapResult == GOS_AppHelper.PurchaseResult.Cancel)
                {

                    return; //user cancel
                }
                else if(_iapResult == GOS_AppHelper.PurchaseResult.Failed)
                {
                    return; //purchase failed
                }
                else if (_iapResult == GOS_AppHelper.PurchaseResult.SignatureInvalid)
                {
                    return;
                }
                else if(_iapResult == GOS_AppHelper.PurchaseResult.NotInitialized)
                {
                    //iap не инициализирован
                    return;
                }
            } );
    }

    /// <summary>
    /// The null check lets cards without a disabled overlay always show the pressed state.
    /// </summary>
    public void OnClickBtnDown(GameObject _gameObject)
    {
        if (null != btnDisable_ &&  btnDisable_.activeSelf)
            return;

        _gameObject.SetActive(true);
    }

    public void OnClickBtnUp(GameObject _gameObject)
    {
        if (null != btnDisable_ && btnDisable_.activeSelf)
            return;

        _gameObject.SetActive(false);
    }
}
