/*
 * Builds and confirms the level-up popup. InitLevelUP compares the previous and current level data
 * to pick which reward icon to show, fills the gem-milestone row from the gem reward list, and
 * records the gold and gem amounts in two fields. OnClickConfirm later reads those fields to
 * decide which reward popups follow, so the two calls must run in that order. With the reservation
 * flag, the panel is prepared while still hidden so that a container popup can show it later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Defines;

public class CommonLevelup : MonoBehaviour
{
    [SerializeField] private Text playerLevel_;
    [SerializeField] private Text[] levelText_;
    [SerializeField] private GameObject[] levelUpCheck_;
    [SerializeField] private GameObject[] levelUpArrow_;
    [SerializeField] private Text[] levelUpGetGem_;
    [SerializeField] private Image levelUpgageImage_;
    [SerializeField] private GameObject[] rewardObject_;
    [SerializeField] private Text rewardGameCoin_;

    /// <summary>
    /// Set by InitLevelUP and read by OnClickConfirm. Gold is non-zero only when the level adds no
    /// incubators and no tracks. Gem is non-zero only when a milestone in the list equals the
    /// current level.
    /// </summary>
    private double rewardGem_;
    private double rewardGold_;

    public void InitLevelUP(bool _reservation = false)
    {
        // When reserved, the panel stays inactive but its contents are still filled, ready to be
        // activated later.
        gameObject.SetActive(!_reservation);
        transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME).SetEase(GameManager.Instance_.GetAnimationCurve);

        playerLevel_.text = GameDataManager.Instance.CurrentPlayerLevel.ToString();
        Defines.PlayerLevelData _prevLevData = GameDataManager.Instance.PlayerPrevLevelData();
        Defines.PlayerLevelData _currentLevData = GameDataManager.Instance.GetPlayerCurrentLevelData();

        int _incubatorUp = _currentLevData.IncubatorCount_ - _prevLevData.IncubatorCount_;
        int _trackUp = _currentLevData.trackCount_ - _prevLevData.trackCount_;
        for(int i = 0; i < rewardObject_.Length; i++)
        {
            rewardObject_[i].SetActive(false);
        }
        
        rewardGold_ = 0;
        // Reward icon index: 3 when both incubators and tracks increase, 1 for incubators only, 2
        // for tracks only, and 0 (a plain gold reward) when neither increases. Only case 0 sets
        // the gold amount.
        if(_incubatorUp > 0 && _trackUp > 0)
        {
            rewardObject_[3].SetActive(true);
        }
        else if(_incubatorUp > 0 && _trackUp == 0)
        {
            rewardObject_[1].SetActive(true);
        }
        else if(_incubatorUp == 0 && _trackUp > 0)
        {
            rewardObject_[2].SetActive(true);
        }
        else
        {
            rewardObject_[0].SetActive(true);
            string _goldTypeStirng = string.Empty;
            string _result = Utils.TranslateGoldWrite(_currentLevData.levelUpReward_, ref _goldTypeStirng);
            rewardGameCoin_.text = _result + _goldTypeStirng;
            rewardGold_ = _currentLevData.levelUpReward_;
        }
        
        rewardGem_ = 0;
        // Assumes the list has at least as many entries as levelText_, since it is indexed by the
        // same i.
        List<Defines.PlayerLevelData> _data = GameDataManager.Instance.GetPlayerGemRewardList();
        for (int i = 0; i < levelText_.Length; i++)
        {
            levelText_[i].text = string.Format("lv. {0}", _data[i].accountLv_);

            bool _levelUpCheck = false;
            // The arrow marks a milestone that is the current level or up to two levels above it,
            // or any future milestone whose level ends in 3 (13, 23, ...). At level 21, milestones
            // 21, 22, 23 and 33 get arrows.
            if ((_data[i].accountLv_ - GameDataManager.Instance.CurrentPlayerLevel >= 0 && _data[i].accountLv_ - GameDataManager.Instance.CurrentPlayerLevel < 3) ||
                (_data[i].accountLv_ >= GameDataManager.Instance.CurrentPlayerLevel && _data[i].accountLv_ % 10 == 3))
            {
                _levelUpCheck = true;
            }
            levelUpArrow_[i].SetActive(_levelUpCheck);

            bool _levelUpGem = false;
            // Milestones below the current level are shown as already reached.
            if (_data[i].accountLv_ < GameDataManager.Instance.CurrentPlayerLevel)
            {
                _levelUpGem = true;
            }
            levelUpCheck_[i].SetActive(_levelUpGem);
            
            bool _levelUpGet = false;
            // Only a milestone equal to the current level shows its "+N" gem label and sets the
            // gem reward. If several entries matched, the last one would win.
            if (_data[i].accountLv_ == GameDataManager.Instance.CurrentPlayerLevel)
            {
                _levelUpGet = true;
                levelUpGetGem_[i].text = string.Format("+{0:0}", _data[i].maxOffReward_);
                rewardGem_ = _data[i].maxOffReward_;
            }
            
            levelUpGetGem_[i].transform.parent.gameObject.SetActive(_levelUpGet);
        }
        
        if (GameDataManager.Instance.CurrentPlayerLevel < 50)
        {
            // Below level 50 the gauge is (level % 10 - 3) / 6. Level 26 gives 3/6 = 0.5 and level
            // 29 gives 1. Values below 0 come out as a negative amount, which Image clamps to 0.
            float _gageAmount = GameDataManager.Instance.CurrentPlayerLevel % 10 - 3;
            levelUpgageImage_.fillAmount = _gageAmount / 6.0f; 
        }
        else
        {
            levelUpgageImage_.fillAmount = 1.0f;
        }
    }

    /// <summary>
    /// Hides the panel, then after 0.25 s stores the pending amount on the data manager and opens
    /// the matching reward popup. Gold uses the ENERGY reward type. When there is both gold and
    /// gem, the gold popup opens and the gem popup is queued through the reservation call. With
    /// neither reward, the common popup closes at once.
    /// </summary>
    public void OnClickConfirm()
    {
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_close");
        if (rewardGold_ > 0 && rewardGem_ == 0)
        {
            gameObject.SetActive(false);
            DOTween.Sequence().AppendInterval(0.25f).OnComplete(delegate
            {
                GameDataManager.Instance.ReservationGold = rewardGold_;
                GameUIManager.Instance_.CommonGoodsRewardPopup(REWARD_TYPE.ENERGY, rewardGold_);
            });
        }
        else if (rewardGem_ > 0 && rewardGold_ == 0)
        {
            gameObject.SetActive(false);
            DOTween.Sequence().AppendInterval(0.25f).OnComplete(delegate
            {
                GameDataManager.Instance.ReservationGem = rewardGem_;
                GameUIManager.Instance_.CommonGoodsRewardPopup(REWARD_TYPE.GEM, rewardGem_);
            });
        }
        else if (rewardGold_ > 0 && rewardGem_ > 0)
        {
            gameObject.SetActive(false);
            DOTween.Sequence().AppendInterval(0.25f).OnComplete(delegate
            {
                GameDataManager.Instance.ReservationGold = rewardGold_;
                GameUIManager.Instance_.CommonGoodsRewardPopup(REWARD_TYPE.ENERGY, rewardGold_);

                GameDataManager.Instance.ReservationGem = rewardGem_;
                GameUIManager.Instance_.CommonReservationGoodsRewardPopup(REWARD_TYPE.GEM, rewardGem_);
            });
        }
        else
        {
            GameUIManager.Instance_.CloseCommonPopup();
        }

        // Runs on every confirm. After the same 0.25 s delay it offers the review popup, but only
        // from level 4 up, when no review was recorded, and when this level gave no gem.
        DOTween.Sequence().AppendInterval(0.25f).OnComplete(delegate
        {
            if (GameDataManager.Instance.CurrentPlayerLevel >= 4 && !GameDataManager.Instance.IsReview && rewardGem_ == 0)
            {
                GameUIManager.Instance_.ViewReviewPopup();
            }
        });
    }
}
