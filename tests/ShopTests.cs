/*
 * Drives the shop popup through scripted clicks and waits, then checks energy (CurrentPlayerGold),
 * gems, board zombies, open popups and ad or store log lines. The helpers read private fields by
 * name through Field. Row indexes the zombie rows by grade minus one, and Name, Price and
 * AdOffered read that row's label, its first price text and whether its second button group is
 * active. Do runs its steps in order, so a click only lands once the popup it targets is open.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : GameTest
    {
        /// <summary>
        /// The grades of every zombie on the board, sorted so that the asserts ignore slot order.
        /// </summary>
        int[] BoardGrades() { return Manager.CurrentBoardAllActor.Select(a => a.ActorInfo.grade_).OrderBy(g => g).ToArray(); }

        /// <summary>
        /// Grade 1 is row 0. In the Do scripts ShopItem#n likewise names the row for grade n+1, as
        /// the 258 price of row 6 and the buy on ShopItem#5 show.
        /// </summary>
        ShopItem Row(int grade) { return Field<List<ShopItem>>(Field<ShopPopup>(UI, "shopPopup_"), "zombieShopItemList_")[grade - 1]; }
        string Name(int grade) { return Field<Text>(Row(grade), "itemName_").text; }
        string Price(int grade) { return Field<Text[]>(Row(grade), "buyGold_")[0].text; }
        bool AdOffered(int grade) { return Field<GameObject[]>(Row(grade), "BtnGroup_")[1].activeSelf; }

        /// <summary>
        /// With grade 10 as the best, rows up to grade 10 are named while row 11 shows ??????.
        /// 10000 energy covers several energy buys.
        /// </summary>
        void BootWithBestGrade10()
        {
            BootPastGuide();
            Data.CurrentMaxActorGrade = 10;
            Data.CurrentPlayerGold = 10000;
        }

        [Fact]
        public void ZombieTabSellsUnlockedGradesForEnergyOrGemsAndOffersAFreeZombieByAd()
        {
            BootWithBestGrade10();
            Data.CurrentPlayerGem = 40;
            Do("click GameUIManager.OnClickShopOpen 0", "wait 0.1");
            Assert.Equal("Zombie 10", Name(10));
            Assert.Equal("??????", Name(11));
            Assert.Equal("258", Price(6));
            // Row 7 costs 35 gems, so the gem buy below takes 40 down to 5.
            Assert.Equal("35", Price(7));

            // The bool argument picks the payment: false pays energy, true pays gems.
            Do("click ShopItem#5.OnClickBuyItem false");
            Assert.Equal(10000 - 258, Data.CurrentPlayerGold);
            Data.CurrentPlayerGold = 30;   // energy below the gem price does not stop a gem buy
            Do("wait 0.1", "click ShopItem#6.OnClickBuyItem true");
            Assert.Equal(5, Data.CurrentPlayerGem);
            Assert.Equal(new[] { 6, 7 }, BoardGrades());
            // Right after these buys, row 8 does not offer a free zombie by ad.
            Assert.False(AdOffered(8));

            // After 300 s of waiting and a reopen of the shop, the free-zombie flag is set and row
            // 8 offers it.
            Do("wait 300", "click ShopPopup.OnClickShopClose", "click GameUIManager.OnClickShopOpen 0");
            Assert.True(Data.freeActor_);
            Assert.True(AdOffered(8));
            // Watching the ad adds a grade-8 zombie, clears the flag, closes the shop and opens
            // the reward popup naming that zombie.
            Do("click ShopItem#7.OnClickWatchAds", "wait 0.5");
            Assert.Contains("[ads] rewarded ad watched", Output.ToString());
            Assert.Contains(8, BoardGrades());
            Assert.False(Data.freeActor_);
            Assert.Contains("reward", Popups());
            Assert.DoesNotContain("shop", Popups());
            Assert.Equal("Zombie 8", Text("rewardActorName_"));
        }

        [Fact]
        public void ZombieRowPriceGrowsWithEachBuyAndFollowsTheDiscountLevel()
        {
            BootWithBestGrade10();
            Data.CurrentPlayerDiscountLevel = 2;
            Do("click GameUIManager.OnClickShopOpen 0", "wait 0.1");
            double paid = 0;
            for (int buys = 0; buys < 3; buys++)
            {
                Do("click ShopItem#5.OnClickBuyItem false");
                // Each buy multiplies the row's price by 1.07, and discount level 2 takes 10% off.
                // The three buys cost 258 x 0.9 = 232.2, then 248.45, then 265.85.
                paid += 258 * System.Math.Pow(1.07f, buys) * 0.9f;
                // Precision 6 absorbs the float rounding of 1.07f and 0.9f.
                Assert.Equal(10000 - paid, Data.CurrentPlayerGold, 6);
            }
            Do("click ShopPopup.OnClickShopClose", "click GameUIManager.OnClickShopOpen 0");
            Assert.Equal("284", Price(6));   // 258 x 1.07^3 x 0.9 = 284.46
        }

        [Fact]
        public void OtherTabSellsWorkingLineAndDiscountLevelsInOrder()
        {
            BootPastGuide();
            // 2100 pays for the working line (50) and the discount level (2000), leaving exactly
            // 50.
            Data.CurrentPlayerGold = 2100;
            Do("click GameUIManager.OnClickShopOpen 1", "click ShopOtherItem#0.OnClickWorkinglineShopItem");
            Assert.Equal(1, Data.CurrentPlayerWorkingLevel);
            Assert.Equal(2050, Data.CurrentPlayerGold);
            Assert.Equal("lv.1", Text("workinglineLevelText_"));
            // Working level 1 shows an energy bonus of X1.10.
            Assert.Equal("X1.10", Text("energyratioBonusChild_"));
            // After the first working-line buy, the sprite on the first child of the first track
            // slot is tinted with GetShopItemColor(0).
            Color frame = Field<TrackSlot[]>(Manager, "trackSlot_")[0].transform.GetChild(0).GetComponent<SpriteRenderer>().color;
            Assert.Equal(Manager.GetShopItemColor(0), frame);

            Do("click RewardPopup.OnClickRewardClose", "click ShopOtherItem#1.OnClickDiscountShopItem");
            Assert.Equal(1, Data.CurrentPlayerDiscountLevel);
            Assert.Equal(50, Data.CurrentPlayerGold);
            Assert.Equal("All Zombies 5% off", Text("discountDesc_"));
            Transform rows = Field<Transform>(Field<ShopPopup>(UI, "shopPopup_"), "otherItemParent_");
            // After both buys, both rows on the other tab report ItemLevel 2.
            Assert.Equal(new[] { 2, 2 }, new[] { 0, 1 }.Select(i => rows.GetChild(i).GetComponent<ShopOtherItem>().ItemLevel));

            Do("click RewardPopup.OnClickRewardClose", "click ShopPopup.OnClickTab 0", "click ShopItem#0.OnClickBuyItem false");
            // Discount level 1 is 5% off, so the 5-energy grade-1 zombie costs 4.75, leaving
            // 45.25.
            Assert.Equal(50 - 5 * 0.95f, Data.CurrentPlayerGold, 6);
        }

        [Fact]
        public void GemTabBoostPaysEnergyAndStoreItemsGiveNothingWhenUnpaid()
        {
            BootPastGuide();
            Spawn(1);
            // The boost on the gem tab costs all 10 starting gems and shows 3.6K energy. That
            // energy is credited only after the reward popup closes, taking 100 to 3700.
            Do("click GameUIManager.OnClickShopOpen 2", "click ShopOtherItem#6.OnClickWarpShopItem", "wait 0.5");
            Assert.Equal(0, Data.CurrentPlayerGem);
            Assert.Equal("Energy 3.6K", Text("energyCountText_"));
            Assert.Equal(100, Data.CurrentPlayerGold);
            Do("click RewardPopup.OnClickRewardClose", "wait 1.5");
            Assert.Equal(100 + 3600, Data.CurrentPlayerGold);

            Data.CurrentPlayerGem = 10;
            // With the store not paying, the gem pack, the package and remove-ads each log "not
            // paid". None of them changes gems, energy or the no-ads setting, and no reward popup
            // opens.
            Do("click ShopOtherItem#0.OnClickGemShopItem", "click ShopPackageItem.OnClickPackageItem", "click GameUIManager.OnClickIAPRemoveAds", "wait 2");
            string output = Output.ToString();
            Assert.Contains("[store] mergezombies.30gems.aos: not paid", output);
            Assert.Contains("[store] mergezombies.package1.aos: not paid", output);
            Assert.Contains("[store] mergezombies.noads.aos: not paid", output);
            Assert.Equal(10, Data.CurrentPlayerGem);
            Assert.Equal(100 + 3600, Data.CurrentPlayerGold);
            Assert.False(Data.IsNoAds);
            Assert.DoesNotContain("reward", Popups());
        }

        [Fact]
        public void PaidGemPackAddsItsGems()
        {
            BootPastGuide();
            // Making the test store pay lets the purchase succeed. The 30 gems arrive only after
            // the reward popup closes and 2 s pass: 10 + 30 = 40.
            TORREREN_AppHelper.Instance.storePaysForTest = true;
            Do("click GameUIManager.OnClickShopOpen 2", "click ShopOtherItem#0.OnClickGemShopItem");
            Assert.Contains("[store] mergezombies.30gems.aos: paid", Output.ToString());
            Assert.Equal("Gems x 30", Text("gemCountText_"));
            Assert.Equal(10, Data.CurrentPlayerGem);
            Do("click RewardPopup.OnClickRewardClose", "wait 2");
            Assert.Equal(40, Data.CurrentPlayerGem);
        }

        [Fact]
        public void ShopClosesShowAnInterstitialEveryThirdAndTheRemoveAdsOfferEveryFifteenthUntilAdsAreOff()
        {
            BootPastGuide();
            // Integer division close / 3 gives the interstitials shown so far, for example 1 after
            // the third close and 5 after the fifteenth. The remove-ads offer appears only on the
            // fifteenth close.
            for (int close = 1; close <= 15; close++)
            {
                Do("click GameUIManager.OnClickShopOpen 0", "click ShopPopup.OnClickShopClose");
                Assert.Equal(close / 3, Count("[ads] interstitial shown"));
                Assert.Equal(close == 15, Popups().Contains("removeAds"));
            }
            // After declining with false and setting the app config to (0, 1, 3, 0), fifteen more
            // closes leave the count at 5 and show no remove-ads popup.
            Do("click GameUIManager.OnClickCloseRemoveAds false");
            Data.SetClientAppConfig(0, 1, 3, 0);
            for (int close = 16; close <= 30; close++) Do("click GameUIManager.OnClickShopOpen 0", "click ShopPopup.OnClickShopClose");
            Assert.Equal(5, Count("[ads] interstitial shown"));
            Assert.DoesNotContain("removeAds", Popups());
        }

        [Fact]
        public void FreeUpgradeOffersTheBoughtZombieOneGradeUpByAd()
        {
            BootPastGuide();
            Data.CurrentMaxActorGrade = 8;
            Data.CurrentPlayerGold = 10000;
            Do("click GameUIManager.OnClickShopOpen 0", "wait 0.1");
            // Grade-1 buys repeat, at most four times, until the free-upgrade popup appears.
            for (int buys = 0; buys < 4 && !Popups().Contains("freeUpgrade"); buys++) Do("click ShopItem#0.OnClickBuyItem false");
            Assert.Contains("freeUpgrade", Popups());
            int[] before = BoardGrades();
            Do("click CommonFreeUpgrade.OnClickAdsUpgrade", "wait 0.5");
            Assert.Contains("[ads] rewarded ad watched", Output.ToString());
            // The ad upgrade turns one grade-1 zombie into grade 2. The sorted grades lose their
            // lowest entry and gain a 2 at the end, so every other zombie on the board must be
            // grade 2 or lower.
            Assert.Equal(before.Skip(1).Append(2).ToArray(), BoardGrades());
            Assert.DoesNotContain("shop", Popups());
        }
    }
}
