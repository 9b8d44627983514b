/*
 * Shows the ranking popup. Each open submits the player's total gold as best score. If no rows
 * exist and no request is pending, it then asks once for the top 100. The reply fills the player's
 * own rank, name and score and creates one RankItem per entry in the top list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Defines;

/// <summary>
/// 랭킹 팝업.
/// </summary>
public class RankPopup : MonoBehaviour
{
	[SerializeField]
	private RankItem rankResources_;

	[SerializeField]
	private RectTransform itemParent_;

	[SerializeField]
	private Text myRank_;

	[SerializeField]
	private Text myName_;

	[SerializeField]
	private Text myRankGold_;

	/// <summary>
	/// Set before the request and cleared in the callback whatever the result, so a second open
	/// while loading sends no new request. A failed request leaves the list empty, so the next open
	/// tries again.
	/// </summary>
	private bool isRankDownload_ = false;
	private List<RankItem> rankItemList_ = new List<RankItem>();

	/// <summary>
	/// 랭킹 팝업이 열리는 경우 처리.
	/// </summary>
	public void RankOpen()
	{
		GOS_AppHelper.Instance.Rank_BestUpdate(GameDataManager.Instance.TotalPlayerGold.ToString(), null);

		this.transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME).SetEase(GameManager.Instance_.GetAnimationCurve);
		if (rankItemList_.Count != 0 || isRankDownload_)
			return;
		isRankDownload_ = true;

		GOS_AppHelper.Instance.Rank_ListRealtimeByCount(100, (_result, _data) =>
		{
			if (_result)
			{
				Dictionary<string, object> parent = _data["data"] as Dictionary<string, object>;
				myName_.text = GOS_AppHelper.Instance.GOS_Nickname;
				int localRank = int.Parse(parent["rank"].ToString());
				// A rank of 0, or of 100000 and above, shows a dash.
				if (localRank != 0 && localRank < 100000)
				{
					myRank_.text = string.Format("{0}", localRank);
				}
				else
				{
					myRank_.text = string.Format("-");
				}
				double localScore = double.Parse(parent["accPoint"].ToString());
				string unitText = string.Empty;
				// TranslateGoldWrite returns the number text and sets unitText through ref; the
				// two are joined for display.
				string goldText = Utils.TranslateGoldWrite(localScore, ref unitText);
				myRankGold_.text = goldText + unitText;
				// Without a top key, only the player's own line is filled and no rows are built.
				if (parent.ContainsKey("top"))
				{
					var childList = parent["top"] as List<object>;
					for (int i = 0; i < childList.Count; ++i)
					{
						Dictionary<string, object> childObject = childList[i] as Dictionary<string, object>;
						RankItem rankItme = Instantiate(rankResources_);
						rankItme.transform.SetParent(itemParent_);
						rankItme.transform.localPosition = Vector3.zero;
						rankItme.transform.localScale = Vector3.one;

						string nickname = string.Format("{0}", childObject["nickname"]);
						localScore = double.Parse(childObject["accPoint"].ToString());
						goldText = Utils.TranslateGoldWrite(localScore, ref unitText);


						rankItme.InitRankingItem(int.Parse(childObject["rank"].ToString()), nickname, goldText + unitText);
						rankItemList_.Add(rankItme);
					}
				}
			}
			isRankDownload_ = false;
			
		}
		);
	}

	/// <summary>
	/// 랭킹 팝업이 닫히는 경우 처리.
	/// </summary>
	public void OnClickRankClose()
	{
		SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_close");
		this.gameObject.SetActive(false);
	}
}
