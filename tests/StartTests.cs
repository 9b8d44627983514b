/*
 * Plays the opening of a new run. Boot shows the policy popup over a fresh board; accepting it
 * starts the guide and declining it ends the run. The guide tests script drags, taps and popup
 * clicks in the order the guide expects and check GuideStep after each phase. Restart shows that
 * the saved step, energy and board carry over, and that each step reopens its own page.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void StartBuildsTheBoardAndShowsThePolicyToANewPlayer()
        {
            Boot();
            // Game.Show renders the screen state as text lines, such as the open popups and named
            // field values, which the asserts match.
            string screen = Game.Show();
            Assert.Contains("popups: policy", screen);
            Assert.Contains("playerLevel_: 1", screen);
            Assert.Contains("currentGold_: 100", screen);
            Assert.Contains("currentGem_: 10", screen);
            Assert.Contains("bottomBuyGold_0: 5", screen);
            // All 15 standby slots exist, but only 4 are enabled for a level-1 player.
            Assert.Equal(15, Manager.GetStandBySlotList.Count);
            Assert.Equal(4, Manager.GetStandBySlotList.FindAll(s => s.isActiveAndEnabled).Count);
            Assert.Equal("Sounds/lobby_bgm", SoundManager.s_Inst._CurrBGM);
            // Boot cancels every pending push notification.
            Assert.Contains("[push] all cancelled", Output.ToString());
        }

        [Fact]
        public void AcceptingThePolicyOpensTheGuideAndItsLinkOpensThePage()
        {
            Boot();
            // Clicking the policy text logs the opened policy page as a [url] line.
            Do("click GameUIManager.OnClickPolicyText", "click GameUIManager.OnClickPolicyPopup true");
            Assert.Contains("[url] https://docs.sample-studio.example/privacy-policy-en", Output.ToString());
            Assert.True(Data.IsPolicyAccept);
            Assert.True(Data.IsGuide);
            Assert.Equal(0, Data.GuideStep);
            Assert.Contains("popups: guide page 0", Game.Show());
        }

        [Fact]
        public void DecliningThePolicyEndsTheRun()
        {
            Boot();
            Do("click GameUIManager.OnClickPolicyPopup false");
            // Declining marks the run as ended and leaves the policy unaccepted.
            Assert.True(Game.Ended);
            Assert.False(Data.IsPolicyAccept);
        }

        [Fact]
        public void GuidePhaseOneLeadsThroughMergesTrackAndShopToItsEnd()
        {
            Boot();
            // The player reads each unlock popup for 3 s; the guide's merges raise no level.
            Do("click GameUIManager.OnClickPolicyPopup true", "click PlayGuide.OnClickFristPage", "click PlayGuide.OnSecondPage",
               "click PlayGuide.OnSecondPage", "wait 0.5", "drag slot 2 slot 1", "wait 3", "click CommonPopup.OnClickClose", "wait 0.5",
               "drag slot 1 track", "wait 3.5", "tap slot 1", "wait 1", "tap slot 2", "wait 1", "drag slot 2 slot 1", "wait 3",
               "click CommonPopup.OnClickClose", "wait 0.5", "drag slot 1 track", "wait 1");
            // The 4 + 7 experience from the two guide merges stays below a level-up. Slot 1 holds
            // the grade-3 zombie that was sent to the track.
            Assert.Equal(5, Data.GuideStep);
            Assert.Equal(1, Data.CurrentPlayerLevel);
            Assert.Equal(4 + 7, Data.CurrentPlayerExp);
            Assert.Equal(3, Grade(1));
            Assert.True(Slot(1).ActorOnTrack);
            // Pages six to eight lead into the shop, where the working-line buy is the next guide
            // action. Closing its reward popup leaves page 8 open.
            Do("click PlayGuide.GudieSixthPageOpen", "click PlayGuide.GudieSeventhPageOpen", "click PlayGuide.GudieEighthPageOpen",
               "click ShopOtherItem.OnClickWorkinglineShopItem", "wait 1", "click RewardPopup.OnClickRewardClose");
            Assert.Contains("guide page 8", Game.Show());
            // Phase1GuideFinal sets step 10, ends the guide and leaves no popup open.
            Do("click PlayGuide.Phase1GuideFinal");
            Assert.Equal(10, Data.GuideStep);
            Assert.False(Data.IsGuide);
            Assert.Equal(1, Data.CurrentPlayerWorkingLevel);
            // Carriage returns are stripped so that the empty popups line matches with either line
            // ending.
            Assert.Contains("popups: \n", Game.Show().Replace("\r", ""));
        }

        [Fact]
        public void RestartingMidGuideResumesAtTheSavedStepWithTheSameBoard()
        {
            Boot();
            Do("click GameUIManager.OnClickPolicyPopup true", "click PlayGuide.OnClickFristPage", "click PlayGuide.OnSecondPage",
               "click PlayGuide.OnSecondPage");
            // Energy is saved along with the board, so it must come back unchanged after the
            // restart.
            double energy = Data.CurrentPlayerGold;
            Restart();   // step 2: no third zombie
            Assert.Equal(energy, Data.CurrentPlayerGold);
            Assert.Equal(2, Manager.StandBySlotActorCount);
            Assert.Contains("popups: guide page 2\n", Game.Show().Replace("\r", ""));

            Do("drag slot 2 slot 1", "wait 3");
            Restart();   // step 2 after the merge, its unlock popup never closed: page 3 opens
            Assert.Contains("popups: guide page 3\n", Game.Show().Replace("\r", ""));
            Do("drag slot 1 track", "wait 1");
            Restart();   // step 4: the tube drops only after the take-back
            Do("wait 3.5");
            Assert.False(Slot(2).IsActor);
            Do("tap slot 1", "wait 1");
            Assert.True(Slot(2).IsTubeImage);

            Do("tap slot 2", "wait 1", "drag slot 2 slot 1", "wait 3");
            Restart();   // step 4 after the second merge, its unlock popup never closed: page 3 opens
            Assert.Contains("popups: guide page 3\n", Game.Show().Replace("\r", ""));
            Do("drag slot 1 track", "wait 1", "click PlayGuide.GudieSixthPageOpen", "click PlayGuide.GudieSeventhPageOpen", "click PlayGuide.GudieEighthPageOpen");
            Restart();   // step 8: the shop is open at its working line
            // At step 8 the restart opens both the shop and guide page 7. The working-line buy
            // then moves the guide to step 9 with working level 1.
            Assert.Contains("popups: shop, guide page 7", Game.Show());
            Do("click ShopOtherItem.OnClickWorkinglineShopItem", "wait 1", "click RewardPopup.OnClickRewardClose");
            Assert.Equal(9, Data.GuideStep);
            Assert.Equal(1, Data.CurrentPlayerWorkingLevel);
        }
    }
}
