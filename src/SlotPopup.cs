/*
 * Runs a lucky slot popup: a spin is paid with one free ad watch or 5 gems, then SlotStart plays
 * the push animation, picks a weighted random reward after 0.32 s and shows its icon, and 2.5 s
 * later opens a reward popup. SPEED and EARNINGS wins are only counted while the popup is open,
 * and OnClickSlotClose applies them once per win; golden tubes are added when revealed. isRolling_
 * blocks new spins until the reward is handed out, and Update refreshes the free-watch count and
 * refill countdown every frame.
 */
using UnityEngine;
using Defines;
using DG.Tweening;
using UnityEngine.UI;
using System;

/// <summary>
/// Slot 팝업창
/// </summary>
public class SlotPopup : MonoBehaviour
{
    /// <summary>
    /// The (int) value of each reward indexes rewardIconSprite_, and WARP_HOUR reuses the WARP_DAY
    /// sprite, so the sprite array must follow this order for the first five values.
    /// </summary>
    enum SLOT_REWARD
    {
        ENERGY,
        GEMS,
        SPEED,
        TUBE,
        WARP_DAY,
        WARP_HOUR
    }

    [SerializeField]
    private Sprite[] rewardIconSprite_;
    [SerializeField]
    private Animator slotPushAni_;
    [SerializeField]
    private Animator slotRollingAni_;
    [SerializeField]
    private Image rewardIcon_;
    [SerializeField]
    private Text watchAdsCount_;
    [SerializeField]
    private Text watchTimeCount_;

    /// <summary>
    /// Set when a spin starts and cleared only in the final reward callback; OnClickLuckydraw
    /// ignores taps while it is set.
    /// </summary>
    private bool isRolling_ = false;

    /// <summary>
    /// Wins of SPEED and EARNINGS since the popup opened, replayed once each on close.
    /// </summary>
    int speedCount = 0;
    int bonusCount = 0;

    /// <summary>
    /// 팝업창 열기
    /// </summary>
    public void SlotPopupOpen()
    {
        gameObject.SetActive(true);

        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Slot_popup");
        transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME).SetEase(GameManager.Instance_.GetAnimationCurve);
        // Clearing the three flags means a close only applies rewards won during this opening.
        GameDataManager.Instance.speedUpBottom_ = false;
        GameDataManager.Instance.goldenBottom_ = false;
        GameDataManager.Instance.earningsBottom_ = false;
        this.speedCount = 0;
        this.bonusCount = 0;

        watchTimeCount_.text = string.Format("00:00:00");
        // Shows the remaining free watches over the maximum, for example "2/3".
        watchAdsCount_.text = string.Format("{0:0}/{1:0}", GameDataManager.Instance.FreeLuckydrawCount, CommonValue.MAX_WATCH_SLOT_COUNT);
    }

    /// <summary>
    /// 팝업창 닫기
    /// </summary>
    public void OnClickSlotClose()
    {
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_close");
        // The popup is hidden first; the rewards counted during the session are applied after
        // that.
        gameObject.SetActive(false);
        bool ToolTipState = false;

        if (GameDataManager.Instance.speedUpBottom_)
        {
            // One ActorBonusTimeRatio call per speed win; with two wins it runs twice, and a call
            // that returns false skips that ratio and gold refresh.
            for (int i = 0; i < this.speedCount; i++)
            {
                if (GameDataManager.Instance.ActorBonusTimeRatio())
                {
                    GameManager.Instance_.ActorTimeRatioConfirm();
                    GameUIManager.Instance_.CurrnetSecGoldRatio();
                }
            }

            // Only one notice appears, chosen by ToolTipState in the order speed (0), earnings
            // (1), golden tube (2).
            GameUIManager.Instance_.NoticeBottomAction(0);
            ToolTipState = true;
        }
        if (GameDataManager.Instance.earningsBottom_)
        {
            for (int i = 0; i < this.bonusCount; i++)
            {
                // One energy bonus update per earnings win counted in this session.
                GameDataManager.Instance.EnergyBonusUpdate(true);
            }

            if (!ToolTipState)
            {
                GameUIManager.Instance_.NoticeBottomAction(1);
                ToolTipState = true;
            }
        }
        if (GameDataManager.Instance.goldenBottom_)
        {
            if (!ToolTipState)
            {
                GameUIManager.Instance_.NoticeBottomAction(2);
            }
        }
    }

    /// <summary>
    /// 팝업창 버튼 UI 제어
    /// </summary>
    /// <param name="_gameObject"></param>
    public void OnClickBtnDown(GameObject _gameObject)
    {
        // Used as a press and release pair with OnClickBtnUp to show a pressed-state object.
        _gameObject.SetActive(true);
    }

    /// <summary>
    /// 팝업창 버튼 UI 제어
    /// </summary>
    /// <param name="_gameObject"></param>
    public void OnClickBtnUp(GameObject _gameObject)
    {
        _gameObject.SetActive(false);
    }

    /// <summary>
    /// 행운의 슬롯 구매 or 광고
    /// </summary>
    public void OnClickLuckydraw(bool _bAds)
    {
        if (isRolling_)
            return;

        if (_bAds)
        {
            // With no free watches left, only a message is shown and no ad is requested.
            if (GameDataManager.Instance.FreeLuckydrawCount <= 0)
            {
                GameUIManager.Instance_.NoneEmptySlotUI("Watch Count is None.");     // 팝업창에서 확인 가능하므로 현재 UI만 출력
                return;
            }

            if (TORREREN_AppHelper.Instance.isVideoAdsAble)
            {
                // Everything in the callback, including the count and the spin, happens only when
                // the ad reports success.
                TORREREN_AppHelper.Instance.ShowRewardedAds(_result => {
                    if (_result)
                    {
                        if (GameDataManager.Instance.CurrentMaxActorGrade >= 7)
                        {
                            GameDataManager.Instance.CurrentAchievement.dailyCount_[1] += 1;
                        }
                        string eventTitle = string.Format("D{0:0}_LuckySpin_Ads", GameDataManager.Instance.RetentionCount);
                        StateManager.instance_.TrackingEvent(eventTitle, "LuckySpin", "Watch");
                        // The refill timer starts when the first watch is spent from a full count,
                        // which is why this check comes before the decrement.
                        if (GameDataManager.Instance.FreeLuckydrawCount == CommonValue.MAX_WATCH_SLOT_COUNT)
                        {
                            GameDataManager.Instance.SetLuckydrawTime();
                        }

                        GameDataManager.Instance.FreeLuckydrawCount--;
                        watchAdsCount_.text = string.Format("{0:0}/{1:0}", GameDataManager.Instance.FreeLuckydrawCount, CommonValue.MAX_WATCH_SLOT_COUNT);
                        SlotStart();
                    }
                });
            }
        }
        else
        {
            // Below 5 gems nothing happens and no message is shown; the UI gets the old and new
            // totals before the stored value drops.
            if (GameDataManager.Instance.CurrentPlayerGem >= 5)
            {
                string eventTitle = string.Format("D{0:0}_LuckySpin_Ads", GameDataManager.Instance.RetentionCount);
                // Uses the same event title as the ad path; the "Gems" label tells the two apart.
                StateManager.instance_.TrackingEvent(eventTitle, "LuckySpin", "Gems");
                GameUIManager.Instance_.CurrentGemUpdate(GameDataManager.Instance.CurrentPlayerGem,
                    GameDataManager.Instance.CurrentPlayerGem - 5);

                GameDataManager.Instance.CurrentPlayerGem -= 5;
                SlotStart();
            }
        }
    }

    /// <summary>
    /// 슬롯 연출
    /// </summary>
    private void SlotStart()
    {
        // Set before the tweens, so taps during the whole 0.32 + 2.5 s spin cannot start a second
        // one.
        isRolling_ = true;
        slotPushAni_.enabled = true;
        slotPushAni_.Play(0);   // Init

        DOTween.Sequence().AppendInterval(0.32f)
            .OnComplete(() =>
            {
                slotRollingAni_.Play("Slot_start");
                SLOT_REWARD reward = GetRandomReward();
                SLOT_REWARD icon = reward;

                // Both warp rewards share one icon, so WARP_HOUR is shown with the WARP_DAY
                // sprite.
                if (icon >= SLOT_REWARD.WARP_DAY)
                {
                    icon = SLOT_REWARD.WARP_DAY;
                }

                rewardIcon_.sprite = rewardIconSprite_[(int)icon];
                rewardIcon_.SetNativeSize();
                DOTween.Sequence().AppendInterval(2.5f)
                .OnComplete(() =>
                {
                    Defines.REWARD_TYPE rewardType;
                    int addCount = 0;
                    // The amount is passed on only for GEM and WARP, through the goods popup; for
                    // example, WARP_HOUR becomes WARP with 14400, and GEMS becomes GEM with 20.
                    rewardType = ConvertRewardType(reward, ref addCount);

                    #region 랜덤슬롯 리워드
                    if (rewardType == REWARD_TYPE.GEM || rewardType == REWARD_TYPE.WARP)
                    {
                        GameUIManager.Instance_.CommonGoodsRewardPopup(rewardType, addCount);
                    }
                    else
                    {
                        GameUIManager.Instance_.CommonRewardPopup(rewardType);
                        if (rewardType == Defines.REWARD_TYPE.SPEED)
                        {
                            speedCount += 1;
                            GameDataManager.Instance.speedUpBottom_ = true;
                        }
                        else if (rewardType == Defines.REWARD_TYPE.EARNINGS)
                        {
                            bonusCount += 1;
                            GameDataManager.Instance.earningsBottom_ = true;
                        }
                        else if (rewardType == Defines.REWARD_TYPE.GOLDEN_TUBE)
                        {
                            GameDataManager.Instance.goldenBottom_ = true;
                            // Golden tubes are added immediately, not on close; once the popup is
                            // closed mid-roll, the reward popup's close adds them instead.
                            if (GameUIManager.Instance_.IsSlotPopup)
                                GameDataManager.Instance.PlayerGoldenTubeCount += 4;
                        }
                    }
                    #endregion

                    // Cleared only after the reward is handed out, so the next spin waits for the
                    // full sequence.
                    isRolling_ = false;
                    slotRollingAni_.Play("New Animation");
                });
            });
    }

    /// <summary>
    /// Runs each time the popup is activated: the push animator stays off until SlotStart enables
    /// it, and the rolling animator gets a Play call.
    /// </summary>
    private void OnEnable()
    {
        slotPushAni_.enabled = false;
        slotRollingAni_.Play(0);
    }

    private SLOT_REWARD GetRandomReward()
    {
        // The integer Range excludes its maximum, so rand is 0 to 98, 99 values: 0 gives GEMS, 1
        // gives WARP_DAY, 2–9 give WARP_HOUR (8), 10–39 give SPEED (30), 40–69 give ENERGY (30)
        // and 70–98 give TUBE (29). Each branch also places the icon for that reward.
        int rand = UnityEngine.Random.Range(0, 99);

        if (rand == 0)
        {
            rewardIcon_.transform.localPosition = new Vector2(1f, -5f);
            return SLOT_REWARD.GEMS;
        }

        if (rand == 1)
        {
            rewardIcon_.transform.localPosition = new Vector2(0f, 6f);
            return SLOT_REWARD.WARP_DAY;
        }

        if (rand < 10)
        {
            rewardIcon_.transform.localPosition = new Vector2(0f, 6f);
            return SLOT_REWARD.WARP_HOUR;
        }

        if (rand < 40)
        {
            rewardIcon_.transform.localPosition = new Vector2(1f, -5f);
            return SLOT_REWARD.SPEED;
        }

        if (rand < 70)
        {
            rewardIcon_.transform.localPosition = new Vector2(5f, 0f);
            return SLOT_REWARD.ENERGY;
        }

        rewardIcon_.transform.localPosition = new Vector2(5f, 16f);
        return SLOT_REWARD.TUBE;
    }

    private Defines.REWARD_TYPE ConvertRewardType(SLOT_REWARD _eType, ref int _count)
    {
        switch (_eType)
        {
            case SLOT_REWARD.ENERGY:
                _count = 5;
                return Defines.REWARD_TYPE.EARNINGS;

            case SLOT_REWARD.GEMS:
                _count = 20;
                return Defines.REWARD_TYPE.GEM;

            case SLOT_REWARD.SPEED:
                _count = 150;
                return Defines.REWARD_TYPE.SPEED;

            case SLOT_REWARD.TUBE:
                _count = 4;
                return Defines.REWARD_TYPE.GOLDEN_TUBE;

            case SLOT_REWARD.WARP_DAY:
                _count = 86400;
                return Defines.REWARD_TYPE.WARP;

            case SLOT_REWARD.WARP_HOUR:
                _count = 14400;
                return Defines.REWARD_TYPE.WARP;
        }

        // Values outside the six cases return SPEED and leave _count as passed in.
        return Defines.REWARD_TYPE.SPEED;
    }

    private void Update()
    {
        // With a full count, the timer shows zeros and the count shows a fixed "3/3".
        if (GameDataManager.Instance.FreeLuckydrawCount == CommonValue.MAX_WATCH_SLOT_COUNT)
        {
            watchTimeCount_.text = string.Format("00:00:00");
            watchAdsCount_.text = string.Format("3/3");
        }
        else
        {
            // Text changes only while LuckydrawTime() returns true. TimeSpan.Hours excludes whole
            // days, so 1 h 5 min 9 s shows "01:05:09".
            if (GameDataManager.Instance.LuckydrawTime())
            {
                TimeSpan time = GameDataManager.Instance.LuckydrawTimeUpdate();
                watchTimeCount_.text = string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
                watchAdsCount_.text = string.Format("{0:0}/{1:0}", GameDataManager.Instance.FreeLuckydrawCount, CommonValue.MAX_WATCH_SLOT_COUNT);
            }
        }
    }
}
