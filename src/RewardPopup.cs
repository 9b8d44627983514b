/*
 * Shows a reward popup for one REWARD_TYPE. Each RewardOpen overload stores the type, plus an
 * actor or an amount where given, then opens the panel and activates the slot for that type.
 * Closing applies the effect of the stored type, then reopens the popup for a queued gem or energy
 * reward added by AddPopupReward. rewardType, rewardGoods_ and the queue persist across opens, so
 * the close handler acts on whatever the last open set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Defines;

/// <summary>
/// 리워드 팝업.
/// </summary>
public class RewardPopup : MonoBehaviour
{
	/// <summary>
	/// Slots by index: 0 gold, 1 golden tube, 2 energy and earnings, 3 and 4 the two warp sizes, 5
	/// gem, 6 discount, 7 working line, 8 actor.
	/// </summary>
	[SerializeField]
	private GameObject[] rewardObject_;

	[SerializeField]
	private Image discountCardColor_;

	[SerializeField]
	private Text[] discountRatioText_;

	[SerializeField]
	private Text discountLevelText_;

	[SerializeField]
	private Text discountDesc_;


	[SerializeField]
	private Image workinglineColor_;

	[SerializeField]
	private Text workinglineLevelText_;

	[SerializeField]
	private Text workinglineDesc_;

	[SerializeField]
	private Text gemCountText_;

	[SerializeField]
	private Text energyCountText_;

	[SerializeField]
	private Text warp4Time_;

	[SerializeField]
	private Text warp1Day_;

	[SerializeField]
	private Image rewardActorImage_;

	[SerializeField]
	private Text rewardActorName_;

	[SerializeField]
	private Image rewardActorEarnings_;

	[SerializeField]
	private Image rewardActorSpeed_;

	/// <summary>
	/// These keep their last values. Only the overloads that take an actor or an amount overwrite
	/// them.
	/// </summary>
	private Defines.ActorData rewardActor_;
	private double rewardGoods_;
	Defines.REWARD_TYPE rewardType = Defines.REWARD_TYPE.EARNINGS;
	private Dictionary<Defines.REWARD_TYPE, double> popupRewardAfter_ = new Dictionary<Defines.REWARD_TYPE, double>();

	public void RewardOpen(Defines.REWARD_TYPE _eType)
	{
		rewardType = _eType;
		CommonOpenPopup();
		RewardTypeDisplayProcess();
	}

	public void RewardOpen(Defines.REWARD_TYPE _eType, Defines.ActorData _data)
	{
		rewardType = _eType;
		rewardActor_ = _data;
		CommonOpenPopup();
		RewardTypeDisplayProcess();
	}

	public void RewardOpen(Defines.REWARD_TYPE _eType, double _count)
	{
		rewardType = _eType;
		rewardGoods_ = _count;
		CommonOpenPopup();
		RewardTypeDisplayProcess();
	}


	private void CommonOpenPopup()
	{
		this.gameObject.SetActive(true);
		SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Reward_popup");
		this.transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME).SetEase(GameManager.Instance_.GetAnimationCurve);
	}

	public void AddPopupReward(Defines.REWARD_TYPE _eType, double _count)
	{
		// Dictionary.Add throws if the type is already queued, so at most one pending popup is
		// allowed per type.
		popupRewardAfter_.Add(_eType, _count);
	}

	public void OnClickBtnDown(GameObject _gameObject)
	{
		_gameObject.SetActive(true);
	}

	public void OnClickBtnUp(GameObject _gameObject)
	{
		_gameObject.SetActive(false);
	}

	/// <summary>
	/// 팝업 닫기.
	/// </summary>
	public void OnClickRewardClose()
	{
		SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_close");
		this.gameObject.SetActive(false);
		// WARP shares the energy path because the display step has already turned its amount into
		// energy.
		if (rewardType == Defines.REWARD_TYPE.WARP || rewardType == Defines.REWARD_TYPE.ENERGY)
		{
			CloseEnegryDirection();
		}
		else if (rewardType == Defines.REWARD_TYPE.GEM)
		{
			CloseGemDirection();
		}
		else if (rewardType == Defines.REWARD_TYPE.GOLD)
		{
			// The gold, earnings and golden tube effects apply only while no slot popup is open.
			if (!GameUIManager.Instance_.IsSlotPopup)
			{
				if (GameDataManager.Instance.ActorBonusTimeRatio())
				{
					GameManager.Instance_.ActorTimeRatioConfirm();
					GameUIManager.Instance_.CurrnetSecGoldRatio();
				}
				GameUIManager.Instance_.NoticeBottomAction(0);
			}
		}
		else if (rewardType == Defines.REWARD_TYPE.EARNINGS)
		{
			if (!GameUIManager.Instance_.IsSlotPopup)
			{
				GameDataManager.Instance.EnergyBonusUpdate(true);
				GameUIManager.Instance_.NoticeBottomAction(1);
			}
		}
		else if (rewardType == Defines.REWARD_TYPE.GOLDEN_TUBE)
		{
			if (!GameUIManager.Instance_.IsSlotPopup)
			{
				GameDataManager.Instance.PlayerGoldenTubeCount += 4;
				GameUIManager.Instance_.NoticeBottomAction(2);
			}
		}
		
		if (popupRewardAfter_.Count > 0)
		{
			double rewardValue = 0;
			if (popupRewardAfter_.TryGetValue(Defines.REWARD_TYPE.GEM, out rewardValue))
			{
				// Reopening from inside Close resets rewardType. If both gem and energy are
				// queued, the energy popup stays queued until the gem one closes.
				RewardOpen(Defines.REWARD_TYPE.GEM, rewardValue);
			}
			else if (popupRewardAfter_.TryGetValue(Defines.REWARD_TYPE.ENERGY, out rewardValue))
			{
				RewardOpen(Defines.REWARD_TYPE.ENERGY, rewardValue);
			}
			// Removes the entry for the type that is current after any reopen, so only the popup
			// just opened leaves the queue. With no reopen, the closing type's entry is removed if
			// it exists.
			popupRewardAfter_.Remove(rewardType);
		}
		if (GameDataManager.Instance.GuideStep == 8)
		{
			GameUIManager.Instance_.GetPlayGuidePopup.GuideNinethPageOpen();
		}
	}

	/// <summary>
	/// 각각의 타입에 따른 보상 팝업 처리.
	/// </summary>
	private void RewardTypeDisplayProcess()
	{
		for (int i = 0; i < rewardObject_.Length; ++i)
		{
			rewardObject_[i].SetActive(false);
		}
		if (rewardType == Defines.REWARD_TYPE.ACTOR)
		{
			rewardObject_[8].SetActive(true);
			rewardActorName_.text = rewardActor_.actorName_;
			rewardActorImage_.sprite = ResourcesManager.Instance.GetSpriteResources(rewardActor_.spriteName_)[0];
			// Example: a track time of 2 gives a speed bar of 0.2, and grade 10 gives an earnings
			// bar of 0.2.
			rewardActorSpeed_.fillAmount = (1f / rewardActor_.track_Time_) * 0.4f;
			rewardActorEarnings_.fillAmount = rewardActor_.grade_ * 0.02f;
		}
		else if (rewardType == Defines.REWARD_TYPE.WORKINGLEVEL)
		{
			if (GameDataManager.Instance.GuideStep == 8)
			{
				GameUIManager.Instance_.GetPlayGuidePopup.GuideEightEnd();
			}
			rewardObject_[7].SetActive(true);
			// Example: a ratio of 1.25 shows "increase 25%". The colour uses level − 1 as index.
			workinglineDesc_.text = string.Format("Working line earnings\nincrease {0:0}%", (GameDataManager.Instance.WorkinglineLevelRatio() - 1f) * 100f);
			workinglineColor_.color = GameManager.Instance_.GetShopItemColor(GameDataManager.Instance.CurrentPlayerWorkingLevel - 1);
			workinglineLevelText_.text = string.Format("lv.{0}", GameDataManager.Instance.CurrentPlayerWorkingLevel);
		}
		else if (rewardType == Defines.REWARD_TYPE.DISCOUNT)
		{
			rewardObject_[6].SetActive(true);
			int currentLevel = GameDataManager.Instance.CurrentPlayerDiscountLevel;
			discountDesc_.text = string.Format("All Zombies {0:0}% off", (1f - GameDataManager.Instance.DiscountLevelRatio()) * 100f);
			discountCardColor_.color = GameManager.Instance_.GetShopItemColor(currentLevel - 1);
			discountLevelText_.text = string.Format("lv.{0}", currentLevel);
			for(int i = 0; i < discountRatioText_.Length; ++i)
			{
				discountRatioText_[i].text = string.Format("{0:0}", (1f - GameDataManager.Instance.DiscountLevelRatio()) * 100f);
			}
			// A one-digit percentage, such as 5 from a ratio of 0.95, uses the layout of text 1.
			// Two digits, such as 20, use the layout of text 0.
			if(discountRatioText_[0].text.Length == 1)
			{
				discountRatioText_[0].transform.parent.gameObject.SetActive(false);
				discountRatioText_[1].transform.parent.gameObject.SetActive(true);
			}
			else
			{
				discountRatioText_[0].transform.parent.gameObject.SetActive(true);
				discountRatioText_[1].transform.parent.gameObject.SetActive(false);
			}
		}
		else if (rewardType == Defines.REWARD_TYPE.GEM)
		{
			rewardObject_[5].SetActive(true);
			gemCountText_.text = string.Format("Gems x {0:0}", rewardGoods_);
		}
		else if (rewardType == Defines.REWARD_TYPE.WARP)
		{
			double maxEnergy = 0;
			// Sums energy per second over every actor on the board and multiplies it by the
			// amount. Example: 5 per second × 14400 gives 72000.
			for(int i = 0;i < GameManager.Instance_.CurrentBoardAllActor.Count; ++i)
			{
				maxEnergy += GameManager.Instance_.CurrentBoardAllActor[i].ActorInfo.enegy_Sec_;

			}
			maxEnergy *= rewardGoods_;
			string unitText = string.Empty;
			var goldText = Utils.TranslateGoldWrite(maxEnergy, ref unitText);
			// The amount passed in, not the resulting energy, chooses between slots 3 and 4.
			if(rewardGoods_ < 20000)
			{
				rewardObject_[3].SetActive(true);
				warp4Time_.text = string.Format("+{0}{1}", goldText, unitText);
			}
			else
			{
				rewardObject_[4].SetActive(true);
				warp1Day_.text = string.Format("+{0}{1}", goldText, unitText);
			}
			// Closing pays the energy shown, not the duration.
			rewardGoods_ = maxEnergy;
		}
		else if (rewardType == Defines.REWARD_TYPE.ENERGY)
		{
			rewardObject_[2].SetActive(true);
			string unitText = string.Empty;
			var goldText = Utils.TranslateGoldWrite(rewardGoods_, ref unitText);
			energyCountText_.text = string.Format("Energy {0}{1}", goldText , unitText);
		}
		else if (rewardType == Defines.REWARD_TYPE.EARNINGS)
		{
			rewardObject_[2].SetActive(true);
			// Earnings reuses the energy slot with fixed text.
			energyCountText_.text = string.Format("Earnings x5 for 60s");
		}
		else if (rewardType == Defines.REWARD_TYPE.GOLD)
		{
			rewardObject_[0].SetActive(true);
		}
		else if (rewardType == Defines.REWARD_TYPE.GOLDEN_TUBE)
		{
			rewardObject_[1].SetActive(true);
		}
	}

	/// <summary>
	/// 에너지 획득 시 처리.
	/// </summary>
	private void CloseEnegryDirection()
	{
		GameUIManager.Instance_.CloseCommonPopup();
		GameUIManager.Instance_.StartEffectFlyingEnegry(rewardGoods_);
	}

	/// <summary>
	/// 젬 획득 시 처리.
	/// </summary>
	private void CloseGemDirection()
	{
		GameUIManager.Instance_.CloseCommonPopup();
		// The flying gem effect starts half a second after the common popup closes, with the
		// amount of this popup even if a queued one reopens it meanwhile.
		double gemCount = rewardGoods_;
		DOTween.Sequence().AppendInterval(0.5f).OnComplete(() =>
		{
			GameUIManager.Instance_.StartEffectFlyingGem(gemCount);
		});
		// At player level 3, closing a gem reward also opens the second guide phase.
		if(GameDataManager.Instance.CurrentPlayerLevel == 3)
		{
			GameUIManager.Instance_.GetPlayGuidePopup.OpenGuidePhase2();
		}
	}
}
