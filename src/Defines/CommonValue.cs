namespace Defines
{
    public static class CommonValue
    {
        // Popups open by tweening their scale up to full size.
        public const float DIRECTION_POPUP_SCALE = 1.0f;
        public const float DIRECTION_POPUP_TIME = 0.2f;

        // Free lucky draws a player can hold.
        public const int MAX_WATCH_SLOT_COUNT = 3;
    }

    // Prefab names, loaded as "Prefabs/" + name ("FX/" + name for EFFECT_MERGE_EXP).
    public static class StringData
    {
        public const string ACTOR_PREFAB = "Actor";
        public const string SLOT_PREFAB = "StandBySlot";
        public const string EFFECT_GOLD_TEXT = "EndGold";
        public const string EFFECT_ZOMBIE_MERGE = "ZombieMerge";
        public const string EFFECT_ENERGY = "EffectEnergy";
        public const string EFFECT_MERGE_EXP = "MergeExp";
    }
}
