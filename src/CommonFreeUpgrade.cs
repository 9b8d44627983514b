/*
 * Shows a popup with a slot's current actor beside the actor of the next grade, and lets the
 * player buy that upgrade with a rewarded ad or 3 gems. FreeUpgradeInfoUpdate must run first. It
 * stores the slot and the next-grade data that CommonActionPopup later applies. Both payment
 * handlers end in CommonActionPopup, which stamps the upgrade time, upgrades the slot's actor,
 * swaps the upgrade buttons for the confirm button and closes the shop popup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// 무료 업그레이드 관련 설명 팝업 클래스
public class CommonFreeUpgrade : MonoBehaviour
{
   [SerializeField] private Text[] actorNameText_;
   [SerializeField] private Image[] actorImageSprite_;
   [SerializeField] private Animator freeUpgradeAni_;
   [SerializeField] private GameObject[] hideObject_;
   [SerializeField] private GameObject[] btnUpgradeGroup_;
   [SerializeField] private GameObject btnConfirm_;
   [SerializeField] private Image[] gageField_;
   private StandBySlot generateSlot_;
   private Defines.ActorData nextActorData_;
   
   public bool FreeUpgradeInfoUpdate( StandBySlot _slot )
   {
      generateSlot_ = _slot;
      actorNameText_[0].gameObject.SetActive(true);
      actorImageSprite_[0].color = Color.white;
      actorNameText_[1].gameObject.SetActive(false);

      for (int i = 0; i < hideObject_.Length; i++)
      {
         hideObject_[i].SetActive(false);
      }
      actorNameText_[0].transform.localPosition = Vector3.zero;
      actorNameText_[0].text = generateSlot_.ActorObject.ActorInfo.actorName_;
      actorImageSprite_[0].sprite = generateSlot_.ActorObject.ActorSprite;
      
      // Looks up data for one grade above the current actor. A null result returns false before
      // the gauges, buttons and opening tween are set, so the caller should not show the popup in
      // that case.
      nextActorData_ = GameDataManager.Instance.GetActorInformationData( generateSlot_.ActorObject.ActorInfo.grade_ + 1);
      
      if (nextActorData_ == null)
      {
         return false;
      }
      actorNameText_[1].text = nextActorData_.actorName_;
      actorImageSprite_[1].sprite = ResourcesManager.Instance.GetSpriteResources(nextActorData_.spriteName_)[0];
      
      // Speed gauge: a track_Time_ of 2 gives 1 / 2 * 0.4 = 0.2.
      gageField_[0].fillAmount = 1.0f / nextActorData_.track_Time_ * 0.4f;
      // Grade gauge: grade 10 gives 10 * 0.02 = 0.2.
      gageField_[1].fillAmount = nextActorData_.grade_ * 0.02f;
      // The animator stays off while the scale tween runs and starts "Con_FreeUp" only when the
      // tween completes.
      freeUpgradeAni_.enabled = false;
      transform.DOScale(Defines.CommonValue.DIRECTION_POPUP_SCALE, Defines.CommonValue.DIRECTION_POPUP_TIME).SetEase(GameManager.Instance_.GetAnimationCurve).OnComplete(() =>
      {
         freeUpgradeAni_.enabled = true;
         freeUpgradeAni_.Play("Con_FreeUp");
      });

      for (int i = 0; i < btnUpgradeGroup_.Length; i++)
      {
         btnUpgradeGroup_[i].SetActive(true);
      }
      btnConfirm_.SetActive(false);
      return true;
   }

   public void OnClickAdsUpgrade()
   {
      // If no video ad is available, or the ad reports failure, no upgrade happens.
      if( TORREREN_AppHelper.Instance.isVideoAdsAble )
      {
         TORREREN_AppHelper.Instance.ShowRewardedAds( ( bool _result ) =>
         {
            if( _result )
            {
               // RetentionCount 3 produces the key "D3_Upgrade_Ads_Click".
               string dailyMissionTextKey = string.Format("D{0:0}_Upgrade_Ads_Click", GameDataManager.Instance.RetentionCount);
               StateManager.instance_.TrackingEvent(dailyMissionTextKey);
               if( GameDataManager.Instance.CurrentMaxActorGrade >= 7 )
               {
                  GameDataManager.Instance.CurrentAchievement.dailyCount_[1]++;
               }
               CommonActionPopup();
            }
         } );
      }
   }

   public void OnClickUseGemUpgrade()
   {
      if( GameDataManager.Instance.CurrentPlayerGem >= 3.0d )
      {
         // The gem display gets the old and new totals before the stored gem count is reduced.
         GameUIManager.Instance_.CurrentGemUpdate( GameDataManager.Instance.CurrentPlayerGem,
            GameDataManager.Instance.CurrentPlayerGem - 3.0d );
         GameDataManager.Instance.CurrentPlayerGem -= 3.0d;
         CommonActionPopup();
      }
      else
      {
         GameUIManager.Instance_.NoneEmptySlotUI("Not enough gems.");
      }
   }
   private void CommonActionPopup()
   {
      GameDataManager.Instance.freeUpgradeTime_ = Time.time;
      GameUIManager.Instance_.UpdateBottomQuickBuy();
      // Applies the nextActorData_ stored by the last FreeUpgradeInfoUpdate call to the slot's
      // actor.
      generateSlot_.ActorObject.ActorDataUpdate(nextActorData_);
      generateSlot_.ActorObject.ActorGradeSpriteUpdate();
      for(int i = 0; i < btnUpgradeGroup_.Length; i++)
      {
         btnUpgradeGroup_[i].SetActive(false);
      }
      freeUpgradeAni_.Play("Con_FreeUp_01");
      btnConfirm_.SetActive(true);
      GameUIManager.Instance_.CloseShopPopup();
   }
}
