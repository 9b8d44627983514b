/*
 * Hosts the shared popup container and routes show requests to its panels: free upgrade, level-up,
 * unlocked, offline reward, speed-up, notice and information. Most show methods hide the panels,
 * enable the container and background, then initialise one panel. Level-up and unlocked requests
 * that arrive while the container is already open are prepared hidden and queued in
 * reservationPopupList_. OnClickClose shows the queued panels one at a time and closes the
 * container only once the queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Defines;

public class CommonPopup : MonoBehaviour
{
    [SerializeField] private GameObject popupBackground_;
    [SerializeField] private CommonFreeUpgrade freeUpgrade_;
    [SerializeField] private CommonLevelup levelUp_;
    [SerializeField] private CommonUnlocked unlocked_;
    [SerializeField] private CommonOfflineReward offlineReward_;
    [SerializeField] private CommonSpeedup speedUp_;
    [SerializeField] private CommonNotice notice_;
    [SerializeField] private CommonInformation information_;

    /// <summary>
    /// First-in, first-out queue of panels that are already filled but hidden, waiting for the
    /// current one to close.
    /// </summary>
    private List<GameObject> reservationPopupList_ = new List<GameObject>();
    
    private void Start()
    {
        reservationPopupList_.Clear();
    }

    /// <summary>
    /// Hides every panel except the notice, which manages its own visibility and can sit over any
    /// of them.
    /// </summary>
    private void CommonPopupInit()
    {
        freeUpgrade_.gameObject.SetActive(false);
        levelUp_.gameObject.SetActive(false);
        offlineReward_.gameObject.SetActive(false);
        speedUp_.gameObject.SetActive(false);
        unlocked_.gameObject.SetActive(false);
        information_.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns whether the free-upgrade panel accepted the slot. The panel is shown and tracked
    /// only when it did, and the container itself is not activated here.
    /// </summary>
    public bool CommonPopupFreeUpgrade(StandBySlot _currentSlot)
    {
        CommonPopupInit();
        
        if (freeUpgrade_.FreeUpgradeInfoUpdate(_currentSlot))
        {
            string _tracking = string.Format("D{0:0}_Upgrade_Ads_View", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(_tracking);

            freeUpgrade_.gameObject.SetActive(true);
            return true;
        }

        return false;
    }

    public void CommonUnlocked(Defines.ActorData _data)
    {
        // An open container means another panel is visible, so this one is filled while inactive
        // and queued for OnClickClose.
        if (gameObject.activeSelf)
        {
            unlocked_.InitUnlocked(_data, true);
            reservationPopupList_.Add(unlocked_.gameObject);
        }
        else
        {
            popupBackground_.SetActive(true);
            CommonPopupInit();
            gameObject.SetActive(true);
            unlocked_.InitUnlocked(_data, false);
        }
    }

    public void CommonInformation()
    {
        popupBackground_.SetActive(true);
        CommonPopupInit();
        gameObject.SetActive(true);
        information_.UpdateInformation();
    }

    public void CommonPopupNotice(string _noti)
    {
        notice_.NoticeOption(_noti);
    }

    public void CommonSpeedUP()
    {
        popupBackground_.SetActive(true);
        CommonPopupInit();
        gameObject.SetActive(true);
        popupBackground_.SetActive(true);
        speedUp_.gameObject.SetActive(true);
        speedUp_.transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME).SetEase(GameManager.Instance_.GetAnimationCurve);
        
        // During the guide, step 11 advances to the next guide page when speed-up opens.
        if(GameDataManager.Instance.IsGuide && GameDataManager.Instance.GuideStep == 11)
        {
            GameUIManager.Instance_.GetPlayGuidePopup.Phase2SecondPageOpen();
        }
    }

    public void LevelUP()
    {
        if(gameObject.activeSelf)
        {
            levelUp_.InitLevelUP(true);
            reservationPopupList_.Add(levelUp_.gameObject);
        }
        else
        {
            popupBackground_.SetActive(true);
            CommonPopupInit();
            gameObject.SetActive(true);
            levelUp_.InitLevelUP();
        }
    }

    /// <summary>
    /// Unlike the other show methods, this one does not touch the background object.
    /// </summary>
    public void OfflineReward(double _totalSec)
    {
        CommonPopupInit();
        gameObject.SetActive(true);
        offlineReward_.UpdateOfflineReward(_totalSec);
    }
    
    /// <summary>
    /// Press and release handlers that show and hide whatever object is passed in.
    /// </summary>
    public void OnClickBtnDown(GameObject _gameObject)
    {
        _gameObject.SetActive(true);
    }

    public void OnClickBtnUp(GameObject _gameObject)
    {
        _gameObject.SetActive(false);
    }

    public void OnClickClose()
    {
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_close");
        // With panels queued, the current panel is hidden and, 0.2 s later, the oldest queued
        // panel is shown with the scale tween and removed from the queue. The container stays
        // open.
        if (reservationPopupList_.Count > 0)
        {
            CommonPopupInit();
            DOTween.Sequence().AppendInterval(0.2f).OnComplete(delegate 
            {
                reservationPopupList_[0].SetActive(true);
                reservationPopupList_[0].transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME).SetEase(GameManager.Instance_.GetAnimationCurve);
                reservationPopupList_.RemoveAt(0);
            });
        }
        else
        {
            // Checked before CommonPopupInit hides the panels, so it still reflects whether the
            // unlocked panel was the one being closed. Guide steps 2 and 4 advance the guide, and
            // max grades 7 and 8 open further UI.
            if (unlocked_.gameObject.activeSelf)
            {
                if(GameDataManager.Instance.GuideStep == 2)
                {
                    GameUIManager.Instance_.GetPlayGuidePopup.GuideThirdPage();
                }
                else if (GameDataManager.Instance.GuideStep == 4)
                {
                    GameUIManager.Instance_.GetPlayGuidePopup.GuideFourthPage6();
                }

                if (GameDataManager.Instance.CurrentMaxActorGrade == 7)
                {
                    GameUIManager.Instance_.QuestNSlotOpen();
                }
                else if (GameDataManager.Instance.CurrentMaxActorGrade == 8)
                {
                    GameUIManager.Instance_.RankLockOpen();
                }
            }

            GameUIManager.Instance_.UpdateBottomQuickBuy();
            popupBackground_.SetActive(false);
            gameObject.SetActive(false);
            CommonPopupInit();

            // Set by the speed-up panel after a successful boost.
            if (GameDataManager.Instance.speedUpBottom_)
            {
                GameUIManager.Instance_.NoticeBottomAction(0);
            }
        }
    }
}
