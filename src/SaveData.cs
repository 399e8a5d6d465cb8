/*
 * Holds the achievement and statistic lists that a run's kills feed into. It is a
 * ScriptableObject, and the scenes give AdsManager a fresh one unless a test passes its own.
 * UpdateAchievements adds the value to every entry of the given type that is still below its max,
 * and shows UIController's banner when that add reaches the max. UpdateStatistics hands the value
 * to every entry of the given type through AddValue.
 */
using System.Collections.Generic;
using UnityEngine;
using Belderix.Achievements;
using Belderix.Statistics;
using AchievementType = Belderix.Achievements.Type;
using StatisticType = Belderix.Statistics.Type;

public class SaveData : ScriptableObject
{
    // Headshot achievements count headshots, the others count kills.
    public List<ItemData> gameAchievements = new List<ItemData>
    {
        new ItemData { Title = "Glass Eye", description = "Kill 10 enemies with a headshot", max = 10, type = AchievementType.GlassEye },
        new ItemData { Title = "Head Hunter", description = "Kill 25 enemies with a headshot", max = 25, type = AchievementType.HeadHunter },
        new ItemData { Title = "Marksman", description = "Kill 50 enemies with a headshot", max = 50, type = AchievementType.MarksMan },
        new ItemData { Title = "Sharpshooter", description = "Kill 100 enemies with a headshot", max = 100, type = AchievementType.SharpShooter },
        new ItemData { Title = "Assault", description = "Kill 10 enemies", max = 10, type = AchievementType.Assault },
        new ItemData { Title = "Shock Trooper", description = "Kill 25 enemies", max = 25, type = AchievementType.ShockTrooper },
        new ItemData { Title = "Professional Killer", description = "Kill 50 enemies", max = 50, type = AchievementType.ProfessionalKiller },
        new ItemData { Title = "Lone Wolf", description = "Kill 100 enemies", max = 100, type = AchievementType.LoneWolf }
    };

    public List<StatsData> gameStats = new List<StatsData>
    {
        new StatsData { Title = "Headshots", description = "Enemies killed with a headshot", max = 9999, type = StatisticType.HeadShots },
        new StatsData { Title = "Enemy Kills", description = "Enemies killed", max = 9999, type = StatisticType.EnemyKills }
    };

    /// <summary>
    /// Each achievement type appears once in the list, so one call moves at most one entry.
    /// </summary>
    public void UpdateAchievements(AchievementType type, int value)
    {
        foreach (ItemData item in gameAchievements)
        {
            // The max check uses the count before the add, so an entry can end above its max. With
            // max 10 and current 9, an add of 3 gives 12 and shows the banner once; later adds
            // skip the entry.
            if (item.type == type && item.current < item.max)
            {
                item.current += value;
                // The banner shows the moment an entry reaches its max, where a level is running.
                if (item.current >= item.max && UIController.Instance)
                {
                    UIController.Instance.ShowAchUI(item.Title);
                }
            }
        }
    }

    public void UpdateStatistics(StatisticType type, int value)
    {
        foreach (StatsData item in gameStats)
        {
            if (item.type == type)
            {
                // Unlike achievements, no max is checked here and no banner is shown; the entry's
                // own AddValue gets the value as it is.
                item.AddValue(value);
            }
        }
    }
}
