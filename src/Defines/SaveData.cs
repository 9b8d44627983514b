/*
 * Serializable save records for the game: ActorSaveData holds one zombie's grade, slot and lap
 * state, and GameInfoData collects them in a list. AchievementData holds the quest counters, and
 * PlayerCurrentData holds settings, currencies, levels and timers. Every field initializer gives
 * the value a freshly created object starts with, so a new PlayerCurrentData is already a valid
 * starting player. The counter lists are created at full length, so code can index any group on a
 * fresh object without adding entries first.
 */
using System;
using System.Collections.Generic;

namespace Defines
{
    [Serializable]
    public class ActorSaveData
    {
        public int actorGrade_;
        public int slotIndex_;
        public bool isRunning_;
        public bool actorOnTrack_;
        public float animationPlayTime_;
    }

    [Serializable]
    public class GameInfoData
    {
        /// <summary>
        /// Created empty rather than left null, so a new game with no zombies can loop over or add
        /// to the list at once.
        /// </summary>
        public List<ActorSaveData> ActorSaveList_ = new List<ActorSaveData>();
    }

    [Serializable]
    public class AchievementData
    {
        // One count per daily quest group: merges, rewarded ads watched.
        public List<int> dailyCount_ = new List<int> { 0, 0 };
        // Spawned zombies of grades 4, 7, 11, 15, 19, 23, 27, 30; index 8 counts days with all dailies done.
        public List<int> achiveGetCount_ = new List<int> { 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        // Achievement rows claimed, one per group.
        public List<int> achiveSuccessCount_ = new List<int> { 0, 0, 0, 0, 0, 0, 0, 0 };
    }

    // A new player's state.
    [Serializable]
    public class PlayerCurrentData
    {
        public bool isPolicy_ = false;
        public bool sound_ = true;
        public bool music_ = true;
        public bool isCompleteGuidePhase1_ = false;
        public bool adsOn_Off_ = true;
        public bool buyNoAds_ = false;
        public bool daily1Complete_ = false;
        public bool daily2Complete_ = false;
        public bool isReview_ = false;

        public int playerLv_ = 1;
        public int currentMaxActor_ = 1;
        public int workinglineLevel_ = 0;
        public int discountLevel_ = 0;
        /// <summary>
        /// Starts at the cap from CommonValue.MAX_WATCH_SLOT_COUNT (3), so a new player begins with
        /// every free draw slot filled.
        /// </summary>
        public int freeLuckydrawCount_ = CommonValue.MAX_WATCH_SLOT_COUNT;
        public int interad_ = 3;            // overwritten by the app config
        public int bonusGoldenTube_ = 0;
        public int guideStep_ = 0;
        public int retentionCount_ = 0;
        public int moregame_ = 0;
        public int review_ = 0;

        /// <summary>
        /// These amounts are doubles, so they can grow far beyond the int and long ranges.
        /// </summary>
        public double currentGem_ = 10;
        public double currentGold_ = 100;   // covers the guide's first two quick buys
        public double currentExp_ = 0;
        public double reservationGem_ = 0;
        public double reservationGold_ = 0;
        public double totalPlayerGold_ = 0;

        public float timeBonusRatio_ = 1f;

        // Year 1 means never.
        public DateTime exitTime_;
        /// <summary>
        /// When unassigned, these three hold default(DateTime), as exitTime_ does.
        /// </summary>
        public DateTime timeBonusEndTime_;
        public DateTime enegyBonusTime_;
        public DateTime luckyDrawTime_;

        /// <summary>
        /// Starts empty, and a grade gets a key only when something stores one. Reading with the
        /// indexer for a grade that has no key throws KeyNotFoundException, so a lookup needs
        /// TryGetValue or ContainsKey.
        /// </summary>
        public Dictionary<int, int> gradeBuyCountList_ = new Dictionary<int, int>();
    }
}
