/*
 * Checks fixed game rules against known numbers: gold amounts formatted with unit suffixes and
 * parsed back, screen-pixel offsets scaled into world units of the main orthographic camera, and
 * the five data tables loaded at start. The first test needs no boot. The other two call Boot
 * first, so that Camera.main and Data hold values before they are read.
 */
using System.Globalization;
using System.Linq;
using Defines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RulesTests : GameTest
    {
        [Fact]
        public void GoldTextUsesUnitStepsAndReadsBack()
        {
            // Each case pairs a raw value with its expected text and suffix. 999999 gives 999.99
            // K, so the text is cut to two decimals rather than rounded up to 1000 K.
            var cases = new (double value, string text, string unit)[]
            {
                (999.9, "999", ""), (1500, "1.5", "K"), (999999, "999.99", "K"),
                (1234567, "1.23", "M"), (2e9, "2", "B"), (3.5e12, "3.5", "T"),
            };
            foreach (var (value, text, unit) in cases)
            {
                // The suffix is passed by ref and starts as "x", so each case proves the method
                // overwrites it.
                string u = "x";
                Assert.Equal(text, Utils.TranslateGoldWrite(value, ref u));
                Assert.Equal(unit, u);
            }
            Assert.Equal(999, Utils.StringConvertInt("999"));
            Assert.Equal(1500, Utils.StringConvertInt("1.5K"));
            // The third argument is a precision in decimal places, which tolerates float rounding
            // in the parsed 1.23M.
            Assert.Equal(1230000, Utils.StringConvertInt("1.23M"), 3);
            Assert.Equal(2e9, Utils.StringConvertInt("2B"));
            Assert.Equal(3.5e12, Utils.StringConvertInt("3.5T"));
            // Text that cannot be parsed gives zero rather than throwing.
            Assert.Equal(0, Utils.StringConvertInt("abc"));
        }

        [Fact]
        public void ScreenPixelsBecomeWorldUnitsOfTheOrthographicCamera()
        {
            Boot();
            // An orthographic view is twice orthographicSize tall in world units, so dividing by
            // Screen.height gives world units per pixel. For example, size 5 on a 1000-pixel
            // screen gives 0.01.
            float perPixel = Camera.main.orthographicSize * 2f / Screen.height;
            Vector3 pos = new Vector3(100f, -50f, 3f);
            Utils.LocalPositionToScreenPosition(ref pos);
            Assert.Equal(100f * perPixel, pos.x, 4);
            Assert.Equal(-50f * perPixel, pos.y, 4);
            // Only x and y are scaled; z passes through unchanged.
            Assert.Equal(3f, pos.z);
        }

        [Fact]
        public void StartLoadsTheFiveTables()
        {
            // The culture is saved and restored in finally, so a failed boot cannot leave German
            // number formatting in place for later tests.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");   // a comma decimal separator reads the same tables
            try { Boot(); } finally { CultureInfo.CurrentCulture = culture; }
            Assert.Equal(1.07f, Data.GetActorInformationData(6).price_ratio);
            Assert.Equal(Enumerable.Range(1, 30), Data.ZombieActorList.Select(a => a.grade_));
            Assert.NotNull(Data.GetPlayerCurrentLevelData(50));
            Assert.Null(Data.GetPlayerCurrentLevelData(51));
            Assert.Empty(Data.GetTabShopItemData(SHOP_TAB.ZOMBIE));
            Assert.Equal(Enumerable.Range(10, 20), Data.GetTabShopItemData(SHOP_TAB.OTHER).Select(i => i.itemID_));
            Assert.Equal(Enumerable.Range(1, 9), Data.GetTabShopItemData(SHOP_TAB.GEM).Select(i => i.itemID_));
            Assert.Equal(2, Data.GetQuestItemList(QUEST_TYPE.DAILY).Count);
            Assert.Equal(37, Data.GetQuestItemList(QUEST_TYPE.ACHIEVEMENT).Count);
            // Each level from 1 to 50 must list exactly as many slot positions as its incubator
            // count.
            for (int level = 1; level <= 50; level++)
            {
                int slots = Data.GetPlayerCurrentLevelData(level).IncubatorCount_;
                Assert.Equal(slots, Data.GetSlotOpenPositionData(slots).Count);
            }
        }
    }
}
