/*
 * Runs the main game screen's HUD. InitializeUI reads GameDataManager and GameManager state to lay
 * out the screen and fill the labels, and after that Update refreshes the play-guide hand, the TV
 * ad icon, the bonus timers and the energy-rate effects every frame. The gold, gem, per-second
 * gold and quick-buy price labels are animated by coroutines that step the shown number toward its
 * target over several frames. The level gauge fills in 0.01 steps and handles level-ups as it
 * goes. Popups are opened, closed and queried here, and the quick-buy button charges gold, spawns
 * an actor and raises the next price. Other classes reach this object through the static Instance_
 * set in Awake, and InitializeUI fills the pooled energy effects and the cached quick-buy price
 * that later calls read.
 */
using DG.Tweening;
using Defines;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameUIManager : MonoBehaviour
{
    [SerializeField] private Transform background_; //뒷배경(엔딩존 보존 필요)
    [SerializeField] private Transform nochiBack_;  //트랙 위축시키는 영역(반대로 내리고 싶은 경우 -190만큼 여유 필요)
    [SerializeField] private RectTransform topUITransform_;     //ui 전용
    [SerializeField] private RectTransform bottomUITransform_;  //ui 전용
    [SerializeField] private ShopPopup shopPopup_;  
    [SerializeField] private QuestPopup questPopup_;    
    [SerializeField] private RankPopup rankPopup_;
    [SerializeField] private CommonPopup commonPopup_;  
    [SerializeField] private GameObject policyPopup_;   
    [SerializeField] private GameObject removeAdsPopup_;    
    [SerializeField] private SlotPopup slotPopup_;  
    [SerializeField] private RewardPopup rewardPopup_;  
    [SerializeField] private TVBounsPopup tvBonusPopup_;    
    [SerializeField] private ReviewPopup reviewPopup_;  
    [SerializeField] private PlayGuide guidePopup_; 
    [SerializeField] private NoticeBottom noticeBottom_;    
    [SerializeField] private Text playerName_;  
    [SerializeField] private Text playerLevel_; 
    [SerializeField] private Image playerLevelGage_;    
    [SerializeField] private RectTransform playerGageEffect_;   
    [SerializeField] private Animator levelExpUpdate_;  
    [SerializeField] private TextMesh currentGold_; 
    [SerializeField] private RectTransform currentGoldTrans_;   
    [SerializeField] private TextMesh currentSecGold_;  
    [SerializeField] private Transform currentSecText_; 
    [SerializeField] private GameObject currentGoldEffect_; 
    [SerializeField] private Animator currentTopGoldBox_;   
    [SerializeField] private Text currentGem_;
    /// <summary>
    /// Per-second gold shown on the HUD. It is the summed enegy_Sec_ of the counted actors,
    /// multiplied by the time bonus ratio and workingLevelRatio, and it is recomputed from scratch
    /// on each update.
    /// </summary>
    double goldSec_;        
    [SerializeField] private RectTransform goldTimeBonus_;  
    [SerializeField] private GameObject[] goldTimeBonusIcon_;   
    [SerializeField] private Text[] goldTimeBonusText_; 
    [SerializeField] private Text energyratioBonusChild_;
    [SerializeField] private RectTransform energyRatioBonus_;
    /// <summary>
    /// Price of the next quick-buy actor, equal to first_Price_ multiplied by price_ratio once for
    /// each earlier purchase of that grade. The button's disable overlay and the guide hand's shop
    /// hint compare current gold against it.
    /// </summary>
    double buyBottomGold_;  
    /// <summary>
    /// Paired by index with bottomBuyGold_. The update loop runs to bottomBuyGold_.Length, so this
    /// array must be at least that long.
    /// </summary>
    [SerializeField] private Image[] quickZombie_;
    [SerializeField] private GameObject quickZombieDisable_;
    [SerializeField] private Text[] bottomBuyGold_;
    [SerializeField] private Transform trashTrans_; 
    [SerializeField] private Animator transCanAnimator_;    
    [SerializeField] private GameObject effectSpeedUP_; 
    [SerializeField] private GameObject effectFlyingEnergy_;    
    [SerializeField] private GameObject effectFlyingGem_;    
    [SerializeField] private Animator tvAniamtor_;  
    [SerializeField] private Transform energyEffectParent_; 
    /// <summary>
    /// Pool of energy pipe effects, created once in InitializeUI and reused by PipeEnergyEffect
    /// instead of spawning new objects.
    /// </summary>
    List<Animator> energyEffectList_ = new List<Animator>();
    /// <summary>
    /// Time.time at which the TV ad timer last restarted. Update shows the TV icon once more than
    /// 60 seconds have passed since this value.
    /// </summary>
    float fTVOnTime_;   
    [SerializeField] private Animator questAnimator_;   
    [SerializeField] private GameObject questNoti_; 
    [SerializeField] private Animator slotNotiAnimator_;    
    [SerializeField] private GameObject slotNoti_;  
    /// <summary>
    /// Unlock animators for the quest and slot buttons. They are switched off while those features
    /// are locked and switched on by QuestNSlotOpen.
    /// </summary>
    [SerializeField] private Animator[] questNslotAnimator_;    
    [SerializeField] private GameObject questDisable_;
    [SerializeField] private GameObject slotDisable_;
    [SerializeField] private Animator rankAnimator_;
    [SerializeField] private GameObject rankDisable_;
    [SerializeField] private GameObject freeActorShop_; 
    [SerializeField] private Animator guideHand_;   
    [SerializeField] private RectTransform guidePos_;

    public PlayGuide GetPlayGuidePopup { get { return guidePopup_; } }

    /// <summary>
    /// Returns the label text, not goldSec_, so while a count-up coroutine is running it can hold
    /// an intermediate value with its unit suffix.
    /// </summary>
    public string CurrentSecGold { get { return currentSecGold_.text; } }

    /// <summary>
    /// Reads the gauge as currently drawn, which lags behind the real experience while
    /// UpdatePlayerExpCoroutine is still filling it.
    /// </summary>
    public float PlayerExpGage { get { return playerLevelGage_.fillAmount; } }

    /// <summary>
    /// World position of the level label, for effects that must fly to the level display.
    /// </summary>
    public Vector3 levelLampPosition
    {
        get
        {
            return playerLevel_.transform.position;
        }
    }
    /// <summary>
    /// True while any of seven popups is active: shop, quest, rank, common, remove-ads, slot or
    /// reward. The policy, TV bonus, review and guide popups are not checked, so they do not count
    /// as open here, for example when UpdatePlayGuide decides whether to hide the hand.
    /// </summary>
    public bool IsPopup
    {
        get
        {
            if (shopPopup_.gameObject.activeSelf
                || questPopup_.gameObject.activeSelf
                || rankPopup_.gameObject.activeSelf
                || commonPopup_.gameObject.activeSelf
                || removeAdsPopup_.gameObject.activeSelf
                || slotPopup_.gameObject.activeSelf
                || rewardPopup_.gameObject.activeSelf)
                return true;

            return false;
        }
    }

    /// <summary>
    /// The first five popups are simply deactivated. The slot and reward popups are closed through
    /// their own close handlers, and only when they are active, so that their closing logic also
    /// runs.
    /// </summary>
    public void AllPopupClose()
    {
        shopPopup_.gameObject.SetActive(false);
        questPopup_.gameObject.SetActive(false);
        rankPopup_.gameObject.SetActive(false);
        commonPopup_.gameObject.SetActive(false);
        removeAdsPopup_.gameObject.SetActive(false);

        if(slotPopup_.gameObject.activeSelf)
            slotPopup_.OnClickSlotClose();

        if (rewardPopup_.gameObject.activeSelf)
            rewardPopup_.OnClickRewardClose();
    }

    public bool IsSlotPopup { get { return slotPopup_.gameObject.activeSelf; } }
    public bool IsShopPopup { get { return shopPopup_.gameObject.activeSelf; } }

    void Awake()
    {
        // Sets the static reference during Awake, before any Start, so other scripts' Start
        // methods can already use GameUIManager.Instance_.
        Instance_ = this;
    }
    /// <summary>
    /// _ratio is width divided by height. A 1080x2340 screen (about 0.46) stretches the background
    /// vertically and lowers the track by 190, and exactly 0.5 (1080x2160) lowers it by 140. A
    /// ratio of 0.75 or more (1536x2048) widens the background instead. Ratios between 0.5 and
    /// 0.75, such as 720x1280 at 0.5625, change nothing. The track offset is subtracted from the
    /// current position, so each call moves it again.
    /// </summary>
    public void BackgroundScale(float _ratio)
    {
        if(_ratio < 0.5f)
        {
            background_.localScale = new Vector3(1f, 1.25f, 1f);

            Vector3 trackPosition = nochiBack_.localPosition;
            trackPosition.y -= 190f;
            nochiBack_.localPosition = trackPosition;
        }
        else if(_ratio == 0.5f)
        {
            background_.localScale = new Vector3(1f, 1.25f, 1f);

            Vector3 trackPosition = nochiBack_.localPosition;
            trackPosition.y -= 140f;
            nochiBack_.localPosition = trackPosition;
        }
        else if(_ratio >= 0.75f)
        {
            background_.localScale = new Vector3(1.35f, 1f ,1f);
        }
    }
    //시작시 로딩없이 기본셋팅(17.07.27)
    public void InitializeUI()
    {
        // The safe-area adjustments run first. The ratio is then stored on GameManager, where
        // UpdatePlayGuide later reads it, and passed to BackgroundScale.
        StateManager.instance_.SetResolutionUISetting(bottomUITransform_, false);
        StateManager.instance_.SetResolutionUISetting(topUITransform_, true);
        GameManager.Instance_.resolutionRatio =  (float)Screen.width / (float)Screen.height;
        BackgroundScale(GameManager.Instance_.resolutionRatio);

        //시작시 tv지난시간 체크
        fTVOnTime_ = Time.time;

        // The pool is built only when the parent has no children, so calling InitializeUI again
        // does not add another 12 effects. Each animator starts disabled and is only enabled when
        // PipeEnergyEffect first plays it.
        if (energyEffectParent_.childCount == 0)
        {
            for(int i = 0; i < 12; ++i)
            {
                Animator animator = ResourcesManager.Instance.InstantiateGameObject(StringData.EFFECT_ENERGY) as Animator;
                animator.transform.SetParent(energyEffectParent_);
                animator.enabled = false;
                energyEffectList_.Add(animator);
            }
        }

        guideHand_.gameObject.SetActive(false);
        guidePos_.anchoredPosition = Vector2.zero;
        transCanAnimator_.enabled = false;    
        shopPopup_.gameObject.SetActive(false);
        //플레이어 레벨 셋팅
        double fCurrentExp = GameDataManager.Instance.CurrentPlayerExp;
        double fLevelMaxExp = GameManager.Instance_.CurrentLevelInfo.levelUpExp_;
        PlayerLevelData prevLevelData = null;
        // Experience is cumulative, so from level 2 upward both values are shifted by the previous
        // level's threshold to measure progress within the current level. For example, with 150
        // total, a previous threshold of 100 and a current threshold of 300, the result is 50 /
        // 200 = 0.25.
        if (GameManager.Instance_.CurrentLevelInfo.accountLv_ != 1)
        {
            prevLevelData = GameDataManager.Instance.PlayerPrevLevelData();
            fCurrentExp -= prevLevelData.levelUpExp_;
            fLevelMaxExp -= prevLevelData.levelUpExp_;
        }
        float fExperience = (float)(fCurrentExp / fLevelMaxExp);
        // Only a negative ratio is replaced, with 0.1, so the gauge never starts below that floor.
        // A ratio of exactly 0 stays 0 here, and the coroutine started next raises it to 0.1.
        if (fExperience < 0.0f)
        {
            fExperience = 0.1f;
        }        
        GageFillamount(fExperience);       
        levelExpUpdate_.gameObject.SetActive(false);
        // UpdatePlayerExp starts a coroutine, so the gauge keeps animating from the value set just
        // above after this method returns.
        playerName_.text = TORREREN_AppHelper.Instance.TORREREN_Nickname;
        UpdatePlayerExp();
        UpdatePlayerLevel();      
        // unit is passed by ref to TranslateGoldWrite, which fills in the suffix that goes with
        // the shortened number. The same variable is reused for the gold label below.
        string unit = string.Empty;
        string currentGem = Utils.TranslateGoldWrite(GameDataManager.Instance.CurrentPlayerGem, ref unit);
        currentGem_.text = currentGem + unit;
        //골드 라벨 셋팅
        string currentGold = Utils.TranslateGoldWrite(GameDataManager.Instance.CurrentPlayerGold, ref unit);
        currentGold_.text = currentGold + unit;
        currentTopGoldBox_.enabled = false;
        //하단 구매 버튼 셋팅
        ActorData quickActor = GameDataManager.Instance.GetActorInformationData(1);
        buyBottomGold_ = quickActor.first_Price_;
        if (GameDataManager.Instance.IsActorGradeBuyCount(quickActor.grade_))
        {
            int buyCount = GameDataManager.Instance.GetActorGradeBuyCount(quickActor.grade_);
            for (int i = 0; i < buyCount; ++i)
            {
                buyBottomGold_ *= quickActor.price_ratio;
            }
        }
        // The overlay is toggled only when its state differs from the wanted one. When it is
        // active, OnClickBtnDown, OnClickBtnUp and OnClickZombieCreate ignore the quick-buy
        // button.
        if (GameDataManager.Instance.CurrentPlayerGold < buyBottomGold_)
        {
            if (false == quickZombieDisable_.activeSelf)
                quickZombieDisable_.SetActive(true);
        }
        else
        {
            if (true == quickZombieDisable_.activeSelf)
                quickZombieDisable_.SetActive(false);
        }
        UpdateBottomQuickBuy();
        //퀘스트, 슬롯팝업 체크
        UpdateEnableCheckQuest();
        //랭킹 활성화 체크
        UpdateEnableRanking();
        //보너스 체크
        if (GameDataManager.Instance.CurrentTimeBonusRatio != 1f)
        {
            NoticeBottomAction(0);
        }
        if(GameDataManager.Instance.IsGuide == true)
        {
            // A saved guide step past 10 counts as finished: the guide flag is cleared and the
            // step is set to 12. Otherwise the guide popup resumes from the saved step.
            if(GameDataManager.Instance.GuideStep > 10)
            {
                GameDataManager.Instance.IsGuide = false;
                GameDataManager.Instance.GuideStep = 12;
            }
            else
            {
                guidePopup_.ContinueGuide();
            }
        }
    }
    public void UpdateNickname()
    {
        playerName_.text = TORREREN_AppHelper.Instance.TORREREN_Nickname;
    }
    /// <summary>
    /// Quest and slot stay locked until the highest actor grade reaches 7. Locking also hides and
    /// stops their notice animators. Unlocking initializes the quests and refreshes both notices.
    /// </summary>
    public void UpdateEnableCheckQuest()
    {
        if (GameDataManager.Instance.CurrentMaxActorGrade < 7)
        {
            for (int i = 0; i < questNslotAnimator_.Length; ++i)
                questNslotAnimator_[i].enabled = false;

            questDisable_.SetActive(true);
            slotDisable_.SetActive(true);
            questAnimator_.enabled = false;
            slotNotiAnimator_.enabled = false;
            questAnimator_.gameObject.SetActive(false);
            slotNotiAnimator_.gameObject.SetActive(false);
        }
        else
        {
            questDisable_.SetActive(false);
            slotDisable_.SetActive(false);
            questAnimator_.gameObject.SetActive(true);
            slotNotiAnimator_.gameObject.SetActive(true);
            questPopup_.QuestInit();
            UpdateQuestPopupNoti();
            UpdateSlotPopupNoti();
        }
    }
    public void QuestNSlotOpen()
    {
        for (int i = 0; i < questNslotAnimator_.Length; ++i)
            questNslotAnimator_[i].enabled = true;
    }
    public void RankLockOpen()
    {
        rankAnimator_.enabled = true;
    }
    /// <summary>
    /// Ranking unlocks at grade 8. Unlocking only removes the lock cover, and the unlock animation
    /// starts separately through RankLockOpen.
    /// </summary>
    public void UpdateEnableRanking()
    {
        if (GameDataManager.Instance.CurrentMaxActorGrade < 8)
        {
            rankDisable_.SetActive(true);
            rankAnimator_.enabled = false;
        }
        else
        {
            rankDisable_.SetActive(false);
        }
    }

    public void UpdateQuestPopupNoti()
    {
        bool isQuestComplete = questPopup_.IsQuestComplete();
        questAnimator_.enabled = isQuestComplete;
        questNoti_.SetActive(isQuestComplete);
    }

    public void UpdateSlotPopupNoti()
    {
        // The slot notice is on exactly when a free lucky draw is available. The animator is
        // written only when its state changes, and the notice object always follows the animator.
        bool bIsSlotComplete = false;
        if (GameDataManager.Instance.FreeLuckydrawCount > 0)
        {
            bIsSlotComplete = true;
        }
        if(slotNotiAnimator_.enabled != bIsSlotComplete)
            slotNotiAnimator_.enabled = bIsSlotComplete;
        slotNoti_.SetActive(slotNotiAnimator_.enabled);
    }

    public void UpdatePlayerExp()
    {
        StartCoroutine(UpdatePlayerExpCoroutine());
    }
    
    /// <summary>
    /// The same within-level ratio as in InitializeUI, with a floor of 0.1. Each time the ratio
    /// reaches 1, the gauge is filled to 1 one step per frame, then PlayerLevelUP is asked for the
    /// next level. A null result means the top level, so the gauge stays full and the loop ends.
    /// After a level-up the ratio is recomputed against the new thresholds and the loop repeats, so
    /// one large experience gain can pass several levels. Finally the gauge climbs in 0.01 steps
    /// per frame to the final ratio; it is never lowered here.
    /// </summary>
    public IEnumerator UpdatePlayerExpCoroutine()
    {
        double fCurrentExp = GameDataManager.Instance.CurrentPlayerExp;     //현재 경험치
        double fLevelMaxExp = GameManager.Instance_.CurrentLevelInfo.levelUpExp_;  //필요한 경험치

        PlayerLevelData prevLevelData = null;
        if (GameManager.Instance_.CurrentLevelInfo.accountLv_ != 1)
        {
            prevLevelData = GameDataManager.Instance.PlayerPrevLevelData();
            fCurrentExp -= prevLevelData.levelUpExp_;
            fLevelMaxExp -= prevLevelData.levelUpExp_;
        }

        float fExperience = (float)(fCurrentExp / fLevelMaxExp);
        if (fExperience <= 0.1f)
        {
            fExperience = 0.1f;
            GageFillamount(0.1f);
        }

        while (fExperience >= 1.0f)
        {
            while (playerLevelGage_.fillAmount < 1.0f)
            {
                GageFillamount(playerLevelGage_.fillAmount + 0.01f);
                yield return null;
            }

            PlayerLevelData levelData = GameDataManager.Instance.PlayerLevelUP();
            if (levelData != null)
            {
                SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Level_up");
                GameManager.Instance_.CurrentLevelInfo = levelData;
                commonPopup_.LevelUP();
            }
            else
            {
                GageFillamount(1.0f);
                break;
            }

            // This is re-read after PlayerLevelUP so the new level's range starts at the threshold
            // just passed. For example, at 350 total with thresholds of 300 and then 600, the
            // ratio becomes 50 / 300, about 0.17.
            prevLevelData = GameDataManager.Instance.PlayerPrevLevelData();

            fCurrentExp = GameDataManager.Instance.CurrentPlayerExp - prevLevelData.levelUpExp_;
            fLevelMaxExp = GameManager.Instance_.CurrentLevelInfo.levelUpExp_ - prevLevelData.levelUpExp_;
            GageFillamount(0.1f);
            fExperience = (float)(fCurrentExp / fLevelMaxExp);
            if (fExperience <= 0.1f)
            {
                fExperience = 0.1f;
                GageFillamount(0.1f);
            }
            UpdatePlayerLevel();
            // The track slot count is refreshed after every level-up, which fits the guide logic
            // reading trackCount_ from CurrentLevelInfo.
            GameManager.Instance_.UpdateTrackSlot();
            yield return null;
        }

        while (playerLevelGage_.fillAmount < fExperience)
        {
            GageFillamount(playerLevelGage_.fillAmount + 0.01f);
            yield return null;
        }
    }

    //17.12.12 합체시 경험치 효과 키기   
    public void MergeExprienceEffectPlay()
    {
        if (false == levelExpUpdate_.gameObject.activeSelf)
        {
            levelExpUpdate_.gameObject.SetActive(true);
        }
        // The object is activated only the first time, and every call replays the animation from
        // the start.
        levelExpUpdate_.Play(0);
    }
    /// <summary>
    /// Keeps the glow at the filled edge of the bar. Its x position is the bar width times the
    /// fill, so a width of 400 and a fill of 0.25 put it at 100, and its y and z are left
    /// unchanged.
    /// </summary>
    void GageFillamount(float _fValue)
    {
        playerLevelGage_.fillAmount = _fValue;
        float playerExpPosX = playerLevelGage_.rectTransform.sizeDelta.x * playerLevelGage_.fillAmount;
        playerGageEffect_.anchoredPosition3D = new Vector3(playerExpPosX, playerGageEffect_.transform.localPosition.y, playerGageEffect_.transform.localPosition.z);
    }
    /// <summary>
    /// Two lookups are needed. The highest owned grade gives an entry whose quickBuy_ names the
    /// grade actually sold, and the second lookup gets that actor's data, price and sprite. Every
    /// bottom label gets the same price text and the first sprite frame.
    /// </summary>
    public void UpdateBottomQuickBuy()   
    {
        ActorData currentQuickBuyActor = GameDataManager.Instance.GetActorInformationData(GameDataManager.Instance.CurrentMaxActorGrade);
        currentQuickBuyActor = GameDataManager.Instance.GetActorInformationData(currentQuickBuyActor.quickBuy_);
        Sprite[] quickBuyActorSprite = ResourcesManager.Instance.GetSpriteResources(currentQuickBuyActor.spriteName_);

        buyBottomGold_ = currentQuickBuyActor.first_Price_;
        // The price is compounded once per recorded purchase. For example, a first price of 100
        // with a ratio of 1.1 and two purchases gives 100, then 110, then 121.
        if (GameDataManager.Instance.IsActorGradeBuyCount(currentQuickBuyActor.grade_))
        {
            int buyCount = GameDataManager.Instance.GetActorGradeBuyCount(currentQuickBuyActor.grade_);
            for (int i = 0; i < buyCount; ++i)
            {
                buyBottomGold_ *= currentQuickBuyActor.price_ratio;
            }
        }
        
        string unit = string.Empty;
        string textGold = Utils.TranslateGoldWrite(buyBottomGold_, ref unit);

        for (int i = 0; i < bottomBuyGold_.Length; ++i)
        {
            quickZombie_[i].sprite = quickBuyActorSprite[0];
            bottomBuyGold_[i].text = textGold + unit;
        }
    }

    public void UpdatePlayerLevel()
    {
        playerLevel_.text = GameDataManager.Instance.CurrentPlayerLevel.ToString();
    }

    #region Update
    void Update()
    {
        if (!GameDataManager.Instance.IsGuide)       
        {
            UpdatePlayGuide();
            //TV체크
            if (Time.time - fTVOnTime_ > 60.0f && false == tvAniamtor_.enabled && GameDataManager.Instance.IsPolicyAccept)
            {
                if (!tvAniamtor_.transform.parent.gameObject.activeSelf)
                {
                    SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/TV_Ads");
                    tvAniamtor_.transform.parent.gameObject.SetActive(true);
                }
                tvAniamtor_.enabled = true;
                fTVOnTime_ = Time.time;
            }
        }
        // The slot notice is refreshed here only while a free draw exists. The notice is switched
        // off through UpdateSlotPopupNoti being called from elsewhere.
        if (GameDataManager.Instance.CurrentMaxActorGrade >= 7)
        {
            if (GameDataManager.Instance.FreeLuckydrawCount > 0)
            {
                UpdateSlotPopupNoti();
            }
        }
        // Keeps the free-actor badge on the shop in step with the data flag, writing SetActive
        // only when the state changes.
        if (GameDataManager.Instance.freeActor_)
        {
            if (!freeActorShop_.activeSelf)
            {
                freeActorShop_.SetActive(true);
            }
        }
        else
        {
            if (freeActorShop_.activeSelf)
                freeActorShop_.SetActive(false);
        }
        //스피드업 체크
        SpeedUpdate();
        EnergyUpdate();
    }

    /// <summary>
    /// Hides the hand whenever a counted popup is open. After 10 seconds without input, it first
    /// points at an empty track slot, gliding from the best idle actor toward the track entry and
    /// starting again when within 5 units. If the track is full, it points at the quick-buy button,
    /// provided an incubator slot is free and the price is affordable. Any input hides it again. An
    /// anchored position of zero means "no start point chosen", so hiding always resets it to zero.
    /// </summary>
    void UpdatePlayGuide()
    {
        if (IsPopup)
        {
            guidePos_.anchoredPosition = Vector2.zero;
            Utils.GameObjectVisible(guideHand_.gameObject, false);
            return;
        }

        if (!GameManager.Instance_.IsInputProcess && (Time.time - GameManager.Instance_.IsNoneInputTime) > 10f)
        {
            if (GameManager.Instance_.CurrentLevelInfo.trackCount_ > GameManager.Instance_.CurrentTrackActor.Count)
            {                
                Utils.GameObjectVisible(guideHand_.gameObject, true);
                if(guidePos_.anchoredPosition == Vector2.zero)
                {
                    SetGuideHandPosition();
                }

                guideHand_.enabled = false;
                
                if ((GameManager.Instance_.TrackEnterVector2 - guidePos_.anchoredPosition).magnitude < 5f)
                    SetGuideHandPosition();             

                // Lerp with deltaTime * 2 covers a fixed fraction of the remaining distance each
                // frame, so the hand slows as it nears the target and never quite arrives. The
                // 5-unit check is what restarts it.
                guidePos_.anchoredPosition = Vector2.Lerp(guidePos_.anchoredPosition, GameManager.Instance_.TrackEnterVector2, Time.deltaTime * 2f);               
            }
            else if (GameManager.Instance_.CurrentLevelInfo.IncubatorCount_ > GameManager.Instance_.StandBySlotActorCount
                && GameDataManager.Instance.CurrentPlayerGold >= buyBottomGold_)
            {                
                Utils.GameObjectVisible(guideHand_.gameObject, true);
                float move = 0f;
                // Fixed position over the quick-buy button. Screens narrower than a 0.51 ratio get
                // 80 extra height, to follow the lowered layout that BackgroundScale applies on
                // tall screens.
                if (GameManager.Instance_.resolutionRatio < 0.51f)
                {
                    move += 80;
                }       
                guidePos_.anchoredPosition = new Vector3(400f + 10f, 78f + move);
                guideHand_.enabled = true;
            }
        }
        else
        {
            if (guideHand_.gameObject.activeSelf)
            {
                guidePos_.anchoredPosition = Vector2.zero;
            }
            Utils.GameObjectVisible(guideHand_.gameObject, false);
        }
    }

    /// <summary>
    /// Picks the highest-grade actor that is neither running nor in a running slot and converts its
    /// screen position into the 720x1280 reference space of the UI. With an orthographic size of
    /// 6.4 the ratio is 1, and on a 1080x1920 screen both axes scale by 720/1080 = 1280/1920 ≈
    /// 0.667. With no such actor the position falls back to zero, which is the "unset" value.
    /// </summary>
    void SetGuideHandPosition()
    {
        List<Actor> runningList = GameManager.Instance_.CurrentBoardAllActor;
        runningList = runningList.FindAll(c => c.IsRunning == false && c.IsActorSlotNotRunning() == true);
        runningList.Sort((a, b) => { return b.ActorInfo.grade_.CompareTo(a.ActorInfo.grade_); });
                
        if (runningList.Count > 0)
        {
            Vector2 actorPosition = Camera.main.WorldToScreenPoint(runningList[0].transform.position);
            float ratio = 6.4f / Camera.main.orthographicSize;

            actorPosition.x *= 720 / (Screen.width / ratio);
            actorPosition.y *= 1280 / (Screen.height * ratio);
            guidePos_.anchoredPosition = actorPosition;
        }
        else
            guidePos_.anchoredPosition = Vector2.zero;
    }

    void SpeedUpdate()
    {
        // TimeBonusUpdate returns the remaining bonus time. While time remains, the two labels
        // show it as minutes and seconds. On the first frame of a bonus the panel slides in over
        // half a second and the labels replace the icons. When time runs out the icons come back
        // and the panel slides out, deactivating only when the tween completes.
        TimeSpan resultTime = GameDataManager.Instance.TimeBonusUpdate();
        if(resultTime.TotalSeconds > 0)
        {
            string timeText = string.Format("{0:00}:{1:00}", resultTime.Minutes, resultTime.Seconds);
            if (!goldTimeBonus_.gameObject.activeSelf)
            {
                goldTimeBonus_.gameObject.SetActive(true);
                goldTimeBonus_.DOMoveX(goldTimeBonus_.sizeDelta.x / 2, 0.5f);
                for (int i = 0; i < 2; ++i)
                {
                    goldTimeBonusText_[i].gameObject.SetActive(true);
                    goldTimeBonusIcon_[i].SetActive(false);
                }
            }

            for (int i = 0; i < 2; ++i)
            {
                goldTimeBonusText_[i].text = timeText;
            }
        }
        else
        {
            if (goldTimeBonus_.gameObject.activeSelf)
            {
                for (int i = 0; i < 2; ++i)
                {
                    goldTimeBonusText_[i].gameObject.SetActive(false);
                    goldTimeBonusIcon_[i].SetActive(true);
                }
                goldTimeBonus_.DOMoveX(-goldTimeBonus_.sizeDelta.x, 0.5f).OnComplete(() => { goldTimeBonus_.gameObject.SetActive(false); });
            }
        }
    }

    void EnergyUpdate()
    {
        // The active state of effectSpeedUP_ serves as the record of the previous energy bonus
        // state. The per-second gold is recomputed only on the frame the bonus turns on or off,
        // not every frame.
        GameDataManager.Instance.EnergyBonusUpdate(false);
        UpdateEnegyText();
        if (GameDataManager.Instance.energyBonusTime_ == false)
        {
            if (effectSpeedUP_.activeSelf)
            {
                CurrnetSecGoldRatio();
                effectSpeedUP_.SetActive(false);
            }
        }
        else
        {
            if (!effectSpeedUP_.activeSelf)
            {
                CurrnetSecGoldRatio();
                effectSpeedUP_.SetActive(true);
            }
        }
        //에너지 래쪼 보너스 체크
        if (GameDataManager.Instance.workingLevelRatio != 1f)
        {
            if (!energyRatioBonus_.gameObject.activeSelf)
            {
                energyRatioBonus_.gameObject.SetActive(true);
                energyRatioBonus_.DOMoveX(energyRatioBonus_.sizeDelta.x / 2, 0.5f);
            }
        }
        else
        {
            if (energyRatioBonus_.gameObject.activeSelf)
            {
                energyRatioBonus_.DOMoveX(-energyRatioBonus_.sizeDelta.x, 0.5f).OnComplete(() => { energyRatioBonus_.gameObject.SetActive(false); });
            }
        }
    }

    //현재 높은 골드 업데이트
    public void CurrentGoldUpdate(double _prevGold, double totalGold)
    {
        StartCoroutine(UpdateGoldWrite(_prevGold, totalGold, currentGold_));
        if (GameDataManager.Instance.CurrentPlayerGold < buyBottomGold_)
        {
            if (false == quickZombieDisable_.activeSelf)
                quickZombieDisable_.SetActive(true);
        }
        else
        {
            if (true == quickZombieDisable_.activeSelf)
                quickZombieDisable_.SetActive(false);
        }
    }

    public void CurrentGemUpdate(double _prevGold, double totalGold)
    {        
        StartCoroutine(UpdateGoldWrite(_prevGold, totalGold, currentGem_));
    }
    //현재 초당 골드 업데이트
    public void CurrentSecGoldUpdate(List<Actor> _runningList)
    {
        // Sums the base rates and applies both multipliers. For example, actors at 5 and 10 per
        // second with a time bonus of 2 and a working ratio of 1.5 give 15 * 3 = 45.
        goldSec_ = 0f;
        for (int i = 0; i < _runningList.Count; ++i)
        {
            goldSec_ += _runningList[i].ActorInfo.enegy_Sec_;
        }
        goldSec_ *= GameDataManager.Instance.CurrentTimeBonusRatio * GameDataManager.Instance.workingLevelRatio;
        // The count-up starts from the number now on screen, parsed back from the label, so
        // consecutive updates continue from what the player sees.
        double prevGold = Utils.StringConvertInt(currentSecGold_.text);
        StartCoroutine(UpdateGoldWrite(prevGold, goldSec_, currentSecGold_));
        // StartCoroutine runs the coroutine up to its first yield at once, so the size is chosen
        // from the first value written, not the final one.
        CurrentSecGoldTextSize();
    }

    /// <summary>
    /// Same calculation as CurrentSecGoldUpdate, but over GameManager's current track actors.
    /// EnergyUpdate calls it when the energy bonus toggles.
    /// </summary>
    public void CurrnetSecGoldRatio()
    {
        goldSec_ = 0f;
        List<Actor> runningList = GameManager.Instance_.CurrentTrackActor;
        for (int i = 0; i < runningList.Count; ++i)
        {
            goldSec_ += runningList[i].ActorInfo.enegy_Sec_;
        }
        goldSec_ *= GameDataManager.Instance.CurrentTimeBonusRatio * GameDataManager.Instance.workingLevelRatio;
        double prevGold = Utils.StringConvertInt(currentSecGold_.text);
        StartCoroutine(UpdateGoldWrite(prevGold, goldSec_, currentSecGold_));
        CurrentSecGoldTextSize();
    }

    /// <summary>
    /// Smaller font for longer text, so the label fits: up to 5 characters use 30, 6 use 24, 7 to 8
    /// use 19, and anything longer uses 16. Each size has a matching vertical offset for the text
    /// below it.
    /// </summary>
    void CurrentSecGoldTextSize()
    {
        int len = currentSecGold_.text.Length;
        if (len <= 5)
        {
            currentSecGold_.fontSize = 30;
            currentSecText_.localPosition = new Vector3(0.0f, -2.58f, 0.0f);
        }
        else if (len == 6)
        {
            currentSecGold_.fontSize = 24;
            currentSecText_.localPosition = new Vector3(0.0f, -2.37f, 0.0f);
        }
        else if (len <= 8)
        {
            currentSecGold_.fontSize = 19;
            currentSecText_.localPosition = new Vector3(0.0f, -2.37f, 0.0f);
        }
        else
        {
            currentSecGold_.fontSize = 16;
            currentSecText_.localPosition = new Vector3(0.0f, -1.96f, 0.0f);
        }
    }

    /// <summary>
    /// A target of 0 is written directly. Otherwise the step starts at a tenth of the difference
    /// and grows by one unit each frame. From 0 to 100 the shown values are 11, 23, 36, 50, 65, 81,
    /// 98 and 116, and then the exact target is written. Downward counts work the same way with
    /// negative steps, and values at or below zero are shown as "0". For the main gold label the
    /// box animation plays and the label is enlarged while counting.
    /// </summary>
    IEnumerator UpdateGoldWrite(double _prev, double _gold, TextMesh _textMesh)
    {       
        if (_gold == 0)
            _textMesh.text = "0";
        else
        {
            if (_textMesh == currentGold_)
            {
                if (false == currentTopGoldBox_.enabled)
                {
                    currentTopGoldBox_.enabled = true;
                    currentGoldEffect_.SetActive(true);
                }
                currentTopGoldBox_.Play(0);
                currentGoldTrans_.DOScale(0.15f, 0.15f);
            }

            string unit = string.Empty;
            float fTime = Time.time;
            // The difference is the same whichever way the count goes, so a decrease starts with a
            // negative step. For example, from 100 to 50 the step starts at -5.
            double countTick = (_gold - _prev) * 0.1f;

            if (_prev < _gold)
            {
                while (_prev < _gold)
                {
                    countTick++;
                    _prev = _prev + countTick;

                    string prevGold = Utils.TranslateGoldWrite(_prev, ref unit);
                    _textMesh.text = prevGold + unit;

                    yield return null;
                }
            }
            else
            {
                while (_prev > _gold)
                {
                    countTick--;
                    _prev = _prev + countTick;

                    string prevGold = Utils.TranslateGoldWrite(_prev, ref unit);
                    _textMesh.text = prevGold + unit;

                    if (_prev <= 0)
                    {
                        _textMesh.text = "0";
                    }
                    yield return null;
                }
            }
            if (_textMesh == currentGold_)
            {
                currentGoldTrans_.DOScale(0.1f, 0.15f);
            }
            string strGold = Utils.TranslateGoldWrite(_gold, ref unit);
            _textMesh.text = strGold + unit;
        }
        yield return null;
    }

    /// <summary>
    /// This version for UI Text only animates increases. When the target is below the current
    /// value, the loop is skipped and the final value is written at once.
    /// </summary>
    IEnumerator UpdateGoldWrite(double _prev, double _gold, Text _text)
    {
        if (_gold == 0)
            _text.text = "0";
        else
        {
            double countTick = (_gold - _prev) * 0.1f;
            string unit = string.Empty;

            if (_prev < _gold)
            {
                while (_prev < _gold)
                {
                    countTick++;
                    _prev = _prev + countTick;

                    string prevGold = Utils.TranslateGoldWrite(_prev, ref unit);
                    _text.text = prevGold + unit;

                    yield return null;                    
                }
            }
            string strGold = Utils.TranslateGoldWrite(_gold, ref unit);
            _text.text = strGold + unit;
        }       
        yield return null;        
    }
    #endregion

    /// <summary>
    /// Takes the first pooled effect that is idle (time 0) or has finished (time 1 or more) and
    /// replays it. When all 12 are mid-play, the call shows nothing.
    /// </summary>
    public void PipeEnergyEffect()
    {
        Animator animator = energyEffectList_.Find(c => (c.GetCurrentAnimatorStateInfo(0).normalizedTime == 0.0f) || (c.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f));
        if (animator != null)
        {
            if (false == animator.enabled)
            {
                animator.enabled = true;
            }
            animator.Play(0);
        }
    }

    /// <summary>
    /// The drop zone runs from 75 left to 100 right of the trash can's position, and from its
    /// position up to 135 above, in world units, with all bounds exclusive. For a can at (0, 0), a
    /// point at (50, 100) is inside and one at (-80, 10) is not.
    /// </summary>
    public bool IsTrashBoundCheck(Vector3 _input)
    {
        if (trashTrans_.position.x - 75 < _input.x)
        {
            if (trashTrans_.position.x + 100 > _input.x)
            {
                if (trashTrans_.position.y < _input.y)
                {
                    if (trashTrans_.position.y + 135 > _input.y)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void TrashCanAnimatorPlay()
    {
        transCanAnimator_.enabled = true;
        // The Idle trigger is set and state 0 is played directly, so the can shows its idle state
        // at once instead of waiting for a transition.
        transCanAnimator_.SetTrigger("Idle");
        transCanAnimator_.Play(0);
    }

    public void TrashDropAnimatorPlay()
    {
        transCanAnimator_.SetTrigger("Drop");
        transCanAnimator_.Play("TrashCan_02");
    }

    public void TrashCanAnimatorStop()
    {
        transCanAnimator_.SetTrigger("Idle");
        transCanAnimator_.Play(0);
    }
  
    #region button events
    /// <summary>
    /// Returns true when the button is locked, so the press and release visuals are skipped. Quest
    /// and slot are matched by their parent's name, and rank by the object's own name.
    /// </summary>
    bool BtnActionCheck(string _objectName)
    {
        if (_objectName.CompareTo("Btn_Quest") == 0 && questDisable_.activeSelf == true)
        {
            return true;
        }
        else if (_objectName.CompareTo("Btn_Slot") == 0 && slotDisable_.activeSelf == true)
        {
            return true;
        }
        else if (_objectName.CompareTo("Rank") == 0 && rankDisable_.activeSelf == true)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Press feedback: the rank button is enlarged to 1.2, and other buttons show their pressed
    /// child object. The quick-buy button gives no feedback while its overlay is active, because it
    /// cannot be bought.
    /// </summary>
    public void OnClickBtnDown(GameObject _gameObject)
    {
        if (quickZombieDisable_.activeSelf == true && _gameObject.transform.parent.name.CompareTo("Btn_Zombie") == 0)
        {
            return;
        }

        string objName = _gameObject.transform.parent.name;
        if (_gameObject.name.CompareTo("Rank") == 0)
        {
            objName = _gameObject.name;
        }

        if (BtnActionCheck(objName))
        {
            return;
        }

        if (_gameObject.name.CompareTo("Rank") == 0)
        {
            _gameObject.transform.localScale = Vector3.one * 1.2f;
        }
        else
        {
            _gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Undoes OnClickBtnDown under the same conditions, so a press and its release are always both
    /// applied or both skipped.
    /// </summary>
    public void OnClickBtnUp(GameObject _gameObject)
    {
        if (quickZombieDisable_.activeSelf == true && _gameObject.transform.parent.name.CompareTo("Btn_Zombie") == 0)
        {
            return;
        }

        string objName = _gameObject.transform.parent.name;
        if (_gameObject.name.CompareTo("Rank") == 0)
        {
            objName = _gameObject.name;
        }

        if (BtnActionCheck(objName))
        {
            return;
        }

        if (_gameObject.name.CompareTo("Rank") == 0)
        {
            _gameObject.transform.localScale = Vector3.one;
        }
        else
        {
            _gameObject.SetActive(false);
        }
    }

    public void OnClickActorSpeedDouble()
    {
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_open");
        commonPopup_.CommonSpeedUP();
    }

    //zombie bottom button
    public void OnClickZombieCreate()
    {
        if (quickZombieDisable_.activeSelf == true)
        {
            return;
        }
        //구매 버튼 액터 계산
        ActorData bottomQuickProduceActor = GameDataManager.Instance.GetActorInformationData(GameDataManager.Instance.CurrentMaxActorGrade);
        bottomQuickProduceActor = GameDataManager.Instance.GetActorInformationData(bottomQuickProduceActor.quickBuy_);

        if (GameDataManager.Instance.CurrentPlayerGold >= buyBottomGold_)
        {
            if (GameDataManager.Instance.IsGuide == true)
            {
                GameManager.Instance_.ActorGuideSlotGenerate();
            }
            else if (GameManager.Instance_.ActorRandomSlotGenerate(bottomQuickProduceActor.grade_, true, true) == null)
            {
                NoneEmptySlotUI("No more empty Lab spaces.");
                return;
            }

            SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Shop_purchase");
            //골드 처리
            CurrentGoldUpdate(GameDataManager.Instance.CurrentPlayerGold, (GameDataManager.Instance.CurrentPlayerGold - buyBottomGold_));
            GameDataManager.Instance.CurrentPlayerGold -= buyBottomGold_;

            // The old price is kept so each bottom label can count up from it to the raised price.
            double tempPrevGold = buyBottomGold_;
            GameDataManager.Instance.ActorGradeBuyCount(bottomQuickProduceActor.grade_);
            buyBottomGold_ = bottomQuickProduceActor.first_Price_;
            if (GameDataManager.Instance.IsActorGradeBuyCount(bottomQuickProduceActor.grade_))
            {
                int buyCount = GameDataManager.Instance.GetActorGradeBuyCount(bottomQuickProduceActor.grade_);
                for (int i = 0; i < buyCount; ++i)
                {
                    buyBottomGold_ *= bottomQuickProduceActor.price_ratio;
                }
            }

            for (int i = 0; i < bottomBuyGold_.Length; ++i)
            {
                StartCoroutine(UpdateGoldWrite(tempPrevGold, buyBottomGold_, bottomBuyGold_[i]));
            }
            //하단 재료 업데이트
            UpdateBottomQuickBuy();
            string eventName = string.Format("D{0:0}_BuyZombie", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(eventName, "Level", bottomQuickProduceActor.grade_);
        }
        else
        {
            Instance_.NoneEmptySlotUI("Not enough energy.");
        }
    }
    #endregion

    /// <summary>
    /// Index 0 shows the speed notice and turns on the speed effect, index 1 the earnings notice,
    /// and any other index the golden box notice. Each clears its own flag before the notice opens.
    /// </summary>
    public void NoticeBottomAction(int _idx = 0)
    {
        string bonusText = string.Empty;
        if(_idx == 0)
        {
            bonusText = "Speed X2";
            GameDataManager.Instance.speedUpBottom_ = false;
            effectSpeedUP_.SetActive(true);
        }
        else if (_idx == 1)
        {
            GameDataManager.Instance.earningsBottom_ = false;
            bonusText = "Earnings X5";
        }
        else
        {
            GameDataManager.Instance.goldenBottom_ = false;
            bonusText = "GoldenBox X4";
        }

        noticeBottom_.OpenNoticeBottom(bonusText);
    }

    #region shop popup button events
    /// <summary>
    /// Hides the TV icon and restarts the timer, so Update brings it back no sooner than 60 seconds
    /// later.
    /// </summary>
    public void OnClickTVBonusBtn()
    {
        tvBonusPopup_.TVBonusOpen();
        tvAniamtor_.transform.parent.gameObject.SetActive(false);
        tvAniamtor_.enabled = false;
        fTVOnTime_ = Time.time;
    }

    /// <summary>
    /// Activates the shop first, then opens the requested tab, and records a click event named with
    /// the retention count.
    /// </summary>
    public void OnClickShopOpen(int _idx)
    {
        shopPopup_.gameObject.SetActive(true);
        shopPopup_.ShopOpen(_idx);
        string eventName = string.Format("D{0:0}_ClickShop", GameDataManager.Instance.RetentionCount);
        StateManager.instance_.TrackingEvent(eventName);
    }

    //튜토리얼에서 shop Quick탭 오픈
    public void GuideShopTab()
    {
        shopPopup_.OnClickTab(1);
    }

    //slot
    public void OnClickSlotPopup()
    {
        if (slotDisable_.activeSelf)
        {
            return;
        }
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_open");
        slotPopup_.SlotPopupOpen();
    }

    public void OnClickQuestOpen()
    {
        if (questDisable_.activeSelf)
        {
            return;
        }
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_open");
        questPopup_.gameObject.SetActive(true);
        questPopup_.QuestOpen();
    }

    /// <summary>
    /// The popup opens only from the login check's callback, so it never opens before that check
    /// completes.
    /// </summary>
    public void OnClickRankOpen() 
    {
        if (rankDisable_.activeSelf)
        {
            return;
        }
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_open");
        StateManager.instance_.GPGS_Login_Check(()=> {
            rankPopup_.gameObject.SetActive(true);
            rankPopup_.RankOpen();
        });
    }
   
    public void NoneEmptySlotUI(string _value)
    {
        commonPopup_.CommonPopupNotice(_value);
    }

    /// <summary>
    /// The common popup is shown only when it accepts the free upgrade for this slot; otherwise it
    /// is hidden. Callers get the same result.
    /// </summary>
    public bool CommonPopupFreeUpgradeOpen(StandBySlot _slot)
    {
        if (commonPopup_.CommonPopupFreeUpgrade(_slot))
        {       
            commonPopup_.gameObject.SetActive(true);
            return true;
        }
        commonPopup_.gameObject.SetActive(false);

        return false;
    }

    public void CommonUnlockedActor(ActorData _actor)
    {
        commonPopup_.CommonUnlocked(_actor);
    }

    public void CommonMyInformation()
    {
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_open");
        commonPopup_.CommonInformation();
    }

    public void CloseCommonPopup()      
    {
        commonPopup_.gameObject.SetActive(false);
    }

    public void CloseShopPopup()
    {
        shopPopup_.NoneClickShopClose();
    }

    public void OfflineRewardPopup(double _totalSec)
    {
        commonPopup_.OfflineReward(_totalSec);
    }

    public void CommonActorRewardPopup(ActorData _reward)
    {
        rewardPopup_.RewardOpen(REWARD_TYPE.ACTOR, _reward);
    }
    public void CommonGoodsRewardPopup(REWARD_TYPE _eType, double _Count)
    {
        rewardPopup_.RewardOpen(_eType, _Count);
    }
    public void CommonReservationGoodsRewardPopup(REWARD_TYPE _eType, double _Count)
    {
        rewardPopup_.AddPopupReward(_eType, _Count);
    }
    public void CommonRewardPopup(REWARD_TYPE _eType)
    {
        rewardPopup_.RewardOpen(_eType);
    }
    #endregion

    #region policy popup
    /// <summary>
    /// Shows the policy popup and tweens its scale with GameManager's shared curve.
    /// </summary>
    public void PolicyPopup()
    {
        StateManager.instance_.TrackingEvent("MG03_PrivacyPolicy_View");
        policyPopup_.SetActive(true);
        policyPopup_.transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME)
           .SetEase(GameManager.Instance_.GetAnimationCurve);
    }

    /// <summary>
    /// Accepting records consent and starts the first guide phase. Declining quits the application,
    /// so play never goes on without consent.
    /// </summary>
    public void OnClickPolicyPopup(bool _appcept)
    {
        if (_appcept)
        {
            StateManager.instance_.TrackingEvent("MG03_PrivacyPolicy_Agree");
            GameDataManager.Instance.GamePolicyAccpet();
            policyPopup_.SetActive(false);
            guidePopup_.OpenGuidePhase1();
        }
        else
        {
            policyPopup_.SetActive(false);
            Application.Quit();
        }
    }
    #endregion

    #region eneryg gold flying effect
    /// <summary>
    /// The target total is fixed at the call. After the one-second delay, the label animates from
    /// the gold at that moment to that total, the reserved amount is reduced only if it covers
    /// _count, and the gold is added. The gem version computes its total inside the callback
    /// instead.
    /// </summary>
    public void StartEffectFlyingEnegry(double _count)
    {
        effectFlyingEnergy_.SetActive(true);
        double totalGold = GameDataManager.Instance.CurrentPlayerGold + _count;

        DOTween.Sequence().AppendInterval(1f).OnComplete(() =>
        {
            CurrentGoldUpdate(GameDataManager.Instance.CurrentPlayerGold, totalGold);
            if (GameDataManager.Instance.ReservationGold >= _count)
                GameDataManager.Instance.ReservationGold -= _count;
            GameDataManager.Instance.CurrentPlayerGold += _count;
        });
    }

    public void StartEffectFlyingGem(double _count)
    {
        effectFlyingGem_.SetActive(true);
        DOTween.Sequence().AppendInterval(1f).OnComplete(() =>
        {
            double totalGold = GameDataManager.Instance.CurrentPlayerGem + _count;
            CurrentGemUpdate(GameDataManager.Instance.CurrentPlayerGem, totalGold);
            if (GameDataManager.Instance.ReservationGem >= _count)
                GameDataManager.Instance.ReservationGem -= _count;
            GameDataManager.Instance.CurrentPlayerGem += _count;
        });
    }

    /// <summary>
    /// Shows the working ratio with two decimals, for example 1.5 as "X1.50".
    /// </summary>
    public void UpdateEnegyText()
    {
        energyratioBonusChild_.text = string.Format("X{0:0.00}", GameDataManager.Instance.workingLevelRatio);
    }

    public void UpdateOtherShopItem()
    {
        shopPopup_.OtherTabItemUpdate();
        UpdateEnegyText();
    }
    #endregion

    #region remove ads popup
    /// <summary>
    /// true shows the popup and runs the scale-in tween. false only hides it.
    /// </summary>
    public void OnClickCloseRemoveAds(bool _bActive)
    {
        removeAdsPopup_.SetActive(_bActive);
        if (_bActive)
        {
            removeAdsPopup_.transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME)
                .SetEase(GameManager.Instance_.GetAnimationCurve);
        }
    }

    public void ViewReviewPopup()
    {
        reviewPopup_.ReviewOpen();
    }

    /// <summary>
    /// On success the purchase is finished for that product and its effect is applied through
    /// BuyIAPCheck. Every result, success or not, closes the remove-ads popup.
    /// </summary>
    public void OnClickIAPRemoveAds()
    {
        StateManager.instance_.GPGS_Login_Check();
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Shop_purchase");
        TORREREN_AppHelper.Instance.IAP_BuyProductID(GameDataManager.Instance.GetShopProductID(40), (_iapResult, _data) =>
        {
            switch (_iapResult)
            {
                case TORREREN_AppHelper.PurchaseResult.Success:
                    {
                        string productID = _data.definition.id;
                        string receipt = _data.receipt;
                        TORREREN_AppHelper.Instance.IAP_FinishPurchase(productID);
                        GameDataManager.Instance.BuyIAPCheck(productID);
                    }
                    break;
                case TORREREN_AppHelper.PurchaseResult.Cancel:
                    break;
                case TORREREN_AppHelper.PurchaseResult.Failed:
                    break;
                case TORREREN_AppHelper.PurchaseResult.SignatureInvalid:
                    break;
                case TORREREN_AppHelper.PurchaseResult.NotInitialized:
                    break;
                default:
                    break;
            }
            OnClickCloseRemoveAds(false);           
        });
    }
    #endregion

    /// <summary>
    /// Opens the Korean page when the system language is Korean, and the English page otherwise.
    /// </summary>
    public void OnClickPolicyText()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
            Application.OpenURL("https://docs.sample-studio.example/privacy-policy-ko");
        else
            Application.OpenURL("https://docs.sample-studio.example/privacy-policy-en");
    }
    /// <summary>
    /// Same language choice as OnClickPolicyText, for the EULA page.
    /// </summary>
    public void OnClickEULAText()
    {
        if(Application.systemLanguage == SystemLanguage.Korean)
            Application.OpenURL("https://docs.sample-studio.example/eula-ko");
        else
            Application.OpenURL("https://docs.sample-studio.example/eula-en");
    }
    /// <summary>
    /// Null until Awake runs.
    /// </summary>
    public static GameUIManager Instance_ = null;
}
