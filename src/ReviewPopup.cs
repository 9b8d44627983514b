using UnityEngine;
using DG.Tweening;
using Defines;

/// <summary>
/// 리뷰 팝업 처리.
/// 마켓으로 유도.
/// </summary>
public class ReviewPopup : MonoBehaviour
{
	/// <summary>
	/// 팝업 키기.
	/// </summary>
	public void ReviewOpen()
	{
		this.gameObject.SetActive(true);
		this.transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME).SetEase(GameManager.Instance_.GetAnimationCurve);
	}

	/// <summary>
	/// 리뷰에 따른 마켓 이동 처리.
	/// </summary>
	public void OnClickReivew()
	{
		this.gameObject.SetActive(false);
		switch (Application.platform)
		{
			// On iOS nothing opens, but the review is still marked as done.
			case RuntimePlatform.IPhonePlayer:
				break;
			default:
				Application.OpenURL("market://details?id=com.obberex.merge.zombie.transit.idle.tycoon");
				break;
		}
		// Marking the review as done, whether the player rates or declines, keeps the prompt from
		// showing again. "Later" leaves it unmarked.
		GameDataManager.Instance.SetReviewOK();
	}

	/// <summary>
	/// 나중에 버튼 클릭.
	/// </summary>
	public void OnClickLater()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 리뷰 안함 클릭.
	/// </summary>
	public void OnClickReviewNo()
	{
		this.gameObject.SetActive(false);
		GameDataManager.Instance.SetReviewOK();
	}

	/// <summary>
	/// Press and release handlers toggle a pressed-state overlay object.
	/// </summary>
	public void OnClickBtnDown(GameObject _gameObject)
	{
		_gameObject.SetActive(true);
	}

	public void OnClickBtnUp(GameObject _gameObject)
	{
		_gameObject.SetActive(false);
	}
}
