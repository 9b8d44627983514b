/*
 * Builds and refreshes the quest popup. On the first open, QuestInit clears the daily counters if
 * a calendar day has passed since the last quit. It then turns the quest data of types 1 and 2
 * into one QuestItem per quest group and sizes each parent to its rows. Later opens skip the build
 * and only refresh the existing rows. UpdateQuestItem walks the rows by key, sends daily
 * completion events and hides the daily list once every daily row is complete.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using DG.Tweening;
using Defines;

/// <summary>
/// 퀘스트 팝업.
/// </summary>
public class QuestPopup : MonoBehaviour
{
	[SerializeField]
	private QuestItem itemResources_;

	[SerializeField]
	private RectTransform[] questParentTransform_;


	private const float ITEM_HEIGHT = 152f;
	/// <summary>
	/// Maps quest type, then group id, to the row for that group. Several quest entries of one
	/// group share a single row.
	/// </summary>
	private Dictionary<QUEST_TYPE, Dictionary<int, QuestItem>> questItemList_ = new Dictionary<QUEST_TYPE, Dictionary<int, QuestItem>>();

	/// <summary>
	/// 팝업이 보여지는 경우 처리.
	/// </summary>
	public void QuestOpen()
	{
		//화면 띄우기.
		this.transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME).SetEase(GameManager.Instance_.GetAnimationCurve);
		QuestInit();
		UpdateQuestItem();
	}

	public void QuestInit()
	{
		//D1_ClickQuest
		//이벤트명: D[리텐션일]_ClickQuest
		//매개변수: 없음
		//이벤트 설명: 퀘스트 팝업 클릭 수
		string eventName = string.Format("D{0:0}_ClickQuest", GameDataManager.Instance.RetentionCount);
		StateManager.instance_.TrackingEvent(eventName);
		// Rows already exist from an earlier open, so they are only refreshed here. The day-change
		// reset below therefore runs on the first build only.
		if (questItemList_.Count != 0)
		{
			UpdateQuestItem();
			return;
		}
		// Both dates drop the time of day, so quitting at 23:59 and opening at 00:01 still gives a
		// gap of one day.
		DateTime curDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
		DateTime quitDate = new DateTime(GameDataManager.Instance.QuitDateTime.Year, GameDataManager.Instance.QuitDateTime.Month, GameDataManager.Instance.QuitDateTime.Day);
		TimeSpan dateGap = curDate - quitDate;
		//날짜가 변경되었을 경우
		if (dateGap.Days >= 1)
		{
			// The reset runs only when the stored quit year is 2018 or later.
			if (GameDataManager.Instance.QuitDateTime.Year >= 2018)
			{
				for (int kk = 0; kk < GameDataManager.Instance.CurrentAchievement.dailyCount_.Count; kk++)
				{
					GameDataManager.Instance.CurrentAchievement.dailyCount_[kk] = 0;
					GameDataManager.Instance.Daily1Complete = false;
					GameDataManager.Instance.Daily2Complete = false;
				}
			}
		}
		// Types 1 and 2 use parents 0 and 1, so questParentTransform_ needs two entries.
		for (int i = 0; i < 2; ++i)
		{
			var questData = GameDataManager.Instance.GetQuestItemList((QUEST_TYPE)(i + 1));
			int count = 0;
			for (int j = 0; j < questData.Count; ++j)
			{
				//퀘스트 그룹이 존재하지 않을 경우.
				if (!questItemList_.ContainsKey((QUEST_TYPE)(i + 1)))
				{
					Dictionary<int, QuestItem> addList = new Dictionary<int, QuestItem>();
					questItemList_.Add((QUEST_TYPE)(i + 1), addList);
				}
				//이미 퀘스트 그룹이 존재할 경우 처리.
				Dictionary<int, QuestItem> sendData = questItemList_[(QUEST_TYPE)(i + 1)];
				// count grows only when a group gets a new row, so it ends as the number of rows
				// under this parent.
				if (!sendData.ContainsKey(questData[j].group_))
				{
					QuestItem questItem = Instantiate(itemResources_);
					questItem.transform.SetParent(questParentTransform_[i]);
					questItem.transform.localPosition = Vector3.zero;
					questItem.transform.localScale = Vector3.one;
					questItem.AddQuestItemData(questData[j]);
					sendData.Add(questData[j].group_, questItem);
					++count;
				}
				else
				{
					QuestItem questItem = sendData[questData[j].group_];
					questItem.AddQuestItemData(questData[j]);
				}
			}
			Vector2 tempSize = questParentTransform_[i].sizeDelta;
			// Example: 3 groups give a height of 100 + 152 × 3 = 556.
			tempSize.y = 100f + ITEM_HEIGHT * count;
			questParentTransform_[i].sizeDelta = tempSize;
		}
	}

	/// <summary>
	/// 아이템의 데이터 변동 시 반영하도록 처리.
	/// </summary>
	private void UpdateQuestItem()
	{
		//매일 업적 완료 체크 관련 부분.
		int questCount = 0;
		// Types are read as 1 to Count and rows as keys 1 to their count, so both must be numbered
		// from 1 without gaps.
		for (int i = 0; i < questItemList_.Count; ++i)
		{
			var questData = questItemList_[(QUEST_TYPE)(i + 1)];
			for (int j = 0; j < questData.Count; ++j)
			{
				if (i + 1 == 1)
				{
					if (questData[j + 1].IsComplete)
					{
						++questCount;
						// Only the first two completed daily rows send the event, and they send it
						// again on every refresh.
						if (questCount < 3)
						{
							//D1_DailyQuest_Complete
							//이벤트명: D[리텐션일]_DailyQuest_Complete
							//매개변수: 없음
							//이벤트 설명: 데일리 퀘스트 완료 시
							string eventName = string.Format("D{0:0}_DailyQuest_Complete", GameDataManager.Instance.RetentionCount);
							StateManager.instance_.TrackingEvent(eventName);
						}
						// Visibility changes only once a completed daily row is found; with none
						// complete, the parent keeps its current state.
						if (questCount >= questData.Count)
						{
							questParentTransform_[0].gameObject.SetActive(false);
						}
						else
						{
							questParentTransform_[0].gameObject.SetActive(true);
						}
					}
				}
				questData[j + 1].UpdateQuestItem();
			}
		}
	}

	public bool IsQuestComplete()
	{
		bool isComplete = false;
		for (int i = 0; i < questItemList_.Count; ++i)
		{
			var questData = questItemList_[(QUEST_TYPE)(i + 1)];
			for (int j = 0; j < questData.Count; ++j)
			{
				// Returns at the first row reporting true, so later rows are not refreshed. An
				// empty dictionary returns false.
				isComplete = questData[j + 1].UpdateQuestItem();
				if (isComplete)
				{
					return isComplete;
				}
			}
		}
		return isComplete;
	}

	/// <summary>
	/// 팝업이 닫히는 경우 처리.
	/// </summary>
	public void OnClickQuestClose()
	{
		SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_close");
		GameUIManager.Instance_.UpdateQuestPopupNoti();
		this.gameObject.SetActive(false);
	}
}
