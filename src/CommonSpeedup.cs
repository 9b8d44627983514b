/*
 * Drives the speed-up panel. Each frame, Update reads the remaining time bonus from the data
 * manager and shows it as a countdown and a gauge. The two buttons buy the boost, either through a
 * rewarded ad or for 3 gems. Both then ask the data manager to apply the bonus and, if it reports
 * success, push the new ratio to the actors and the per-second gold display. Both set
 * speedUpBottom_, which CommonPopup reads when the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Defines;

public class CommonSpeedup : MonoBehaviour
{
    [SerializeField] private Text speedUpText_;
    [SerializeField] private Image speedUpGage_;
    [SerializeField] private RectTransform speedGageEffect_;

    private void Update()
    {
        System.TimeSpan _timeBonus = GameDataManager.Instance.TimeBonusUpdate();
        if (_timeBonus.TotalSeconds > 0)
        {
            // Only the minute and second components are shown, so any whole hours are not
            // displayed. The gauge is full at 1800 s: 900 s left shows "15:00" at half fill.
            speedUpText_.text = string.Format("{0:00}:{1:00}", _timeBonus.Minutes, _timeBonus.Seconds);
            speedUpGage_.fillAmount = (float)(_timeBonus.TotalSeconds / 1800.0);
            if (!speedGageEffect_.gameObject.activeSelf)
            {
                speedGageEffect_.gameObject.SetActive(true);
            }
        }
        else
        {
            speedUpText_.text = string.Format("{0:00}:{1:00}",0,0);
            speedUpGage_.fillAmount = 0;
            speedGageEffect_.gameObject.SetActive(false);
        }

        // The glow marker follows the filled end of the gauge, ending at x = 0 when the bonus has
        // run out.
        float _xGage = speedUpGage_.rectTransform.sizeDelta.x * speedUpGage_.fillAmount;
        speedGageEffect_.anchoredPosition3D = new Vector3(_xGage, speedGageEffect_.transform.localPosition.y, speedGageEffect_.transform.localPosition.z);
    }

    public void OnClickAds()
    {
        if (TORREREN_AppHelper.Instance.isVideoAdsAble)
        {
            TORREREN_AppHelper.Instance.ShowRewardedAds((bool _result) => {
                if (_result)
                {
                    string _tracking = string.Format("D{0:0}_Speedx2_Ads", GameDataManager.Instance.RetentionCount);
                    StateManager.instance_.TrackingEvent(_tracking, "Speedx2", 1);

                    // The actor ratio and gold display are refreshed only when ActorBonusTimeRatio
                    // returns true. speedUpBottom_ is set after any successful ad either way.
                    if (GameDataManager.Instance.ActorBonusTimeRatio())
                    {
                        if (GameDataManager.Instance.CurrentMaxActorGrade >= 7)
                        {
                            GameDataManager.Instance.CurrentAchievement.dailyCount_[1]++;
                        }

                        GameManager.Instance_.ActorTimeRatioConfirm();
                        GameUIManager.Instance_.CurrnetSecGoldRatio();
                    }
                    GameDataManager.Instance.speedUpBottom_ = true;
                }
            });
        }
    }

    public void OnClickUseGem()
    {
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_open");
        // Costs 3 gems, deducted after the gem display animates from the old to the new count.
        if(GameDataManager.Instance.CurrentPlayerGem >= 3)
        {
            GameUIManager.Instance_.CurrentGemUpdate(GameDataManager.Instance.CurrentPlayerGem, GameDataManager.Instance.CurrentPlayerGem - 3);
            GameDataManager.Instance.CurrentPlayerGem -= 3;
            
            string _tracking = string.Format("D{0:0}_Speedx2_Ads", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(_tracking, "Speedx2", 2);

            if (GameDataManager.Instance.ActorBonusTimeRatio())
            {
                GameManager.Instance_.ActorTimeRatioConfirm();
                GameUIManager.Instance_.CurrnetSecGoldRatio();
            }
            GameDataManager.Instance.speedUpBottom_ = true;

            // During the guide, step 12 closes the speed-up guide page that step 11 opened in
            // CommonPopup.CommonSpeedUP.
            if (GameDataManager.Instance.IsGuide && GameDataManager.Instance.GuideStep == 12)
            {
                GameUIManager.Instance_.GetPlayGuidePopup.Phase2SecondPageEnd();
            }
        }
        else
        {
            GameUIManager.Instance_.NoneEmptySlotUI("Not enough gems.");
        }
    }
}
