/*
 * Drives the main menu scene and checks its daily bonus, achievements and statistics screens
 * through what they show and what they write to PlayerPrefs. Each test either seeds PlayerPrefs or
 * builds a fresh SaveData before loading the menu, then advances time with Engine.Run and reads
 * the UI hierarchy by child index. Button clicks are simulated with SendMessage on the named
 * handler, and their payouts are read back from the "Dollars" key. The three small helpers turn a
 * row of reward buttons or an entry's children into arrays that can be compared in one assertion.
 */
using System;
using System.Linq;
using Belderix.Achievements;
using Belderix.Statistics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Reads the Text on the given child of an entry, so a change in child order breaks every label
    /// assertion.
    /// </summary>
    static string Label(Transform item, int child)
    {
        return item.GetChild(child).GetComponent<Text>().text;
    }

    /// <summary>
    /// A reward counts as collected when the first child of its button is active; one bool per
    /// reward, in RewardImages order.
    /// </summary>
    static bool[] Collected(DailyBonusUiController daily)
    {
        return daily.RewardImages.Select(b => b.transform.GetChild(0).gameObject.activeSelf).ToArray();
    }

    /// <summary>
    /// A reward counts as collectable when its button is interactable.
    /// </summary>
    static bool[] Collectable(DailyBonusUiController daily)
    {
        return daily.RewardImages.Select(b => b.interactable).ToArray();
    }

    [Fact]
    public void TheDailyBonusOpensOnAFirstLaunchAndPaysTheDay()
    {
        Scenes.MainMenu();
        CheckDailyBonuns check = Find<CheckDailyBonuns>();
        DailyBonusUiController daily = check.DailyBonus.GetComponent<DailyBonusUiController>();
        // The popup must still be closed at 0.9 s and open by 1.1 s, which pins its delay between
        // those two times.
        Engine.Run(0.9f);
        Assert.False(check.DailyBonus.activeSelf);
        Engine.Run(0.2f);
        Assert.True(check.DailyBonus.activeSelf);
        Assert.False(check.MenuParent.activeSelf);
        Assert.Equal(new[] { "x100", "x200", "x300", "x400", "x500", "x600", "x700" }, daily.RewardImages.Select(b => Label(b.transform, 1)));
        // On a first launch only the day-one button is interactable.
        Assert.Equal(new[] { true, false, false, false, false, false, false }, Collectable(daily));
        daily.gameObject.SendMessage("RewardCollected_Day1");
        Assert.Equal(100, PlayerPrefs.GetInt("Dollars"));
        Assert.Equal(new[] { true, false, false, false, false, false, false }, Collected(daily));
        Assert.False(daily.RewardImages[0].interactable);
        // After collecting, the popup is expected to close and hand back to the menu within 1.6 s.
        Engine.Run(1.6f);
        Assert.False(check.DailyBonus.activeSelf);
        Assert.True(check.MenuParent.activeSelf);
    }

    [Fact]
    public void TheDailyBonusWaits24HoursAndStartsAgainAfterDaySeven()
    {
        // A login 23 hours ago is under a full day, so the bonus must stay closed.
        PlayerPrefs.SetInt("HasLogin", 0);
        PlayerPrefs.SetString("LoginDayTime", DateTime.Now.AddHours(-23).ToString());
        Scenes.MainMenu();
        Engine.Run(1.2f);
        Assert.False(Find<CheckDailyBonuns>().DailyBonus.activeSelf);

        // The second launch starts from a reset engine so nothing from the first scene carries
        // over.
        Engine.Reset();
        PlayerPrefs.SetInt("HasLogin", 0);
        PlayerPrefs.SetString("LoginDayTime", DateTime.Now.AddHours(-25).ToString());
        // Six gifts already taken: the first six rewards show as collected and only the seventh is
        // interactable.
        PlayerPrefs.SetInt("CurrentGiftCollected", 6);
        Scenes.MainMenu();
        Engine.Run(1.2f);
        DailyBonusUiController daily = Find<DailyBonusUiController>();
        Assert.Equal(new[] { true, true, true, true, true, true, false }, Collected(daily));
        Assert.Equal(new[] { false, false, false, false, false, false, true }, Collectable(daily));
        daily.gameObject.SendMessage("RewardCollected_Day7");
        Assert.Equal(700, PlayerPrefs.GetInt("Dollars"));
        // Collecting day seven pays 700 and wraps the gift counter back to 0, so the next cycle
        // begins at day one.
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentGiftCollected"));
        // The stored login time is rewritten to now; one minute of slack covers the test's own run
        // time and the string round trip.
        Assert.InRange(DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("LoginDayTime")), TimeSpan.Zero, TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void TheAchievementsScreenListsProgressAndPaysACollectedReward()
    {
        SaveData save = ScriptableObject.CreateInstance<SaveData>();
        // Entry 0 is set to 10 and entry 4 to 3, giving one finished entry and one in progress to
        // compare.
        save.gameAchievements[0].current = 10;
        save.gameAchievements[4].current = 3;
        Scenes.MainMenu(save);
        GameAchievements screen = Find<GameAchievements>();
        Transform content = screen.transform.GetChild(0);
        Assert.Equal(8, content.childCount);
        Transform assault = content.GetChild(4), glassEye = content.GetChild(0);
        Assert.Equal("Assault", Label(assault, 0));
        Assert.Equal("03 / 10", Label(assault, 2));
        // The bar fill is current over target: 3 / 10 = 0.3, matching the zero-padded "03 / 10"
        // label.
        Assert.Equal(0.3f, assault.GetChild(4).GetComponent<Image>().fillAmount);
        // Children 6, 7 and 8 are mutually exclusive state markers; an unfinished entry shows only
        // child 8.
        Assert.Equal(new[] { false, false, true }, new[] { 6, 7, 8 }.Select(i => assault.GetChild(i).gameObject.activeSelf));
        Assert.Equal(new[] { true, false, false }, new[] { 6, 7, 8 }.Select(i => glassEye.GetChild(i).gameObject.activeSelf));
        // Collecting the finished entry pays 100 and moves its marker from child 6 to child 7.
        glassEye.gameObject.SendMessage("OnRewardCollectButton");
        Assert.Equal(100, PlayerPrefs.GetInt("Dollars"));
        Assert.Equal(new[] { false, true, false }, new[] { 6, 7, 8 }.Select(i => glassEye.GetChild(i).gameObject.activeSelf));
        screen.gameObject.SendMessage("OnBackButtonClick");
        Assert.False(screen.gameObject.activeSelf);
    }

    [Fact]
    public void TheStatisticsScreenListsCounts()
    {
        SaveData save = ScriptableObject.CreateInstance<SaveData>();
        save.gameStats[1].current = 5;
        save.gameStats[1].max = 20;
        Scenes.MainMenu(save);
        // One short step runs before the statistics screen is read.
        Engine.Run(0.02f);
        GameStats screen = Find<GameStats>();
        Transform content = screen.transform.GetChild(0);
        Assert.Equal(2, content.childCount);
        Assert.Equal("Enemy Kills", Label(content.GetChild(1), 0));
        Assert.Equal("05 / 20", Label(content.GetChild(1), 2));
        // Fill is 5 / 20 = 0.25; on this screen the bar sits at child 3, not child 4 as on
        // achievements.
        Assert.Equal(0.25f, content.GetChild(1).GetChild(3).GetComponent<Image>().fillAmount);
        screen.gameObject.SendMessage("OnBackButtonClick");
        Assert.False(screen.gameObject.activeSelf);
    }

    [Fact]
    public void ATimeStatisticCountsWholeDaysInItsHours()
    {
        SaveData save = ScriptableObject.CreateInstance<SaveData>();
        save.gameStats[0].textType = TextType.Time;
        // As a time, 90000 s is 25 h exactly and 93784 s is 26 h 3 min 4 s; hours are not wrapped
        // at 24, so whole days stay inside the hour field.
        save.gameStats[0].current = 90000;
        save.gameStats[0].max = 93784;
        Scenes.MainMenu(save);
        Engine.Run(0.02f);
        Assert.Equal("25 : 00 : 00 / 26 : 03 : 04", Label(Find<GameStats>().transform.GetChild(0).GetChild(0), 2));
    }
}
