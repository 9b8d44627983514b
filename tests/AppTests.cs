/*
 * Runs the game end to end to check its app-level features: the information panel, sound and music
 * switches, ranking, saving on pause and quit, the server app config, local push, the back key,
 * boost music, the hint hand, tracking events and the iOS store. Each test boots the game through
 * GameTest helpers. It drives the game with text commands passed to Do: clicks on named handler
 * methods with optional arguments, waits in seconds, slot drags, key presses, and pause or resume.
 * It then asserts on game data, on the text dump from Game.Show and on lines printed to Output.
 * Boot and Restart are called again mid-test, so the assertions after them check what the game
 * kept. Clearing Output's buffer first limits a check to lines printed after that point.
 */
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AppTests : GameTest
    {
        /// <summary>
        /// Builds the drag command from the slot's index; slot 2 gives "drag slot 2 track".
        /// </summary>
        void ToTrack(StandBySlot slot) { Do("drag slot " + slot.SlotIndex + " track"); }

        [Fact]
        public void InformationShowsThePlayerAndSwitchesSoundAndMusic()
        {
            BootPastGuide();
            Data.CurrentPlayerWorkingLevel = 2;
            Data.CurrentPlayerDiscountLevel = 3;
            ToTrack(Spawn(1));
            // The wait lets the actor on the track earn gold before the panel opens, which is why
            // the total gold shown is asserted to be non-zero.
            Do("wait 3.5", "click GameUIManager.CommonMyInformation");
            string screen = Game.Show();
            Assert.NotEqual("0", Data.PlayerTotalGold());
            foreach (string line in new[] { "information_/playerName_: Player", "information_/playerLevel_: 1", "information_/secCurrentGold_: 1",
                "information_/totalGetGold_: " + Data.PlayerTotalGold(), "workingLevelText_: lv.2", "discountLevelText_: lv.3" })
                Assert.Contains(line, screen);

            // Music is on after boot, so the first click turns it off, which leaves the current
            // BGM name empty. The second click turns it back on and restarts the lobby music.
            Do("click CommonInformation.OnClickMusic");
            Assert.Equal("", SoundManager.s_Inst._CurrBGM);
            Do("click CommonInformation.OnClickMusic");
            Assert.Equal("Sounds/lobby_bgm", SoundManager.s_Inst._CurrBGM);
            Assert.NotEqual("", SoundManager.s_Inst.PlayEffect(Vector3.zero, "Sounds/Merge"));
            // After the sound switch, PlayEffect gives an empty string, showing that effects are
            // no longer played.
            Do("click CommonInformation.OnClickSound");
            Assert.Equal("", SoundManager.s_Inst.PlayEffect(Vector3.zero, "Sounds/Merge"));

            Do("click CommonInformation.OnClickAchievement", "click CommonInformation.OnClickLeaderboard");
            Assert.Contains("[achievement] achievements list shown", Output.ToString());
            Assert.Contains("[rank] leaderboard shown", Output.ToString());
        }

        [Fact]
        public void RankingSignsInSendsTheBestScoreAndShowsTheList()
        {
            BootPastGuide();
            ToTrack(Spawn(1));
            Do("wait 3.5");
            Data.CurrentMaxActorGrade = 8;
            Restart();
            // Clearing here means the sign-in and rank lines checked below can come only from
            // opening the ranking popup.
            Output.GetStringBuilder().Clear();
            Do("click GameUIManager.OnClickRankOpen");
            string score = Data.TotalPlayerGold.ToString(System.Globalization.CultureInfo.InvariantCulture);
            Assert.NotEqual("0", score);
            Assert.Contains("[signin] signed in as Player", Output.ToString());
            // The optional "new best " accepts either wording for the score line. \b keeps a score
            // of 12 from matching a printed 123.
            Assert.Matches(@"\[rank\] Player: (new best )?" + score + @"\b", Output.ToString());
            string screen = Game.Show();
            Assert.Contains("rankPopup_/myRank_: 1", screen);
            Assert.Contains("rankPopup_/myRankGold_: " + score, screen);
            Assert.Contains("RankItem(Clone)/rankerName_: Player", screen);
        }

        [Fact]
        public void PauseAndQuitSaveEverythingAndDeleteDataStartsOver()
        {
            BootPastGuide();
            StandBySlot runner = Spawn(1), standing = Spawn(3);
            ToTrack(runner);
            Do("wait 1");
            // Records how far the runner's lap animation has got after one second, so the progress
            // restored after the reboot can be compared to it.
            float lap = Manager.CurrentTrackActor[0].AnimationNormalizeTime;
            Data.CurrentPlayerGold = 1234;
            Data.CurrentPlayerGem = 56;
            // Raises the level from 1 to 2, which the level assertion after the reboot expects.
            Data.PlayerLevelUP();
            Data.CurrentPlayerDiscountLevel = 4;
            Data.CurrentAchievement.dailyCount_[0] = 5;
            Data.IsSound = false;
            Do("pause");
            Boot();
            Assert.Equal(1, Grade(runner.SlotIndex));
            Assert.True(Slot(runner.SlotIndex).ActorOnTrack);
            Assert.Equal(3, Grade(standing.SlotIndex));
            Actor back = Assert.Single(Manager.CurrentTrackActor);
            // The 0.1 margin allows for a little animation progress between the pause and the
            // check.
            Assert.InRange(back.AnimationNormalizeTime, lap, lap + 0.1f);
            Assert.Equal(new double[] { 1234, 56 }, new[] { Data.CurrentPlayerGold, Data.CurrentPlayerGem });
            Assert.Equal(new[] { 2, 4, 5 }, new[] { Data.CurrentPlayerLevel, Data.CurrentPlayerDiscountLevel, Data.CurrentAchievement.dailyCount_[0] });
            Assert.False(Data.IsSound);
            // The quit time is written on pause, so it must fall within a minute before the check.
            Assert.InRange(DateTime.Now - Data.QuitDateTime, TimeSpan.Zero, TimeSpan.FromMinutes(1));

            // A value changed after the reboot must also survive Restart.
            Data.CurrentPlayerGem = 78;
            Restart();
            Assert.Equal(78, Data.CurrentPlayerGem);
            Assert.Equal(3, Grade(standing.SlotIndex));

            Game.Quit();
            // Deleting the data brings back the policy popup and level 1, with no actors in any
            // slot or on the track.
            Boot(deleteData: true);
            Assert.Contains("popups: policy", Game.Show());
            Assert.Equal(1, Data.CurrentPlayerLevel);
            Assert.All(Manager.GetStandBySlotList, s => Assert.False(s.IsActor));
            Assert.Empty(Manager.CurrentTrackActor);
        }

        [Fact]
        public void StartAppliesTheAppConfigFromTheServer()
        {
            Boot();
            Data.SetClientAppConfig(0, 0, 7, 0);
            Output.GetStringBuilder().Clear();
            Restart();
            Assert.Contains("[config] https://config.example/MergeZombie/LIVE/config.json: answered", Output.ToString());
            using JsonDocument config = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AppConfig", "LIVE", "config.json")));
            // The expected count is read from the config file copied under the output's
            // AppConfig/LIVE folder, so the test follows that file rather than a number written
            // here.
            Assert.Equal(config.RootElement.GetProperty("interad").GetInt32(), Data.ShopInteradCount);
            Assert.False(Data.IsNoAds);
        }

        [Fact]
        public void PauseSchedulesTheLocalPushAndResumeCancelsIt()
        {
            BootPastGuide();
            // Booting on the default platform cancels all pushes. The LinuxPlayer boot below
            // checks that this cancel line is not printed there.
            Assert.Contains("[push] all cancelled", Output.ToString());
            Do("pause");
            Assert.Contains("[push] scheduled #1234 in 6 h", Output.ToString());
            DateTime due = TORREREN_AppHelper.Instance.PushSchedule[1234];
            // The lower bound of 5.9 hours leaves room for the time passed since the push was
            // scheduled on pause.
            Assert.InRange(due - DateTime.Now, TimeSpan.FromHours(5.9), TimeSpan.FromHours(6));
            Do("resume");
            Assert.Empty(TORREREN_AppHelper.Instance.PushSchedule);
            Assert.Contains("[push] cancelled #1234", Output.ToString());

            Game.Quit();
            Output.GetStringBuilder().Clear();
            Boot(RuntimePlatform.LinuxPlayer);
            Assert.DoesNotContain("[push] all cancelled", Output.ToString());
        }

        [Fact]
        public void BackKeyClosesPopupsThenQuits()
        {
            BootPastGuide();
            // The first escape only closes the shop popup. The game ends on the second escape,
            // when no popup is open.
            Do("click GameUIManager.OnClickShopOpen 0", "key escape");
            Assert.False(UI.IsPopup);
            Assert.False(Game.Ended);
            Do("key escape");
            Assert.True(Game.Ended);
        }

        [Fact]
        public void BoostMusicPlaysDuringSpeedUpAndMusicOffSilencesAll()
        {
            BootPastGuide();
            Assert.Equal("Sounds/lobby_bgm", SoundManager.s_Inst._CurrBGM);
            Do("click GameUIManager.OnClickActorSpeedDouble", "click CommonSpeedup.OnClickUseGem");
            Assert.Equal("Sounds/Boost_bgm", SoundManager.s_Inst._CurrBGM);
            Data.IsMusic = false;
            Restart();
            Assert.Equal("", SoundManager.s_Inst._CurrBGM);
            // With music off, the speed-up still spends gems, down to 4, but starts no boost
            // music.
            Do("click GameUIManager.OnClickActorSpeedDouble", "click CommonSpeedup.OnClickUseGem");
            Assert.Equal(4, Data.CurrentPlayerGem);
            Assert.Equal("", SoundManager.s_Inst._CurrBGM);
        }

        [Fact]
        public void HintHandPointsAtTheTrackOrTheBuyButtonUntilATouch()
        {
            BootPastGuide();
            StandBySlot a = Spawn(1), b = Spawn(1);
            Animator hand = Field<Animator>(UI, "guideHand_");
            RectTransform pos = Field<RectTransform>(UI, "guidePos_");
            // After 11 seconds without a touch the hint hand is shown at a non-zero position.
            // Putting both actors on the track then hides it.
            Do("wait 11");
            Assert.True(hand.gameObject.activeSelf);
            Assert.NotEqual(Vector2.zero, pos.anchoredPosition);
            ToTrack(a);
            ToTrack(b);
            Assert.False(hand.gameObject.activeSelf);

            Restart();
            hand = Field<Animator>(UI, "guideHand_");
            pos = Field<RectTransform>(UI, "guidePos_");
            Do("wait 11");
            Assert.True(hand.gameObject.activeSelf);
            // After the restart both actors are already on the track, and the hand is expected at
            // the fixed position (410, 78).
            Assert.Equal(new Vector2(410f, 78f), pos.anchoredPosition);
        }

        [Fact]
        public void TrackingEventsReachTheHelper()
        {
            Boot();
            Do("click GameUIManager.OnClickPolicyPopup true", "click PlayGuide.Phase1GuideFinal", "click GameUIManager.OnClickZombieCreate");
            foreach (string service in new[] { "FA", "FB" })
            {
                // Each event must reach both services, FA and FB, so every line is checked once
                // for each.
                Assert.Contains("[analytics] " + service + " MG02_Logo", Output.ToString());
                Assert.Contains("[analytics] " + service + " MG03_PrivacyPolicy_Agree", Output.ToString());
                Assert.Contains("[analytics] " + service + " D0_BuyZombie (Level=1)", Output.ToString());
            }
        }

        [Fact]
        public void IosRestoreFailsAndUnpaidRemoveAdsKeepsAds()
        {
            Boot(RuntimePlatform.IPhonePlayer);
            Do("click GameUIManager.OnClickPolicyPopup true", "click PlayGuide.Phase1GuideFinal");
            Do("click GameUIManager.CommonMyInformation", "click CommonInformation.IOS_Restore_NonConsumable");
            Assert.Equal("Restore Failed!!", Notice);
            Do("click GameUIManager.OnClickCloseRemoveAds true");
            Assert.Contains("removeAds", Game.Show());
            // Without a payment the purchase prints "not paid", keeps ads on and closes the
            // remove-ads popup.
            Do("click GameUIManager.OnClickIAPRemoveAds");
            Assert.Contains("[store] mergezombies.noads.ios: not paid", Output.ToString());
            Assert.False(Data.IsNoAds);
            Assert.DoesNotContain("removeAds", Game.Show());
        }
    }
}
