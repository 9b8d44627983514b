/*
 * One row of the quest list. A row holds either a single daily quest or an ordered chain of
 * achievement quests from one group, added through AddQuestItemData before the first
 * UpdateQuestItem. UpdateQuestItem picks the current quest from the counters in
 * GameDataManager.CurrentAchievement, fills the text, gauge, reward buttons and disable overlays,
 * and reports whether the quest can be claimed. OnClickQuestItem claims it: QuestRewardCheck opens
 * the reward popup and sets the daily flags, the chain index moves on, platform achievements
 * unlock at set counts, and the row redraws. Whether disable_[0] is active is what blocks clicks
 * and press visuals.
 */
using Defines;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class QuestItem : MonoBehaviour
{
    #region Referneces

    /// <summary>
    /// Element 0 is the daily box sprite, element 1 the sprite for every other quest type.
    /// </summary>
    [SerializeField]
    private Sprite[] itemSprite_;
    [SerializeField]
    private Image boxImage_;
    [SerializeField]
    private Text itemstring_;
    [SerializeField]
    private Text targetString_;
    [SerializeField]
    private Image targetQuest_;
    /// <summary>
    /// Only the button at index rewardType_ - 1 is shown; a reward type outside the array's range
    /// shows none.
    /// </summary>
    [SerializeField]
    private GameObject[] btnGroup_;
    /// <summary>
    /// Every element shows the same reward count.
    /// </summary>
    [SerializeField]
    private Text[] rewardText_;
    /// <summary>
    /// Overlays shown while the quest can't be claimed; element 0 is also read as the lock flag, so
    /// the array needs at least one element.
    /// </summary>
    [SerializeField]
    private GameObject[] disable_;

    #endregion

    /// <summary>
    /// True once a chain runs past its last quest or a daily quest is claimed; nothing in this
    /// class sets it back to false.
    /// </summary>
    private bool allAchievement_ = false;
    public bool IsComplete
    {
        get
        {
            return allAchievement_;
        }
    }

    /// <summary>
    /// The quest shown now, chosen by UpdateQuestItem; it stays null until that first runs.
    /// </summary>
    private QuestData questInfo_;

    /// <summary>
    /// One entry means a daily quest; several entries form a chain in the order they were added,
    /// and the first entry's group_ picks the counters.
    /// </summary>
    private List<QuestData> questDataList_ = new List<QuestData>();

    public void AddQuestItemData(QuestData _quest)
    {
        questDataList_.Add(_quest);
    }

    /// <summary>
    /// Redraws the row and returns true when the quest's goal is met and the chain isn't finished.
    /// The value is worked out before the daily-claimed overlays below are applied.
    /// </summary>
    public bool UpdateQuestItem()
    {
        bool isClaimable = false;
        AchievementData achieveInfo = GameDataManager.Instance.CurrentAchievement;

        int questCount = 0;
        // A daily quest reads today's count from dailyCount_ at its group minus one; for example,
        // group 2 reads dailyCount_[1].
        if (questDataList_.Count == 1)
        {
            questInfo_ = questDataList_[0];
            questCount = achieveInfo.dailyCount_[questDataList_[0].group_ - 1];
        }
        else
        {
            // The number of claims made in the group is the index of the next quest in the chain.
            // For example, with three quests and a count of 3, the index is clamped to 2 and the
            // chain is marked finished.
            int questIndex = achieveInfo.achiveSuccessCount_[questDataList_[0].group_ - 1];
            if (questIndex >= questDataList_.Count)
            {
                allAchievement_ = true;
                questIndex = questDataList_.Count - 1;
            }
            // The whole chain shares one progress counter, so a later quest sees the progress
            // gathered during earlier ones.
            questCount = achieveInfo.achiveGetCount_[questDataList_[0].group_ - 1];
            questInfo_ = questDataList_[questIndex];
        }

        // Locked when progress is short of the goal, or when the chain is finished even if its
        // goal is met.
        if (questInfo_.goalCount_ > questCount || allAchievement_)
        {
            for (int i = 0; i < disable_.Length; i++)
            {
                disable_[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < disable_.Length; i++)
            {
                disable_[i].SetActive(false);
                // Only set when disable_ has at least one element.
                isClaimable = true;
            }
        }

        // A daily whose reward was already claimed today stays locked whatever its count.
        if (questInfo_.group_ == 1 && questInfo_.questType_ == QUEST_TYPE.DAILY
            && GameDataManager.Instance.Daily1Complete)
        {
            for (int i = 0; i < disable_.Length; i++)
            {
                disable_[i].SetActive(true);
            }
        }

        if (questInfo_.group_ == 2 && questInfo_.questType_ == QUEST_TYPE.DAILY
            && GameDataManager.Instance.Daily2Complete)
        {
            for (int i = 0; i < disable_.Length; i++)
            {
                disable_[i].SetActive(true);
            }
        }


        if (questInfo_.questType_ == QUEST_TYPE.DAILY)
        {
            boxImage_.sprite = itemSprite_[0];
        }
        else
        {
            boxImage_.sprite = itemSprite_[1];
        }

        // Clamped for display only; for example, 12 against a goal of 10 shows "(10/10)" and a
        // full gauge.
        if (questCount >= questInfo_.goalCount_)
        {
            questCount = questInfo_.goalCount_;
        }

        itemstring_.text = questInfo_.description_;

        targetString_.text = string.Format("({0}/{1})", questCount, questInfo_.goalCount_);

        targetQuest_.fillAmount =  (float)questCount / (float)questInfo_.goalCount_;

        for (int i = 0; i < btnGroup_.Length; i++)
        {
            bool isActive = false;
            if (questInfo_.rewardType_ - 1 == i)
            {
                isActive = true;
            }
            
            btnGroup_[i].SetActive(isActive);                
        }

        for (int i = 0; i < rewardText_.Length; i++)
        {
            rewardText_[i].text = questInfo_.rewardCount_.ToString();
        }
        return isClaimable;
    }

    /// <summary>
    /// Locked rows ignore clicks, and every claim is checked again against the live counters before
    /// any reward is given.
    /// </summary>
    public void OnClickQuestItem()
    {
        if (disable_[0].activeSelf)
            return;
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_open");


        if (questInfo_.questType_ == QUEST_TYPE.DAILY)
        {
            // Re-checks the goal directly rather than trusting the overlay state.
            if (questInfo_.goalCount_ <= GameDataManager.Instance.CurrentAchievement.dailyCount_[questInfo_.group_ - 1])
            {
                allAchievement_ = true;
                // The claim that completes the day's dailies (the other one is already claimed)
                // raises the all-dailies counter in slot 8, once a day.
                if (GameDataManager.Instance.Daily1Complete || GameDataManager.Instance.Daily2Complete)
                {
                    GameDataManager.Instance.CurrentAchievement.achiveGetCount_[8]++;
                }

                // Tested on every daily claim, so achievements are unlocked again as long as slot
                // 8 holds 1–4; from 5 on, nothing unlocks.
                if (GameDataManager.Instance.CurrentAchievement.achiveGetCount_[8] == 1)
                {
                    TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_DailyQuest1, 100f);
                }
                else if (GameDataManager.Instance.CurrentAchievement.achiveGetCount_[8] == 2)
                {
                    TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_DailyQuest2, 100f);
                }
                else if (GameDataManager.Instance.CurrentAchievement.achiveGetCount_[8] == 3)
                {
                    TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_DailyQuest3, 100f);
                }
                else if (GameDataManager.Instance.CurrentAchievement.achiveGetCount_[8] == 4)
                {
                    TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_DailyQuest4, 100f);
                }

                QuestRewardCheck(questInfo_);

            }
        }
        else
        {
            // The reward comes first, then the success count rises, so the next UpdateQuestItem
            // moves to the next quest in the chain.
            if (questInfo_.goalCount_ <= GameDataManager.Instance.CurrentAchievement.achiveGetCount_[questInfo_.group_ - 1])
            {
                QuestRewardCheck(questInfo_);
                GameDataManager.Instance.CurrentAchievement.achiveSuccessCount_[questInfo_.group_ - 1]++;
            }

            // Runs whether or not this click claimed, and reads the count after the increment.
            CheckQuestAhievement();
        }
        // Redraws so a claimed row shows its next quest or its locked state.
        UpdateQuestItem();
    }

    /// <summary>
    /// Reward type 1 gives energy and type 2 gives gems; any other type gives nothing and sets no
    /// daily flag.
    /// </summary>
    private void QuestRewardCheck(QuestData _data)
    {
        if (_data.rewardType_ == 1)
        {
            if (_data.questType_ == QUEST_TYPE.DAILY && _data.group_ == 1)
            {
                // Only the group-1 daily sets this flag; an energy reward from any other quest
                // leaves it alone.
                GameDataManager.Instance.Daily1Complete = true;
            }

            // "{0:0}" prints the retention count with no decimals, so a count of 3 gives
            // "D3_DailyQuest_Reward".
            string eventName = string.Format("D{0:0}_DailyQuest_Reward", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(eventName);

            GameUIManager.Instance_.CommonGoodsRewardPopup(REWARD_TYPE.ENERGY, _data.rewardCount_);
        }
        else if (_data.rewardType_ == 2)
        {
            if (_data.questType_ == QUEST_TYPE.DAILY && _data.group_ == 2)
            {
                GameDataManager.Instance.Daily2Complete = true;
            }

            GameUIManager.Instance_.CommonGoodsRewardPopup(REWARD_TYPE.GEM, _data.rewardCount_);
        }
    }

    /// <summary>
    /// Shows the pressed visual passed in by the caller, unless the row is locked.
    /// </summary>
    public void OnClickBtnDown(GameObject _gameObject)
    {
        if (disable_[0].activeSelf)
            return;
        _gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the pressed visual again, under the same lock check.
    /// </summary>
    public void OnClickBtnUp(GameObject _gameObject)
    {
        if (disable_[0].activeSelf)
            return;
        _gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps a group and its success count to one platform achievement: groups 1–5 cover counts 1–5,
    /// groups 6–8 cover counts 1–4, and any other pair unlocks nothing. For example, group 3 with a
    /// count of 2 unlocks the second group-3 id.
    /// </summary>
    private void CheckQuestAhievement()
    {
        int successCount = GameDataManager.Instance.CurrentAchievement.achiveSuccessCount_[questInfo_.group_ - 1];

        if (questInfo_.group_ == 1)
        {
            if (successCount == 1)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie1Level4, 100f);
            }
            else if (successCount == 2)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie2Level4, 100f);
            }
            else if (successCount == 3)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie3Level4, 100f);
            }
            else if (successCount == 4)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie4Level4, 100f);
            }
            else if (successCount == 5)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie5Level4, 100f);
            }
        }
        else if (questInfo_.group_ == 2)
        {
            if (successCount == 1)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie1Level7, 100f);
            }
            else if (successCount == 2)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie2Level7, 100f);
            }
            else if (successCount == 3)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie3Level7, 100f);
            }
            else if (successCount == 4)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie4Level7, 100f);
            }
            else if (successCount == 5)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie5Level7, 100f);
            }
        }
        else if (questInfo_.group_ == 3)
        {
            if (successCount == 1)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie1Level11, 100f);
            }
            else if (successCount == 2)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie2Level11, 100f);
            }
            else if (successCount == 3)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie3Level11, 100f);
            }
            else if (successCount == 4)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie4Level11, 100f);
            }
            else if (successCount == 5)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie5Level11, 100f);
            }
        }
        else if (questInfo_.group_ == 4)
        {
            if (successCount == 1)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie1Level15, 100f);
            }
            else if (successCount == 2)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie2Level15, 100f);
            }
            else if (successCount == 3)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie3Level15, 100f);
            }
            else if (successCount == 4)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie4Level15, 100f);
            }
            else if (successCount == 5)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie5Level15, 100f);
            }
        }
        else if (questInfo_.group_ == 5)
        {
            if (successCount == 1)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie1Level19, 100f);
            }
            else if (successCount == 2)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie2Level19, 100f);
            }
            else if (successCount == 3)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie3Level19, 100f);
            }
            else if (successCount == 4)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie4Level19, 100f);
            }
            else if (successCount == 5)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie5Level19, 100f);
            }
        }
        else if (questInfo_.group_ == 6)
        {
            if (successCount == 1)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie1Level23, 100f);
            }
            else if (successCount == 2)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie2Level23, 100f);
            }
            else if (successCount == 3)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie3Level23, 100f);
            }
            else if (successCount == 4)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie4Level23, 100f);
            }
        }
        else if (questInfo_.group_ == 7)
        {
            if (successCount == 1)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie1Level27, 100f);
            }
            else if (successCount == 2)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie2Level27, 100f);
            }
            else if (successCount == 3)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie3Level27, 100f);
            }
            else if (successCount == 4)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie4Level27, 100f);
            }
        }
        else if (questInfo_.group_ == 8)
        {
            if (successCount == 1)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie1Level30, 100f);
            }
            else if (successCount == 2)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie2Level30, 100f);
            }
            else if (successCount == 3)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie3Level30, 100f);
            }
            else if (successCount == 4)
            {
                TORREREN_AppHelper.Instance.GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID.Achievement_Zombie4Level30, 100f);
            }
        }
    }
}
