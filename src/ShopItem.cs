/*
 * Drives one actor card in the shop. UpdateInfomation picks which button group shows (locked,
 * energy buy, gem buy or ad), fills the name, images, gauges and discount badge, and computes
 * itemBuyGold_, the price in energy (CurrentPlayerGold) or gems. Update compares the energy
 * balance with that price each frame to toggle the disabled overlay, and OnClickBuyItem,
 * OnClickWatchAds and the press handlers read the same fields. InitShopItem must run first, since
 * every other member reads shopActorData_. An energy buy raises itemBuyGold_ in place and animates
 * the new price with the UpdateGoldWrite coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopItem : MonoBehaviour
{
    /// <summary>
    /// Values are used as indexes into BtnGroup_, so their order must match the order of that
    /// serialized array.
    /// </summary>
    private enum BUTTON_GROUP
    {
        BUY,
        ADS,
        LOCK,
        GEM,
    }

    private Defines.ActorData shopActorData_;

    [SerializeField]
    private Text itemName_;
    [SerializeField]
    private Image speedGage_;
    [SerializeField]
    private Image secGoldGage_;

    /// <summary>
    /// One object per BUTTON_GROUP value; ItemButtonSetup leaves at most one of them active.
    /// </summary>
    [SerializeField]
    private GameObject[] BtnGroup_;
    /// <summary>
    /// Every image gets the actor's first sprite; element 1 is shown only while the actor is
    /// locked, so the array needs at least two entries.
    /// </summary>
    [SerializeField]
    private Image[] itemImage_;
    [SerializeField]
    private GameObject buyDisable_;
    [SerializeField]
    private Text[] buyGold_;

    [SerializeField]
    private GameObject discountObject_;
    /// <summary>
    /// Two alternative labels for the discount percent: element 0 is shown for one-digit values and
    /// element 1 otherwise.
    /// </summary>
    [SerializeField]
    private Text[] discountText_;

    /// <summary>
    /// Current price in energy, or in gems when the gem button group is active; Update and
    /// OnClickBuyItem compare the player's balance with it.
    /// </summary>
    private double itemBuyGold_ = 0.0d;

    /// <summary>
    /// Returns false when the actor's sprites can't be loaded, leaving the card unfilled.
    /// </summary>
    public bool InitShopItem(Defines.ActorData _actor)
    {
        shopActorData_ = _actor;

        if (false == UpdateInfomation())
            return false;

        return true;
    }

    public bool UpdateInfomation()
    {
        Sprite[] image = ResourcesManager.Instance.GetSpriteResources(shopActorData_.spriteName_);

        // A null sprite array aborts before any UI is touched.
        if (null == image)
        {
            return false;
        }

        // Actors above the highest grade the player has reached get a hidden name, locked buttons,
        // empty gauges and no discount badge.
        if (GameDataManager.Instance.CurrentMaxActorGrade < shopActorData_.grade_)
        {
            itemName_.text = "??????";

            for (int i = 0; i < itemImage_.Length; i++)
            {
                itemImage_[i].sprite = image[0];
            }

            itemImage_[1].gameObject.SetActive(true);

            ItemButtonSetup((int)BUTTON_GROUP.LOCK);

            speedGage_.fillAmount = 0.0f;
            secGoldGage_.fillAmount = 0.0f;

            discountObject_.SetActive(false);

        }
        else
        {
            itemName_.text = shopActorData_.actorName_;

            for (int i = 0; i < itemImage_.Length; i++)
            {
                itemImage_[i].sprite = image[0];
            }

            itemImage_[1].gameObject.SetActive(false);

            ItemButtonSetup((int)BUTTON_GROUP.BUY);

            // Grade 1 stays on the energy button unless the ad offer below applies. For other
            // grades, with max grade M and actor grade g, a gap of 2 or 3, or M below 5 with g at
            // most 3, asks for gems, and a gap of 1 or less locks. Example: M 6 and g 4 gives
            // gems, g 5 locks, g 2 stays on energy; M 4 and g 3 gives gems.
            if (shopActorData_.grade_ != 1)
            {
                if ((GameDataManager.Instance.CurrentMaxActorGrade - shopActorData_.grade_) > 1
                    && (GameDataManager.Instance.CurrentMaxActorGrade - shopActorData_.grade_) <= 3
                    || (GameDataManager.Instance.CurrentMaxActorGrade < 5 && shopActorData_.grade_ <= 3)
                    )
                {
                    ItemButtonSetup((int)BUTTON_GROUP.GEM);
                }
                else if ((GameDataManager.Instance.CurrentMaxActorGrade - shopActorData_.grade_) <= 1)
                {
                    ItemButtonSetup((int)BUTTON_GROUP.LOCK);
                }
            }

            // The ad offer replaces whichever group was chosen above when a free actor is pending
            // and this grade is the ad grade listed for the current max grade; an ad view is
            // logged on every refresh that reaches it.
            if (GameDataManager.Instance.freeActor_ && (shopActorData_.grade_ == GameDataManager.Instance.GetActorInformationData(GameDataManager.Instance.CurrentMaxActorGrade).adsBuyLv_))
            {
                var eventName = string.Format("D{0:0}_BuyZombie_Ads_View", GameDataManager.Instance.RetentionCount);
                StateManager.instance_.TrackingEvent(eventName);

                ItemButtonSetup((int)BUTTON_GROUP.ADS);
            }

            float _discountRatio = GameDataManager.Instance.DiscountLevelRatio();

            // A ratio of exactly 1 means no discount.
            if (_discountRatio == 1.0f)
                discountObject_.SetActive(false);
            else
            {
                discountObject_.SetActive(true);
                for (int i = 0; i < discountText_.Length; i++)
                {
                    // Ratio 0.8 prints "20" and shows the two-digit label; ratio 0.95 prints "5"
                    // and shows the one-digit label.
                    discountText_[i].text = string.Format("{0:0}", (1.0f - _discountRatio) * 100.0f);
                }

                if (discountText_[0].text.Length == 1)
                {
                    discountText_[0].gameObject.SetActive(true);
                    discountText_[1].gameObject.SetActive(false);
                }
                else
                {
                    discountText_[1].gameObject.SetActive(true);
                    discountText_[0].gameObject.SetActive(false);
                }
            }

            // Faster actors fill more: a track_Time_ of 2 gives 0.5 × 0.4 = 0.2. The income gauge
            // scales with grade, so grade 10 fills 0.2.
            speedGage_.fillAmount = (1.0f / shopActorData_.track_Time_) * 0.4f;

            secGoldGage_.fillAmount = shopActorData_.grade_ * 0.02f;

            // The energy price grows by price_ratio once per recorded buy of this grade before the
            // discount applies: first_Price_ 100, ratio 1.2, count 2 and discount 0.8 give 100 ×
            // 1.44 × 0.8 = 115.2. Gem prices ignore both the count and the discount.
            if (false == BtnGroup_[(int)BUTTON_GROUP.GEM].activeSelf)
            {
                itemBuyGold_ = shopActorData_.first_Price_;
                if (GameDataManager.Instance.IsActorGradeBuyCount(shopActorData_.grade_))
                {
                    int _tableCount = GameDataManager.Instance.GetActorGradeBuyCount(shopActorData_.grade_);

                    for (int i = 0; i < _tableCount; i++)
                    {
                        itemBuyGold_ *= shopActorData_.price_ratio;
                    }
                }

                itemBuyGold_ *= _discountRatio;
            }
            else
            {
                itemBuyGold_ = shopActorData_.diamondPrice_;
            }

            for (int i = 0; i < buyGold_.Length; i++)
            {
                string unitString = string.Empty;
                // TranslateGoldWrite returns the number part and sets unitString through ref,
                // which is appended to it.
                string _goldText = Defines.Utils.TranslateGoldWrite(itemBuyGold_, ref unitString);
                buyGold_[i].text = string.Format("{0}{1}", _goldText, unitString);
            }
        }

        return true;
    }

    /// <summary>
    /// Activates only the group at _idx; an index outside the array hides them all.
    /// </summary>
    public void ItemButtonSetup(int _idx)
    {
        for (int i = 0; i < BtnGroup_.Length; i++)
        {
            bool enable = false;

            if (i == _idx)
                enable = true;

            BtnGroup_[i].SetActive(enable);
        }
    }

    /// <summary>
    /// When the balance exactly equals the price neither branch runs, so the overlay keeps its last
    /// state; the activeSelf checks avoid calling SetActive every frame.
    /// </summary>
    private void Update()
    {
        if(GameDataManager.Instance.CurrentPlayerGold < itemBuyGold_ && buyDisable_.activeSelf == false)
        {
            buyDisable_.SetActive(true);
        }
        else if(GameDataManager.Instance.CurrentPlayerGold > itemBuyGold_ && buyDisable_.activeSelf == true)
        {
            buyDisable_.SetActive(false);
        }
    }

    /// <summary>
    /// _gem is false for the energy button and true for the gem button; itemBuyGold_ holds the
    /// price in either case, as set by UpdateInfomation.
    /// </summary>
    public void OnClickBuyItem(bool _gem = false)
    {
        // The disable overlay follows energy only, so it blocks energy buys alone; a gem buy is
        // checked against gems below.
        if (buyDisable_.activeSelf && false == _gem)
            return;

        bool _enable = false;

        if (false == _gem)
        {
            if (GameDataManager.Instance.CurrentPlayerGold >= itemBuyGold_)
                _enable = true;
        }
        else
        {
            if (GameDataManager.Instance.CurrentPlayerGem >= itemBuyGold_)
                _enable = true;
        }

        if (_enable)
        {
            // A slot is requested before any currency is taken, so a full board ends the buy with
            // nothing spent.
            StandBySlot _slot = GameManager.Instance_.ActorRandomSlotGenerate(shopActorData_.grade_, true, false);

            if (null == _slot)
            {
                GameUIManager.Instance_.NoneEmptySlotUI("No more empty Lab spaces.");
                return;
            }

            SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Shop_purchase");

            if (false == _gem)
            {
                // The UI is handed the old and new balance before the balance itself changes.
                GameUIManager.Instance_.CurrentGoldUpdate(GameDataManager.Instance.CurrentPlayerGold
                , GameDataManager.Instance.CurrentPlayerGold - itemBuyGold_);

                GameDataManager.Instance.CurrentPlayerGold -= itemBuyGold_;

                // The old price is kept so the labels can count up from it to the new one.
                var _thisItemBuyGold = itemBuyGold_;

                GameDataManager.Instance.ActorGradeBuyCount(shopActorData_.grade_);
                // The price rises one price_ratio step in place, and the discount already
                // multiplied in stays applied: 115.2 × 1.2 = 138.24, the same as 100 × 1.2³ × 0.8.
                itemBuyGold_ *= shopActorData_.price_ratio;

                for (int i = 0; i < buyGold_.Length; i++)
                {
                    StartCoroutine(UpdateGoldWrite(_thisItemBuyGold, itemBuyGold_, buyGold_[i]));
                }

                // Random.Range with ints excludes the upper bound, so values 0 to 99 make this a
                // 10% chance. The free-upgrade popup also needs two minutes since the last one
                // (zero means none yet) and a max grade of 8 or more; the time is stored only if
                // the popup actually opened.
                var _rand = Random.Range(0, 100);

                if (_rand < 10)
                {
                    if (GameDataManager.Instance.freeUpgradeTime_ == 0
                        || (Time.time - GameDataManager.Instance.freeUpgradeTime_) > (60.0f * 2.0f))
                    {
                        if (GameDataManager.Instance.CurrentMaxActorGrade >= 8)
                        {
                            if (GameUIManager.Instance_.CommonPopupFreeUpgradeOpen(_slot))
                            {
                                GameDataManager.Instance.freeUpgradeTime_ = Time.time;
                            }
                        }
                    }
                }

            }
            else
            {
                // Gem buys leave the price and the buy count unchanged.
                GameUIManager.Instance_.CurrentGemUpdate(GameDataManager.Instance.CurrentPlayerGem
                , GameDataManager.Instance.CurrentPlayerGem - itemBuyGold_);

                GameDataManager.Instance.CurrentPlayerGem -= itemBuyGold_;
            }
            var eventName = string.Format("D{0:0}_BuyZombie", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(eventName, "Level", shopActorData_.grade_);
        }
        else
        {
            if ( false == _gem)
                GameUIManager.Instance_.NoneEmptySlotUI("Not enough energy.");
            else
                GameUIManager.Instance_.NoneEmptySlotUI("Not enough gems.");
        }
    }

    public void OnClickWatchAds()
    {
        if (GameManager.Instance_.IsEmptySlot())
        {
            if (GOS_AppHelper.Instance.isVideoAdsAble)
            {

                var eventName = string.Format("D{0:0}_BuyZombie_Ads_Click", GameDataManager.Instance.RetentionCount);
                StateManager.instance_.TrackingEvent(eventName);

                // The card returns to the energy button and the free-actor flag is cleared before
                // the ad result arrives, so the offer ends whether or not the reward is granted.
                ItemButtonSetup((int)BUTTON_GROUP.BUY);
                GameDataManager.Instance.FreeActorFalse();

                GOS_AppHelper.Instance.ShowRewardedAds((_result) => {
                    if (_result)
                    {
                        if (GameDataManager.Instance.CurrentMaxActorGrade >= 7)
                        {
                            GameDataManager.Instance.CurrentAchievement.dailyCount_[1]++;
                        }
                        GameManager.Instance_.ActorRandomSlotGenerate(shopActorData_.grade_, true, false);

                        GameUIManager.Instance_.CloseShopPopup();
                        // The reward popup waits 0.25 s after the shop popup closes.
                        DOTween.Sequence().AppendInterval(0.25f).OnComplete( () =>
                        {
                            GameUIManager.Instance_.CommonActorRewardPopup(shopActorData_);
                        });
                        eventName = string.Format("D{0:0}_BuyZombie", GameDataManager.Instance.RetentionCount);
                        StateManager.instance_.TrackingEvent(eventName, "Level", shopActorData_.grade_);
                    }
                });
            }
        }
        else
        {
            GameUIManager.Instance_.NoneEmptySlotUI("No more empty Lab spaces.");
        }
    }

    /// <summary>
    /// Shows the pressed-state object; this is blocked only while the disabled overlay is active
    /// and sits under an object named "Btn_Buy".
    /// </summary>
    public void OnClickBtnDown(GameObject _gameObject)
    {
        if (buyDisable_.activeSelf
            && (buyDisable_.transform.parent.name.CompareTo("Btn_Buy") == 0))
            return;

        _gameObject.SetActive(true);
    }

    public void OnClickBtnUp(GameObject _gameObject)
    {
        if (buyDisable_.activeSelf
            && (buyDisable_.transform.parent.name.CompareTo("Btn_Buy") == 0))
            return;

        _gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts the label up from _prev to _gold over frames, then writes the final value with its
    /// unit. The step starts at a tenth of the gap and grows by 1 each frame: 100 to 120 gives
    /// steps 3, 4, 5, 6, 7 and values 103, 107, 112, 118, 125 before the final text. If _prev is
    /// not below _gold, the final text is written at once.
    /// </summary>
    public IEnumerator UpdateGoldWrite(double _prev, double _gold, Text _text)
    {
        if (_gold == 0)
        {
            _text.text = "0";
        }
        else
        {
            string unit = string.Empty;
            var _tick = (_gold - _prev) * 0.1f;

            if (_prev < _gold)
            {
                while (_prev < _gold)
                {
                    _tick += 1.0f;

                    _prev += _tick;
                    // unit is still empty here, so in-between values show as plain numbers with
                    // thousands separators.
                    _text.text = string.Format("{0:#,###}" + "{1}", _prev, unit);

                    yield return null;
                }
            }

            string goldText = Defines.Utils.TranslateGoldWrite(_gold, ref unit);

            _text.text = string.Format("{0}{1}", goldText, unit);
        }

        yield return null;
    }
}
