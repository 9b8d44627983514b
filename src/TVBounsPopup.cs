/*
 * Runs a TV bonus popup: opening picks a random index, stores it as the reward and shows only the
 * matching screen object. The player claims with a rewarded ad or 3 gems; both paths hide the
 * popup, log an event and call TVReward, which opens the matching reward popup 0.25 s later. The
 * random index is cast to TV_BONUS, so screenReward_ must follow the enum order, and any index of
 * 3 or more falls to the golden tube branch.
 */
using UnityEngine;
using Defines;
using DG.Tweening;
using UnityEngine.UI;

using System;

// TV 보너스 팝업
public class TVBounsPopup : MonoBehaviour
{
    /// <summary>
    /// The order must match screenReward_, because the random screen index is cast straight to this
    /// enum.
    /// </summary>
    enum TV_BONUS
    {
        EARNING,
        GOLDEN_TUBE,
        SPEED
    };

    [SerializeField]
    private GameObject[] screenReward_;

    private TV_BONUS tvReward_;

    public void TVBonusOpen()
    {
        gameObject.SetActive(true);

        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Tvads_popup");
        transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME).SetEase(GameManager.Instance_.GetAnimationCurve);

        // The integer Range excludes its maximum, so with three screens each reward has a 1 in 3
        // chance.
        int selectNum = UnityEngine.Random.Range(0, screenReward_.Length);
        tvReward_ = (TV_BONUS)selectNum;

        for (int i = 0; i < screenReward_.Length; i++)
        {
            bool isActive = false;
            if (i == selectNum)
            {
                isActive = true;
            }

            screenReward_[i].SetActive(isActive);
        }
    }

    /// <summary>
    /// 팝업창 닫기
    /// </summary>
    public void OnClickClose()
    {
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_close");
        gameObject.SetActive(false);
    }

    public void OnClickAdsTVBonus()
    {
        if(TORREREN_AppHelper.Instance.isVideoAdsAble)
        {
            TORREREN_AppHelper.Instance.ShowRewardedAds(_result => {
                // A failed or skipped ad leaves the popup open and grants nothing.
                if (_result)
                {
                    gameObject.SetActive(false);
                    if (GameDataManager.Instance.CurrentMaxActorGrade >= 7)
                    {
                        GameDataManager.Instance.CurrentAchievement.dailyCount_[1] += 1;
                    }
                    string eventTitle = string.Format("D{0:0}_TV_Ads", GameDataManager.Instance.RetentionCount);
                    StateManager.instance_.TrackingEvent(eventTitle, "TV_Ads", 1);
                    TVReward();
                }
            });
        }
    }

    /// <summary>
    /// Gem 결제 확인
    /// </summary>
    public void OnClickGemTVBonus()
    {
        // Below 3 gems the tap does nothing and no message is shown.
        if (GameDataManager.Instance.CurrentPlayerGem >= 3)
        {
            gameObject.SetActive(false);

            string eventTitle = string.Format("D{0:0}_TV_Ads", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(eventTitle, "TV_Ads", 2);

            GameUIManager.Instance_.CurrentGemUpdate(GameDataManager.Instance.CurrentPlayerGem,
                            GameDataManager.Instance.CurrentPlayerGem - 3);
            GameDataManager.Instance.CurrentPlayerGem -= 3;

            TVReward();
        }
    }

    private void TVReward()
    {
        // Logs 1 for speed, 3 for earnings and 2 for golden tube, then opens the reward popup 0.25
        // s later, after this popup has been hidden.
        if (tvReward_ == TV_BONUS.SPEED)
        {
            string eventTitle = string.Format("D{0:0}_TV_Reward", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(eventTitle, "TV_Reward", 1);
            DOTween.Sequence().AppendInterval(0.25f)
                .OnComplete(() =>
                {
                    GameUIManager.Instance_.CommonRewardPopup(Defines.REWARD_TYPE.SPEED);
                });
        }
        else if (tvReward_ == TV_BONUS.EARNING)
        {
            string eventTitle = string.Format("D{0:0}_TV_Reward", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(eventTitle, "TV_Reward", 3);
            DOTween.Sequence().AppendInterval(0.25f)
                .OnComplete(() =>
                {
                    GameUIManager.Instance_.CommonRewardPopup(Defines.REWARD_TYPE.EARNINGS);
                });
        }
        else
        {
            // This branch covers GOLDEN_TUBE and any value outside the enum.
            string eventTitle = string.Format("D{0:0}_TV_Reward", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(eventTitle, "TV_Reward", 2);
            DOTween.Sequence().AppendInterval(0.25f)
                .OnComplete(() =>
                {
                    GameUIManager.Instance_.CommonRewardPopup(Defines.REWARD_TYPE.GOLDEN_TUBE);
                });
        }
    }
}
