/*
 * Lists ten achievements, each named after its goal. The values are positions, so inserting or
 * reordering entries shifts every value after them.
 */
namespace com.norlefen
{
    // In the order of AchievementsHandler's achievement IDs.
    public enum eAchievements
    {
        Complete_5_Levels,
        Complete_10_Levels,
        Complete_20_Levels,
        Complete_30_Levels,
        Die_A_Total_Of_20_Times,
        Claim_The_Day_5_Daily_Reward,
        Revive_A_Total_Of_30_Times,
        Play_As_Each_Animal_AtLeast_Once,
        Perform_A_Superlanding_By_Passing_Across_Atleast_5_Platforms,
        Perform_2_Consecutive_Superlandings
    }
}
