// Stand-in for the maker's app helper's achievement ids, not the real SDK:
// exactly the ids QuestItem.cs unlocks.
public static class Achievement
{
    public enum ACHI_ID
    {
        Achievement_DailyQuest1,
        Achievement_DailyQuest2,
        Achievement_DailyQuest3,
        Achievement_DailyQuest4,

        Achievement_Zombie1Level4, Achievement_Zombie2Level4, Achievement_Zombie3Level4, Achievement_Zombie4Level4, Achievement_Zombie5Level4,
        Achievement_Zombie1Level7, Achievement_Zombie2Level7, Achievement_Zombie3Level7, Achievement_Zombie4Level7, Achievement_Zombie5Level7,
        Achievement_Zombie1Level11, Achievement_Zombie2Level11, Achievement_Zombie3Level11, Achievement_Zombie4Level11, Achievement_Zombie5Level11,
        Achievement_Zombie1Level15, Achievement_Zombie2Level15, Achievement_Zombie3Level15, Achievement_Zombie4Level15, Achievement_Zombie5Level15,
        Achievement_Zombie1Level19, Achievement_Zombie2Level19, Achievement_Zombie3Level19, Achievement_Zombie4Level19, Achievement_Zombie5Level19,

        Achievement_Zombie1Level23, Achievement_Zombie2Level23, Achievement_Zombie3Level23, Achievement_Zombie4Level23,
        Achievement_Zombie1Level27, Achievement_Zombie2Level27, Achievement_Zombie3Level27, Achievement_Zombie4Level27,
        Achievement_Zombie1Level30, Achievement_Zombie2Level30, Achievement_Zombie3Level30, Achievement_Zombie4Level30
    }
}
