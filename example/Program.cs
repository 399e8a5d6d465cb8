// The start: builds the scene named on the command line (level 1 of mission 1 by default) as Unity
// would load it, runs it and prints what the scripts print, then what the screen shows.
using System.Linq;
using UnityEngine;

string scene = args.Length > 0 ? args[0] : "Scene_01";
if (scene == "Main Menu")
{
    Scenes.MainMenu();
    Engine.Run(2);
    CheckDailyBonuns check = Object.FindObjectOfType<CheckDailyBonuns>();
    DailyBonusUiController daily = check.DailyBonus.GetComponent<DailyBonusUiController>();
    int day = check.DailyBonus.activeSelf ? daily.RewardImages.FindIndex(button => button.interactable) + 1 : 0;
    System.Console.WriteLine("Screen: daily bonus " + (check.DailyBonus.activeSelf ? "up" : "not up")
        + ", " + (day > 0 ? "day " + day + " can be collected" : "no day to collect")
        + ", Dollars " + PlayerPrefs.GetInt("Dollars", 0)
        + ", " + Object.FindObjectOfType<Belderix.Achievements.GameAchievements>().transform.GetChild(0).childCount + " achievement rows"
        + ", " + Object.FindObjectOfType<Belderix.Statistics.GameStats>().transform.GetChild(0).childCount + " statistic rows");
    if (day > 0)
    {
        // The player collects the day's bonus.
        daily.gameObject.SendMessage("RewardCollected_Day" + day);
        Engine.Run(2);
        System.Console.WriteLine("Screen: day " + day + " collected, Dollars " + PlayerPrefs.GetInt("Dollars", 0)
            + ", daily bonus " + (check.DailyBonus.activeSelf ? "up" : "closed"));
    }
}
else
{
    Scenes.Level(scene);
    UIController ui = Object.FindObjectOfType<UIController>();
    // Runs until the enemies' bullets have killed the player, a minute at most.
    for (int second = 0; second < 60 && !ui.gameFailPanel.activeSelf; second++)
        Engine.Run(1);
    GameObject panel = new[] { ui.gameFailPanel, ui.gameCompletePanel, ui.pausePanel, ui.gameStartPanel }.FirstOrDefault(p => p.activeSelf);
    System.Console.WriteLine("Screen: hitpoints " + ui.playerController.hitpoints
        + ", kills " + ui.killedEnemies.text + ui.totalEnemies.text
        + ", " + (panel ? panel.name : "no panel") + " showing");
}
