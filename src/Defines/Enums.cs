namespace Defines
{
    // Index of a sprite in a zombie's sprite sheet.
    public enum ACTORSPRITE
    {
        SLOT = 0,       // standing in a stand-by slot
        PICKED = 1,     // held by the finger
        RUN = 2,        // running, set mid-lap
        END = 3,        // end of a lap (the lap clip's last event)
    }

    public enum SCENE_STATE
    {
        LOGO,
        GAME,
    }

    public enum GAME_STATE
    {
        NONE,
    }

    // QuestType column of the quest table.
    public enum QUEST_TYPE
    {
        DAILY = 1,
        ACHIEVEMENT = 2,
    }

    // TabNumber column of the shop table, and the shop popup's tab index.
    public enum SHOP_TAB
    {
        ZOMBIE = 0,
        OTHER = 1,
        GEM = 2,
    }

    public enum REWARD_TYPE
    {
        GOLD,
        GOLDEN_TUBE,
        ENERGY,
        EARNINGS,
        WARP,
        GEM,
        DISCOUNT,
        WORKINGLEVEL,
        ACTOR,
        // RewardPopup handles the speed reward under GOLD.
        SPEED = GOLD,
    }
}
