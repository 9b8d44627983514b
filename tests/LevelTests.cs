using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class LevelTests : GameTest
    {
        // Two new zombies of the grade merge; the experience flies in and the gauge fills.
        void Merge(int grade)
        {
            int a = Spawn(grade).SlotIndex, b = Spawn(grade).SlotIndex;
            Do("drag slot " + a + " slot " + b, "wait 3.5");
        }

        // A player who finished guide phase 1, stepped to the level and knows grades up to maxGrade (no unlock popups).
        void BootAtLevel(int level, int maxGrade)
        {
            BootPastGuide();
            for (int i = 1; i < level; i++) Data.PlayerLevelUP();
            Data.CurrentMaxActorGrade = maxGrade;
            Restart();
        }

        int VisibleSlots { get { return Manager.GetStandBySlotList.FindAll(s => s.isActiveAndEnabled).Count; } }

        [Fact]
        public void MergeExperienceRaisesTheLevelAtItsThresholdAndAsksForAReview()
        {
            BootAtLevel(3, 6);
            Assert.Equal(5, VisibleSlots);
            Merge(5);
            Merge(5);
            Assert.Equal(66, Data.CurrentPlayerExp);
            Assert.Equal(3, Data.CurrentPlayerLevel);
            Merge(3);   // 78 = level 3's LevelupExp
            Assert.Equal(4, Data.CurrentPlayerLevel);
            Assert.Contains("playerLevel_: 4", Game.Show());
            Assert.Contains("levelUp", Popups());
            Assert.Equal(6, VisibleSlots);

            Do("click CommonLevelup.OnClickConfirm", "wait 0.5");
            Assert.Equal("popups: review", Popups().TrimEnd());
            Do("click ReviewPopup.OnClickReivew");
            Assert.Contains("[url] market://details?id=com.obberex.merge.zombie.transit.idle.tycoon", Output.ToString());
            Assert.True(Data.IsReview);
        }

        [Fact]
        public void OneMergeThatPassesTwoThresholdsRaisesTwoLevels()
        {
            BootAtLevel(2, 8);
            Merge(7);   // 97 passes level 2's 38 and level 3's 78
            Do("wait 3");
            Assert.Equal(4, Data.CurrentPlayerLevel);
            Assert.Contains("playerLevel_: 4", Game.Show());
        }

        [Fact]
        public void ALevelThatOpensNothingPaysEnergyWhenItsRewardCloses()
        {
            BootAtLevel(17, 22);
            Merge(21);   // 163000 experience passes level 17's 160698
            Assert.Equal(18, Data.CurrentPlayerLevel);
            Assert.Equal(12, VisibleSlots);
            Assert.Equal(6, Manager.CurrentLevelInfo.trackCount_);
            Do("click CommonLevelup.OnClickConfirm", "wait 0.5");
            Assert.Contains("reward", Popups());
            double gold = Data.CurrentPlayerGold;
            Do("click RewardPopup.OnClickRewardClose", "wait 0.9");
            Assert.Equal(gold, Data.CurrentPlayerGold);
            Do("wait 0.2");
            Assert.Equal(gold + 19700, Data.CurrentPlayerGold);
        }

        [Fact]
        public void QueuedRewardsOpenInTurnAndEachPaysItsOwnAmount()
        {
            BootPastGuide();
            double gold = Data.CurrentPlayerGold, gems = Data.CurrentPlayerGem;
            UI.CommonReservationGoodsRewardPopup(Defines.REWARD_TYPE.GEM, 10);
            UI.CommonReservationGoodsRewardPopup(Defines.REWARD_TYPE.ENERGY, 500);
            UI.CommonGoodsRewardPopup(Defines.REWARD_TYPE.ENERGY, 100);
            Do("click RewardPopup.OnClickRewardClose");
            Assert.Equal("Gems x 10", Text("gemCountText_"));
            Do("click RewardPopup.OnClickRewardClose", "wait 0.2");
            Assert.Contains("energy card", Popups());
            Do("click RewardPopup.OnClickRewardClose", "wait 2");
            Assert.Equal(gems + 10, Data.CurrentPlayerGem);
            Assert.Equal(gold + 600, Data.CurrentPlayerGold);
        }

        [Fact]
        public void GuidePhaseTwoStartsWithTheLevelThreeGemsAndEndsWithAGemSpeedUp()
        {
            BootAtLevel(2, 6);
            Merge(5);
            Merge(2);   // 40 passes level 2's 38
            Assert.Equal(3, Data.CurrentPlayerLevel);
            Assert.Equal(3, Manager.CurrentLevelInfo.trackCount_);
            Do("click CommonLevelup.OnClickConfirm", "wait 0.5", "click RewardPopup.OnClickRewardClose");
            Assert.True(Data.IsGuide);
            Assert.Equal(11, Data.GuideStep);
            Assert.Contains("guide phase 2 page 0", Popups());

            Do("wait 2", "click GameUIManager.OnClickActorSpeedDouble");
            Assert.Equal(12, Data.GuideStep);
            Do("click CommonSpeedup.OnClickUseGem");
            Assert.False(Data.IsGuide);
            Assert.Equal(-1, Data.GuideStep);
            Assert.Equal(10 + 10 - 3, Data.CurrentPlayerGem);
            Assert.Equal(2f, Data.CurrentTimeBonusRatio);
        }

        [Fact]
        public void GemRewardListHoldsTheFourGemLevelsOfTheDecadeUpToTheForties()
        {
            Boot();
            for (int i = 1; i < 13; i++) Data.PlayerLevelUP();
            Assert.Equal(new[] { 13, 15, 17, 19 }, Data.GetPlayerGemRewardList().Select(l => l.accountLv_));
            for (int i = 13; i < 45; i++) Data.PlayerLevelUP();
            Assert.Equal(new[] { 43, 45, 47, 49 }, Data.GetPlayerGemRewardList().Select(l => l.accountLv_));
            for (int i = 45; i < 50; i++) Data.PlayerLevelUP();
            Assert.Equal(new[] { 43, 45, 47, 49 }, Data.GetPlayerGemRewardList().Select(l => l.accountLv_));
        }
    }
}
