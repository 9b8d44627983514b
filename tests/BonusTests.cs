using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BonusTests : GameTest
    {

        // Best grade 7 when the UI starts: quests and lucky draw are unlocked.
        void BootWithGrade7(int spawnBefore = 0)
        {
            BootPastGuide();
            Data.CurrentMaxActorGrade = 7;
            if (spawnBefore > 0) Spawn(spawnBefore);
            Restart();
        }

        void RunOnTrack()
        {
            Do("drag slot " + Spawn(1).SlotIndex + " track");
            Assert.Single(Manager.CurrentTrackActor);
        }

        [Fact]
        public void QuestLuckyDrawAndRankingUnlockInTheSessionThatReachesTheirGrade()
        {
            BootPastGuide();
            for (int i = 1; i < 30; i++) Data.PlayerLevelUP();   // no level-up popup behind the unlock popups
            Data.CurrentMaxActorGrade = 6;
            Restart();
            Assert.Contains("buttons: quest (locked), lucky draw (locked), rank (locked)", Game.Show());
            Do("drag slot " + Spawn(6).SlotIndex + " slot " + Spawn(6).SlotIndex, "click CommonPopup.OnClickClose", "wait 1.1");
            Assert.Contains("lucky draw (badge), rank (locked)", Game.Show());
            Do("click GameUIManager.OnClickQuestOpen");
            Assert.Contains("quest", Popups());
            Do("click QuestPopup.OnClickQuestClose", "click GameUIManager.OnClickSlotPopup");
            Assert.Contains("slot", Popups());
            Do("click SlotPopup.OnClickSlotClose", "drag slot " + Spawn(7).SlotIndex + " slot " + Spawn(7).SlotIndex,
               "click CommonPopup.OnClickClose", "wait 1.1", "click GameUIManager.OnClickRankOpen");
            Assert.Contains("rank", Popups());
        }

        [Fact]
        public void QuestClaimPaysTheAchievementUnlocksItAndMovesTheChain()
        {
            BootWithGrade7(spawnBefore: 4);
            Assert.True(Field<GameObject>(UI, "questNoti_").activeSelf);
            Do("drag slot " + Spawn(1).SlotIndex + " slot " + Spawn(1).SlotIndex);
            Do("click GameUIManager.OnClickActorSpeedDouble", "click CommonSpeedup.OnClickAds", "click CommonPopup.OnClickClose");
            Do("click GameUIManager.OnClickQuestOpen");
            string atOpen = Game.Show(), screen = atOpen;
            Assert.Contains("itemstring_: Merge zombies 30 times", screen);
            Assert.Contains("targetString_: (1/30)", screen);
            Assert.Contains("itemstring_: Get 1 Level 4 zombie", screen);

            Do("click QuestItem#2.OnClickQuestItem");
            Assert.Contains("[achievement] Achievement_Zombie1Level4 unlocked", Output.ToString());
            Assert.Contains("reward", Popups());
            Assert.Equal("Gems x 5", Text("gemCountText_"));
            screen = Game.Show();
            Assert.Contains("itemstring_: Get 5 Level 4 zombies", screen);
            Assert.Contains("targetString_: (1/5)", screen);

            Do("click RewardPopup.OnClickRewardClose", "wait 2", "click QuestPopup.OnClickQuestClose");
            Assert.Equal(15, Data.CurrentPlayerGem);
            Assert.False(Field<GameObject>(UI, "questNoti_").activeSelf);
            Assert.Contains("targetString_: (1/5)", atOpen);   // one ad watched
        }

        [Fact]
        public void ClaimedDailyQuestStaysGreyedAndPaysOnce()
        {
            BootWithGrade7();
            Data.CurrentAchievement.dailyCount_[1] = 5;   // five ads watched today
            Do("click GameUIManager.OnClickQuestOpen", "click QuestItem#1.OnClickQuestItem");
            Assert.Equal("Gems x 10", Text("gemCountText_"));
            Do("click RewardPopup.OnClickRewardClose", "wait 2", "click QuestItem#1.OnClickQuestItem", "wait 1");
            Assert.DoesNotContain("reward", Popups());
            Do("click QuestPopup.OnClickQuestClose", "click GameUIManager.OnClickQuestOpen");
            Assert.Equal(20, Data.CurrentPlayerGem);
            QuestItem daily = Field<RectTransform[]>(Field<QuestPopup>(UI, "questPopup_"), "questParentTransform_")[0].GetChild(1).GetComponent<QuestItem>();
            Assert.True(Field<GameObject[]>(daily, "disable_")[0].activeSelf);

            // The all-dailies count rises once, with the claim that completes both.
            Assert.Equal(0, Data.CurrentAchievement.achiveGetCount_[8]);
            Data.CurrentAchievement.dailyCount_[0] = 30;
            Do("click QuestPopup.OnClickQuestClose", "click GameUIManager.OnClickQuestOpen", "click QuestItem#0.OnClickQuestItem");
            Assert.Equal(1, Data.CurrentAchievement.achiveGetCount_[8]);
            Assert.Equal(1, Count("Achievement_DailyQuest1 unlocked"));
        }

        [Fact]
        public void LuckyDrawSpinsByAdThenGivesTheRollsRewardOnClose()
        {
            BootWithGrade7();
            Do("click GameUIManager.OnClickSlotPopup");
            Assert.Contains("slot", Popups());
            Assert.Equal("3/3", Text("watchAdsCount_"));

            Do("click SlotPopup.OnClickLuckydraw true", "wait 0.5");
            Assert.Equal(1, Count("[ads] rewarded ad watched"));
            Assert.Equal(2, Data.FreeLuckydrawCount);
            Assert.Equal("2/3", Text("watchAdsCount_"));
            Assert.DoesNotContain("reward", Popups());
            Do("wait 2.5");
            Assert.Contains("reward", Popups());
            Do("click RewardPopup.OnClickRewardClose", "wait 0.5");
            Assert.Equal(1f, Data.CurrentTimeBonusRatio);   // the roll gave speed x2: it applies on close
            Do("click SlotPopup.OnClickSlotClose", "wait 0.5");
            Assert.Equal(2f, Data.CurrentTimeBonusRatio);
            Assert.Equal("Speed X2", Text("noticeText_"));
        }

        [Fact]
        public void LuckyDrawClosedMidRollGivesItsGoldenTubesOnce()
        {
            BootWithGrade7();
            while (Spawn(1) != null) { }   // a full board keeps the tubes counted
            Data.CurrentPlayerGem = 500;
            bool tubes = false;
            for (int spins = 0; spins < 30 && !tubes; spins++)
            {
                Do("click GameUIManager.OnClickSlotPopup", "click SlotPopup.OnClickLuckydraw false", "wait 0.5", "click SlotPopup.OnClickSlotClose", "wait 3");
                tubes = Popups().Contains("golden tubes card");
                Do("click RewardPopup.OnClickRewardClose", "wait 1");
            }
            Assert.True(tubes);
            Assert.Equal(4, Data.PlayerGoldenTubeCount);
        }

        [Fact]
        public void LuckyDrawCountsFreeSpinsAndWaitsEightHoursToRefill()
        {
            BootWithGrade7();
            Do("click GameUIManager.OnClickSlotPopup");
            for (int i = 0; i < 3; i++) Do("click SlotPopup.OnClickLuckydraw true", "wait 3", "click RewardPopup.OnClickRewardClose");
            Assert.Equal(0, Data.FreeLuckydrawCount);
            Assert.InRange(Data.LuckydrawTimeUpdate().TotalHours, 7.9, 8.0);
            Assert.StartsWith("07:59:", Text("watchTimeCount_"));

            Do("click SlotPopup.OnClickLuckydraw true", "wait 3");
            Assert.Equal("Watch Count is None.", Notice);
            Assert.Equal(3, Count("[ads] rewarded ad watched"));

            Do("click SlotPopup.OnClickLuckydraw false", "wait 3");
            Assert.Equal(5, Data.CurrentPlayerGem);
            Assert.Contains("reward", Popups());
        }

        [Fact]
        public void LuckyDrawEnergyRewardPaysTheBoardsEnergyForFourHoursOrADay()
        {
            BootWithGrade7();
            Spawn(7);
            Data.CurrentPlayerGem = 500;
            GameObject[] cards = Field<GameObject[]>(Field<RewardPopup>(UI, "rewardPopup_"), "rewardObject_");
            Do("click GameUIManager.OnClickSlotPopup");
            for (int spins = 0; spins < 30; spins++)
            {
                Do("click SlotPopup.OnClickLuckydraw false", "wait 3");
                if (cards[3].activeSelf || cards[4].activeSelf) break;
                Do("click RewardPopup.OnClickRewardClose");
            }
            Assert.True(cards[3].activeSelf);   // the common (8 in 99) warp is the 4 h one
            double seconds = 4 * 3600, gold = Data.CurrentPlayerGold;
            Do("click RewardPopup.OnClickRewardClose", "wait 2");
            Assert.True(Data.CurrentPlayerGold - gold >= 16.8 * seconds, "paid " + (Data.CurrentPlayerGold - gold));
        }

        [Fact]
        public void TVAppearsAfterAMinuteAndGivesItsBonusByAd()
        {
            BootPastGuide();
            Animator tv = Field<Animator>(UI, "tvAniamtor_");
            Do("wait 58");
            Assert.False(tv.transform.parent.gameObject.activeSelf);
            Do("wait 3");
            Assert.True(tv.transform.parent.gameObject.activeSelf && tv.enabled);

            Do("click GameUIManager.OnClickTVBonusBtn");
            Assert.Contains("tvBonus", Popups());
            Assert.False(tv.transform.parent.gameObject.activeSelf);
            Do("click TVBounsPopup.OnClickAdsTVBonus", "wait 0.5");
            Assert.Contains("[ads] rewarded ad watched", Output.ToString());
            Assert.DoesNotContain("tvBonus", Popups());
            Assert.Contains("reward", Popups());
            Assert.Equal("Earnings x5 for 60s", Text("energyCountText_"));
            Do("click RewardPopup.OnClickRewardClose", "wait 0.5");
            Assert.Equal("Earnings X5", Text("noticeText_"));
            Assert.Equal(1f + 5f, Data.workingLevelRatio);
        }

        [Fact]
        public void SpeedUpDoublesLapSpeedAndEarnings()
        {
            BootPastGuide();
            RunOnTrack();
            Do("click GameUIManager.OnClickActorSpeedDouble");
            Assert.Contains("speedUp", Popups());
            Do("click CommonSpeedup.OnClickAds", "wait 0.5");

            Assert.Contains("[ads] rewarded ad watched", Output.ToString());
            Assert.Equal(2f, Data.CurrentTimeBonusRatio);
            Assert.InRange(Data.TimeBonusUpdate().TotalSeconds, 140, 150);
            Assert.Equal(2f / 3f, Field<Animator>(Manager.CurrentTrackActor[0], "actorAnimator_").speed, 4);
            Assert.Equal("2", Text("currentSecGold_"));
            Assert.Equal("Sounds/Boost_bgm", SoundManager.s_Inst._CurrBGM);
        }

        [Fact]
        public void SpeedUpIsCappedAtThirtyMinutesAndCostsThreeGems()
        {
            BootPastGuide();
            Data.CurrentPlayerGem = 41;
            Do("click GameUIManager.OnClickActorSpeedDouble");
            for (int i = 0; i < 13; i++) Do("click CommonSpeedup.OnClickUseGem");
            Assert.Equal(2, Data.CurrentPlayerGem);
            Assert.InRange(Data.TimeBonusUpdate().TotalSeconds, 1790, 1800);

            Do("click CommonSpeedup.OnClickUseGem");
            Assert.Equal("Not enough gems.", Notice);
            Assert.Equal(2, Data.CurrentPlayerGem);
        }

        // Leaves with a grade 1 runner for the time given and comes back; returns the energy offered.
        string AwayFor(TimeSpan away)
        {
            BootPastGuide();
            RunOnTrack();
            Do("pause");
            Data.QuitDateTime = DateTime.Now - away;
            Do("resume");
            Assert.Contains("offlineReward", Popups());
            return Text("rewardGoldText_");
        }

        double RewardTaken(string command)
        {
            double gold = Data.CurrentPlayerGold, laps = Data.TotalPlayerGold;
            Do(command, "wait 1.5");
            return Data.CurrentPlayerGold - gold - (Data.TotalPlayerGold - laps);
        }

        [Fact]
        public void OfflineRewardPaysEnergyPerSecondForTheTimeAway()
        {
            Assert.Equal("+3.6K", AwayFor(TimeSpan.FromHours(1)));
            Assert.Equal(3600, RewardTaken("click CommonOfflineReward.OnClickClose"), 0);
        }

        [Fact]
        public void OfflineRewardIsCappedAtThreeHoursAndTripledForThreeGems()
        {
            Assert.Equal("+10.8K", AwayFor(TimeSpan.FromHours(5)));
            Assert.Equal(3 * 10800, RewardTaken("click CommonOfflineReward.OnClickGemReward"), 0);
            Assert.Equal(7, Data.CurrentPlayerGem);
        }
    }
}
