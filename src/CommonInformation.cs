/*
 * Fills and runs the player information panel. UpdateInformation is called each time the panel
 * opens, and it redraws everything from the game data singletons: name, level, working and
 * discount levels, gold figures, the experience gauge and the sound and music toggles. The toggle
 * handlers flip the stored flags and redraw only their own buttons. OnClickMusic also starts or
 * stops the background track to match. The remaining handlers pass requests to the helper
 * singleton: achievements, leaderboard, and restoring non-consumable purchases.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Defines;

public class CommonInformation : MonoBehaviour
{
    [SerializeField] private Text playerName_;
    [SerializeField] private Text playerLevel_;
    [SerializeField] private Text secCurrentGold_;
    [SerializeField] private Text totalGetGold_;
    [SerializeField] private Image playerLevelGage_;
    [SerializeField] private RectTransform playerGageEffect_;
    [SerializeField] private GameObject[] btnGoogleNGameCenter_;
    [SerializeField] private GameObject[] soundBtn_;
    [SerializeField] private GameObject[] musicBtn_;
    [SerializeField] private GameObject soundoffImage_;
    [SerializeField] private GameObject musicoffImage_;
    [SerializeField] private GameObject noneLevelWorking_;
    [SerializeField] private GameObject levelWorking_;
    [SerializeField] private Text workingLevelText_;
    [SerializeField] private Image workingLevelColor_;
    [SerializeField] private GameObject noneLevelDiscount_;
    [SerializeField] private GameObject levelDiscount_;
    [SerializeField] private Text discountLevelText_;
    [SerializeField] private Image discountLevelColor_;
    [SerializeField] private Text[] discountRatioText_;

    /// <summary>
    /// Logs a tracking event tagged with the retention day, activates the panel and plays the
    /// shared popup scale tween, then copies the current values from the data managers into the
    /// widgets.
    /// </summary>
    public void UpdateInformation()
    {
        string _tracking = string.Format("D{0:0}_ClickCareer", GameDataManager.Instance.RetentionCount);
        StateManager.instance_.TrackingEvent(_tracking);
        gameObject.SetActive(true);
        transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME).SetEase(GameManager.Instance_.GetAnimationCurve);

        playerName_.text = TORREREN_AppHelper.Instance.TORREREN_Nickname;
        playerLevel_.text = GameDataManager.Instance.CurrentPlayerLevel.ToString();
        // The first entry of this pair is always shown and the second always hidden, whatever the
        // platform.
        btnGoogleNGameCenter_[0].SetActive(true);
        btnGoogleNGameCenter_[1].SetActive(false);

        int _workingLev = GameDataManager.Instance.CurrentPlayerWorkingLevel;
        // A level of 0 shows the placeholder object. Otherwise the level badge is tinted with the
        // shop colour at index level - 1, so level 1 uses colour 0.
        if(_workingLev == 0)
        {
            noneLevelWorking_.SetActive(true);
            levelWorking_.SetActive(false);
        }
        else
        {
            levelWorking_.SetActive(true);
            noneLevelWorking_.SetActive(false);
            workingLevelColor_.color = GameManager.Instance_.GetShopItemColor(_workingLev - 1);
            workingLevelText_.text = string.Format("lv.{0:0}", _workingLev);
        }
        
        int _discountLev = GameDataManager.Instance.CurrentPlayerDiscountLevel;
        if(_discountLev == 0)
        {
            noneLevelDiscount_.SetActive(true);
            levelDiscount_.SetActive(false);
        }
        else
        {
            // The displayed percentage is (1 - ratio) * 100 with no decimals. A ratio of 0.95
            // gives "5" and a ratio of 0.85 gives "15".
            float _ratio = GameDataManager.Instance.DiscountLevelRatio();
            for(int i = 0; i < discountRatioText_.Length; i++)
            {
                discountRatioText_[i].text = string.Format("{0:0}", (1.0f - _ratio)*100.0f);
            }
            // The length of the formatted text picks the layout: a one-digit value such as "5"
            // shows the parent of the first text, and a two-digit value such as "15" shows the
            // parent of the second. Every entry gets the same text, so checking entry 0 is enough.
            if (discountRatioText_[0].text.Length == 1)
            {
                discountRatioText_[0].transform.parent.gameObject.SetActive(true);
                discountRatioText_[1].transform.parent.gameObject.SetActive(false);
            }
            else
            {
                discountRatioText_[1].transform.parent.gameObject.SetActive(true);
                discountRatioText_[0].transform.parent.gameObject.SetActive(false);
            }
            noneLevelDiscount_.SetActive(false);
            levelDiscount_.SetActive(true);
            discountLevelColor_.color = GameManager.Instance_.GetShopItemColor(_discountLev - 1);
            discountLevelText_.text = string.Format("lv.{0:0}", _discountLev);
        }
        
        secCurrentGold_.text = GameUIManager.Instance_.CurrentSecGold;
        totalGetGold_.text = GameDataManager.Instance.PlayerTotalGold();
        playerLevelGage_.fillAmount = GameUIManager.Instance_.PlayerExpGage;
        // The glow marker is moved to the filled end of the gauge. A fill of 0.4 on a 500-wide
        // image puts it at x = 200, and its current y and z are kept.
        float _xGage = playerLevelGage_.fillAmount * playerLevelGage_.rectTransform.sizeDelta.x;
        playerGageEffect_.anchoredPosition3D = new Vector3(_xGage, playerGageEffect_.transform.localPosition.y, playerGageEffect_.transform.localPosition.z);

        // Index 0 of each button pair is the "on" state and index 1 the "off" state. The separate
        // off images mirror the same flags.
        bool _music = GameDataManager.Instance.IsMusic;
        musicBtn_[0].SetActive(_music);
        musicBtn_[1].SetActive(!_music);
        bool _sound = GameDataManager.Instance.IsSound;
        soundBtn_[0].SetActive(_sound);
        soundBtn_[1].SetActive(!_sound);

        soundoffImage_.SetActive(!GameDataManager.Instance.IsSound);
        musicoffImage_.SetActive(!GameDataManager.Instance.IsMusic);
    }

    /// <summary>
    /// Flips the stored sound flag and redraws only the sound toggle and its off image.
    /// </summary>
    public void OnClickSound()
    {
        GameDataManager.Instance.IsSound = !GameDataManager.Instance.IsSound;
        soundBtn_[0].SetActive(GameDataManager.Instance.IsSound);
        soundBtn_[1].SetActive(!GameDataManager.Instance.IsSound);
        soundoffImage_.SetActive(!GameDataManager.Instance.IsSound);
    }

    /// <summary>
    /// Flips the stored music flag, redraws the music toggle, then stops the BGM or restarts it to
    /// match the new state.
    /// </summary>
    public void OnClickMusic()
    {
        GameDataManager.Instance.IsMusic = !GameDataManager.Instance.IsMusic;
        musicBtn_[0].SetActive(GameDataManager.Instance.IsMusic);
        musicBtn_[1].SetActive(!GameDataManager.Instance.IsMusic);
        musicoffImage_.SetActive(!GameDataManager.Instance.IsMusic);

        //Sound Check
        if(!GameDataManager.Instance.IsMusic)
        {
            SoundManager.s_Inst.StopBGM();
        }
        else
        {
            // A time bonus ratio of exactly 1.0 means no boost is active, so the lobby track
            // plays. Any other ratio plays the boost track, and both tracks loop.
            if (GameDataManager.Instance.CurrentTimeBonusRatio == 1.0f)
                SoundManager.s_Inst.PlayBGM("Sounds/lobby_bgm", true);
            else
                SoundManager.s_Inst.PlayBGM("Sounds/Boost_bgm", true);
        }
    }

    public void OnClickAchievement()
    {
        // The login check runs before the achievement UI is requested.
        StateManager.instance_.GPGS_Login_Check();
        TORREREN_AppHelper.Instance.GPGS_AGC_ShowAchievementUI();
    }

    public void OnClickLeaderboard()
    {
        StateManager.instance_.GPGS_Login_Check();
        TORREREN_AppHelper.Instance.GPGS_AGC_ShowLeaderboardUI(string.Empty);
    }

    /// <summary>
    /// Asks the helper to restore earlier purchases. For each product reported as Complete, it
    /// finishes the purchase by id, re-applies it through BuyIAPCheck and shows a success message.
    /// Failed and NotInitialized both show the same failure message. Any other result shows
    /// nothing.
    /// </summary>
    public void IOS_Restore_NonConsumable()
    {
        TORREREN_AppHelper.Instance.IAP_RestorePurchase((TORREREN_AppHelper.PurchaseResult _iapResult, UnityEngine.Purchasing.Product _data) => {
            if (_iapResult == TORREREN_AppHelper.PurchaseResult.Complete)
            {
                string _bottomID = _data.definition.id;
                string _receipt = _data.receipt;

                TORREREN_AppHelper.Instance.IAP_FinishPurchase(_bottomID);
                GameDataManager.Instance.BuyIAPCheck(_bottomID);
                GameUIManager.Instance_.NoneEmptySlotUI("Restore Success!!");
            }
            else if (_iapResult == TORREREN_AppHelper.PurchaseResult.Failed)
            {
                GameUIManager.Instance_.NoneEmptySlotUI("Restore Failed!!");
            }
            else if (_iapResult == TORREREN_AppHelper.PurchaseResult.NotInitialized)
            {
                GameUIManager.Instance_.NoneEmptySlotUI("Restore Failed!!");
            }
        });
    }
}
