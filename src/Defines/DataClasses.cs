using UnityEngine;

namespace Defines
{
    // One row of the zombie table.
    public class ActorData
    {
        public int grade_;
        public string spriteName_;
        public string actorName_;
        public double margetExp_;       // player experience for a merge into the next grade
        public double enegy_Sec_;       // energy a second while running
        public double first_Price_;
        public float price_ratio;       // price growth a purchase
        public float track_Time_;       // seconds a lap
        public double unlockedReward_;
        public int quickBuy_;
        public int freeTube_;
        public int adsBuyLv_;
        public int diamondPrice_;
        public Color trailColor_;
    }

    // One row of the player level table.
    public class PlayerLevelData
    {
        public int accountLv_;
        public double levelUpExp_;      // total experience that ends the level
        public double levelUpReward_;   // energy
        public int trackCount_;
        public int IncubatorCount_;
        public double maxOffReward_;    // gems
    }

    // One row of the slot position table.
    public class SlotPositionData
    {
        public int slotID_;             // the slot count this layout is for
        public Vector2 slotPosition_;
        public int slotDepth_;
    }

    // One row of the quest table.
    public class QuestData
    {
        public int questID_;
        public QUEST_TYPE questType_;
        public int group_;
        public string description_;
        public string description_kor_;
        public int rewardType_;         // 1 energy, 2 gems
        public int rewardCount_;
        public int goalCount_;
    }

    // One row of the shop table.
    public class ShopItemData
    {
        public int itemID_;
        public int tabCount_;           // SHOP_TAB
        public int productGroup_;
        public string productName_;
        public string productDesc_;
        public int productType_;
        public float productCount_;
        public int buyType_;
        public double buyPrice_;
    }
}
