/*
 * Shows the offline earnings popup and pays it out in one of three ways. UpdateOfflineReward
 * computes the base gold from the actors on the track and stores it in a field. Each button
 * handler then scales that stored amount: doubled after a completed rewarded ad, tripled for 3
 * gems, or left as is on close. It closes the common popup and starts the flying-energy effect
 * with the result after 0.25 s.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Defines;

public class CommonOfflineReward : MonoBehaviour
{
    [SerializeField] private Text rewardGoldText_;

    private double rewardGold_;

    /// <summary>
    /// Gold is the sum over track actors of their per-second energy times the offline seconds. Two
    /// actors at 5 and 10 per second over 60 s give 900.
    /// </summary>
    public void UpdateOfflineReward(double _totalSec)
    {
        string _retention = string.Format("D{0:0}_Offline_Reward_View", GameDataManager.Instance.RetentionCount);
        StateManager.instance_.TrackingEvent(_retention);

        gameObject.SetActive(true);
        transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME).SetEase(GameManager.Instance_.GetAnimationCurve);

        rewardGold_ = 0;
        List<Actor> _track = GameManager.Instance_.CurrentTrackActor;
        for(int i = 0; i < _track.Count; i++)
        {
            rewardGold_ += _track[i].ActorInfo.enegy_Sec_ * _totalSec;
        }

        string _unit = string.Empty;
        string _gold = Utils.TranslateGoldWrite(rewardGold_, ref _unit);
        rewardGoldText_.text = string.Format("+{0}{1}", _gold, _unit);
    }

    public void OnClickAdsReward()
    {
        // Nothing happens when no video ad is available, and the reward is paid only if the ad
        // callback reports success.
        if(TORREREN_AppHelper.Instance.isVideoAdsAble)
        {
            TORREREN_AppHelper.Instance.ShowRewardedAds((bool _result) => {
                if (_result)
                {
                    rewardGold_ *= 2.0d;
                    string _tracking = string.Format("D{0:0}_Offline_Reward_View", GameDataManager.Instance.RetentionCount);
                    StateManager.instance_.TrackingEvent(_tracking, "GetReward", "Watch");
                    // The daily counter at index 1 advances only once the highest actor grade
                    // reaches 7.
                    if (GameDataManager.Instance.CurrentMaxActorGrade >= 7)
                    {
                        GameDataManager.Instance.CurrentAchievement.dailyCount_[1]++;
                    }
                    GameUIManager.Instance_.CloseCommonPopup();
                    DOTween.Sequence().AppendInterval(0.25f).OnComplete(delegate
                    {
                        GameUIManager.Instance_.StartEffectFlyingEnegry(rewardGold_);
                    });
                }
            });
        }
    }

    public void OnClickGemReward()
    {
        // Requires at least 3 gems. The gem display is animated from the old to the new count
        // before the stored count is lowered.
        if (GameDataManager.Instance.CurrentPlayerGem >= 3)
        {
            GameUIManager.Instance_.CurrentGemUpdate(GameDataManager.Instance.CurrentPlayerGem, GameDataManager.Instance.CurrentPlayerGem - 3);
            GameDataManager.Instance.CurrentPlayerGem -= 3;

            string _tracking = string.Format("D{0:0}_Offline_Reward_View", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(_tracking, "GetReward", "Gems");
            rewardGold_ *= 3.0d;
            GameUIManager.Instance_.CloseCommonPopup();
            DOTween.Sequence().AppendInterval(0.25f).OnComplete(delegate
            {
                GameUIManager.Instance_.StartEffectFlyingEnegry(rewardGold_);
            });
        }
        else
        {
            GameUIManager.Instance_.NoneEmptySlotUI("Not enough gems.");
        }
    }

    /// <summary>
    /// Pays the unscaled amount.
    /// </summary>
    public void OnClickClose()
    {
        string _tracking = string.Format("D{0:0}_Offline_Reward_View", GameDataManager.Instance.RetentionCount);
        StateManager.instance_.TrackingEvent(_tracking, "GetReward", "Normal");
        GameUIManager.Instance_.CloseCommonPopup();
        DOTween.Sequence().AppendInterval(0.25f).OnComplete(delegate
        {
            GameUIManager.Instance_.StartEffectFlyingEnegry(rewardGold_);
        });
    }
}
