using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class BoardTests : GameTest
    {
        List<StandBySlot> Tubes() { return Manager.GetStandBySlotList.FindAll(s => s.isActiveAndEnabled && s.IsTubeImage); }

        [Fact]
        public void QuickBuyPaysAPriceThatGrowsByPriceValueUntilEnergyRunsOut()
        {
            BootPastGuide();
            Data.CurrentMaxActorGrade = 6;   // quick-buy grade 3, first price 24
            Data.CurrentPlayerGold = 106.56;
            Restart();
            for (int i = 0; i < 5; i++) Do("click GameUIManager.OnClickZombieCreate");
            Assert.Equal(4, Manager.GetStandBySlotList.FindAll(s => s.isActiveAndEnabled && Grade(s.SlotIndex) == 3).Count);
            Assert.Equal(106.56 - 24 * (1 + 1.07 + 1.07 * 1.07 + 1.07 * 1.07 * 1.07), Data.CurrentPlayerGold, 0.0001);
            Assert.Equal("Not enough energy.", Notice);
            Do("wait 0.5");
            Assert.Contains("bottomBuyGold_0: 31", Game.Show());
        }

        [Fact]
        public void QuickBuyOnAFullBoardSaysThereIsNoSpaceAndTakesNothing()
        {
            BootPastGuide();
            for (int i = 0; i < 4; i++) Do("click GameUIManager.OnClickZombieCreate");
            double gold = Data.CurrentPlayerGold;
            Do("click GameUIManager.OnClickZombieCreate");
            Assert.Equal("No more empty Lab spaces.", Notice);
            Assert.Equal(gold, Data.CurrentPlayerGold);
            Assert.Equal(4, Data.GetActorGradeBuyCount(1));
        }

        [Fact]
        public void FreeTubesDropTheBestGradesTubeAndGoldenTubesDropHigherOnes()
        {
            BootPastGuide();
            Data.CurrentMaxActorGrade = 6;   // FreeTube grade 2
            Do("wait 14.5");
            Assert.Empty(Tubes());
            Do("wait 1");
            StandBySlot tube = Assert.Single(Tubes());
            Assert.Equal(2, tube.ActorObject.ActorInfo.grade_);
            Do("tap slot " + tube.SlotIndex, "wait 1.2");
            Assert.False(tube.IsTubeImage);

            Data.PlayerGoldenTubeCount = 2;
            Do("wait 0.5");
            List<StandBySlot> golden = Tubes();
            Assert.Equal(2, golden.Count);
            Assert.All(golden, s => Assert.InRange(s.ActorObject.ActorInfo.grade_, 3, 4));
            Assert.Equal(0, Data.PlayerGoldenTubeCount);
            Do("wait 8.6");
            Assert.Empty(Tubes());
        }

        [Fact]
        public void DraggingMergesEqualGradesSwapsOthersAndMovesIntoEmptySlots()
        {
            BootPastGuide();
            int a = Spawn(1).SlotIndex, b = Spawn(1).SlotIndex, c = Spawn(3).SlotIndex;
            Do("drag slot " + a + " slot " + b, "wait 1.5");
            Assert.Equal(0, Grade(a));
            Assert.Equal(2, Grade(b));
            Assert.Equal(2, Data.CurrentMaxActorGrade);
            Assert.Equal(4, Data.CurrentPlayerExp);
            Assert.Contains("popups: unlocked", Game.Show());

            Do("click CommonPopup.OnClickClose", "drag slot " + b + " slot " + c);
            Assert.Equal(3, Grade(b));
            Assert.Equal(2, Grade(c));
            Do("drag slot " + c + " slot " + a);
            Assert.Equal(2, Grade(a));
            Assert.Equal(0, Grade(c));
        }

        [Fact]
        public void AnUnlockWhileTheUnlockPopupIsOpenWaitsAndShowsItsOwnGrade()
        {
            BootPastGuide();
            int sent = Count("FA D0_Guide_FirstUnlocked_3Lv");
            UI.CommonUnlockedActor(Data.GetActorInformationData(2));
            Do("wait 0.1");
            UI.CommonUnlockedActor(Data.GetActorInformationData(3));
            Assert.Contains("unlocked", Popups());
            Assert.Equal("Zombie 2", Text("unlockName_"));
            Do("click CommonPopup.OnClickClose", "wait 0.5");
            Assert.Equal("Zombie 3", Text("unlockName_"));
            Assert.Equal(sent + 1, Count("FA D0_Guide_FirstUnlocked_3Lv"));
        }

        [Fact]
        public void RunnersEarnEachLapUpToTheTrackLimitAndComeBackOnATap()
        {
            BootPastGuide();
            Do("click GameUIManager.OnClickShopOpen 1", "click ShopOtherItem.OnClickWorkinglineShopItem",
               "click RewardPopup.OnClickRewardClose", "click ShopPopup.OnClickShopClose");
            int a = Spawn(10).SlotIndex, b = Spawn(11).SlotIndex, c = Spawn(1).SlotIndex;
            double gold = Data.CurrentPlayerGold;
            Do("drag slot " + a + " track", "wait 3");
            Assert.True(Slot(a).ActorOnTrack);
            Assert.Equal(gold, Data.CurrentPlayerGold);
            Do("wait 0.6");
            // one lap of grade 10: Finish_Time 3.9 s x Earning_Sec 68.7 x working line 1.1
            Assert.Equal(gold + 3.9 * 68.7 * 1.1, Data.CurrentPlayerGold, 0.01);

            Do("drag slot " + b + " track", "wait 1");
            Assert.Equal("196", UI.CurrentSecGold);
            Do("drag slot " + c + " track");
            Assert.Equal("No more empty Walking line spaces.", Notice);
            Assert.False(Slot(c).ActorOnTrack);
            Assert.Equal(2, Manager.CurrentTrackActor.Count);

            Do("tap slot " + a, "wait 0.5");
            Assert.False(Slot(a).ActorOnTrack);
            Assert.Equal(11, Assert.Single(Manager.CurrentTrackActor).ActorInfo.grade_);
        }

        [Fact]
        public void TrashRemovesTheZombieAndRefundsPartOfItsCurrentPrice()
        {
            BootPastGuide();
            for (int i = 0; i < 3; i++) Do("click GameUIManager.OnClickZombieCreate");
            int bought = Manager.GetStandBySlotList.Find(s => s.isActiveAndEnabled && Grade(s.SlotIndex) == 1).SlotIndex;
            int spawned = Spawn(2).SlotIndex;
            double gold = Data.CurrentPlayerGold;
            Do("drag slot " + bought + " trash");
            Assert.Equal(0, Grade(bought));
            Assert.Equal(gold + 5 * 1.07 * 1.07 * 0.012, Data.CurrentPlayerGold, 0.00001);
            Do("drag slot " + spawned + " trash");
            Assert.Equal(0, Grade(spawned));
            Assert.Equal(gold + 5 * 1.07 * 1.07 * 0.012 + 11 * 0.012, Data.CurrentPlayerGold, 0.00001);
        }
    }
}
