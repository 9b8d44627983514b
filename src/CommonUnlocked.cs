using System.Collections.Generic;
using DG.Tweening;
using Defines;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Popup shown when a character grade is unlocked, showing the previous grade, the new one, its
/// gauges and any unlock reward.
/// </summary>
public class CommonUnlocked : MonoBehaviour
{
    #region References

    [SerializeField]
    private Image[] currentImage_;
    [SerializeField]
    private Text unlockName_;
    [SerializeField]
    private Image nextImage_;
    [SerializeField]
    private Image[] gageField_;
    [SerializeField]
    private GameObject rewardObj_;
    [SerializeField]
    private Text rewardText_;
    [SerializeField]
    private GameObject mergeAni_;
    [SerializeField]
    private GameObject[] closeBtnGroup_;

    #endregion

    private Queue<ActorData> reservedData_ = new Queue<ActorData>();

    private void OnEnable()
    {
        // A reserved popup shown again by CommonPopup is set up with its own grade.
        if (reservedData_.Count > 0)
            InitUnlocked(reservedData_.Dequeue());
    }

    public void InitUnlocked(ActorData _data, bool _reservation = false)
    {
        // Only grades 2 and 3 send a first-unlock analytics event, once, when the popup shows;
        // other grades send nothing.
        if (_data.grade_ == 2 && false == _reservation)
        {
            StateManager.instance_.TrackingEvent("D0_Guide_FirstUnlocked_2Lv");
        }
        else if(_data.grade_ == 3 && false == _reservation)
        {
            StateManager.instance_.TrackingEvent("D0_Guide_FirstUnlocked_3Lv");
        }

        // A reserved unlock waits for the popup to show again, leaving an open popup as it is.
        if (_reservation)
        {
            reservedData_.Enqueue(_data);
            return;
        }
        gameObject.SetActive(true);

        mergeAni_.SetActive(false);
        rewardObj_.SetActive(false);

        // The merge animation only turns on once the scale-in tween completes, so it never plays
        // while the popup is still growing.
        transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME).SetEase(GameManager.Instance_.GetAnimationCurve).OnComplete(() => 
        {
            mergeAni_.SetActive(true);
        });

        CloseBtnVisible(false);
        
        // Reads grade - 1 before the null check on _data below, so _data must not be null here.
        ActorData preData = GameDataManager.Instance.GetActorInformationData(_data.grade_ - 1);

        for (int i = 0; i < currentImage_.Length; i++)
        {
            currentImage_[i].sprite = ResourcesManager.Instance.GetSpriteResources(preData.spriteName_)[0];
        }
        nextImage_.gameObject.SetActive(false);
        if (_data != null && ResourcesManager.Instance.GetSpriteResources(_data.spriteName_) != null)
        {
            nextImage_.gameObject.SetActive(true);
            nextImage_.sprite = ResourcesManager.Instance.GetSpriteResources(_data.spriteName_)[0];
        }
        // Speed gauge is inversely proportional to track time, e.g. track_Time_ 2 gives 1/2 * 0.4
        // = 0.2 fill.
        gageField_[0].fillAmount = 1f / _data.track_Time_ * 0.4f;
        // Grade gauge grows 0.02 per grade, so grade 10 fills 0.2 and grade 50 fills the bar.
        gageField_[1].fillAmount = _data.grade_ * 0.02f;
        unlockName_.text = _data.actorName_;

        if(_data.unlockedReward_ > 0)
        {
            rewardObj_.SetActive(true);
            // TranslateGoldWrite returns the number part and writes the unit suffix into unit;
            // both are joined for display.
            string unit = string.Empty;
            string rewardStr = Utils.TranslateGoldWrite(_data.unlockedReward_, ref unit);
            rewardText_.text = rewardStr + unit;
        }

        // Close buttons stay hidden for one second after opening so the popup is not dismissed
        // before it is seen.
        DOTween.Sequence().AppendInterval(1.0f).OnComplete(() => 
        {
            CloseBtnVisible(true);
        });
    }

    private void CloseBtnVisible(bool _active)
    {
        for (int i = 0; i < closeBtnGroup_.Length; i++)
        {
            closeBtnGroup_[i].SetActive(_active);
        }
    }
}
