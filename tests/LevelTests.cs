/*
 * Drives whole levels step by step through Engine.Run and checks what the level scripts leave
 * behind: active panels and waves, UI text and colours, the player's hitpoints, Time.timeScale,
 * PlayerPrefs keys and the save data's statistics and achievements. Clicks and trigger hits are
 * sent as SendMessage calls, as the host would send them. Timing is checked by running just short
 * of an expected moment and then just past it. Tests that watch enemies set the player's hitpoints
 * very high before the first frame, and QuietLevel is used where no enemy should interfere.
 */
using System.Linq;
using System.Reflection;
using Belderix.Achievements;
using Belderix.Statistics;
using Greyman;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : GameTest
{
    [Fact]
    public void LevelStartShowsTheStartPanelOnTheNextFrame()
    {
        // timeScale starts at 0, so the check below proves that starting the level sets it back to
        // 1.
        Time.timeScale = 0;
        Scenes.Level();
        Engine.Run(0.02f);
        UIController ui = Find<UIController>();
        LevelHandler level = Find<LevelHandler>();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(10, ui.EnemyNames.Distinct().Count());
        Assert.All(ui.EnemyNames, name => Assert.Contains(name, UIController.namesList));
        Assert.Equal("0", ui.flagsText.text);
        Assert.True(level.EnemyWaves[0].activeSelf);
        Assert.False(level.EnemyWaves[1].activeSelf);
        Assert.True(ui.Tutorial.activeSelf);
        // On the first step only the tutorial is up, and one 0.02 s step later the start panel has
        // replaced it.
        Assert.False(ui.gameStartPanel.activeSelf);
        Engine.Run(0.02f);
        Assert.True(ui.gameStartPanel.activeSelf);
        Assert.False(ui.Tutorial.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstGame"));
    }

    [Fact]
    public void TheTutorialShowsOnlyOnLevelOneOfAFirstGame()
    {
        // With FirstGame already 1, the tutorial stays hidden on level 1, and after a reset it
        // also stays hidden on level 2.
        PlayerPrefs.SetInt("FirstGame", 1);
        Scenes.Level();
        Engine.Run(0.02f);
        Assert.False(Find<UIController>().Tutorial.activeSelf);
        Engine.Reset();
        Globals.currentLevelNumber = 2;
        Scenes.Level();
        Engine.Run(0.02f);
        Assert.False(Find<UIController>().Tutorial.activeSelf);
    }

    [Fact]
    public void EnemiesAreAlertedRunBetweenWaypointsAndFireAtThePlayer()
    {
        Scenes.Level();
        // High hitpoints keep the player alive for the 11 s this test runs, since with default
        // hitpoints enemy fire kills the player within 8 s.
        Find<playercontroller>().hitpoints = 100000;
        // Only the second enemy of the first wave gets damage 7, set before the first frame, so
        // the other keeps its own value, which the check below expects to be 10.
        Find<LevelHandler>().EnemyWaves[0].transform.GetChild(1).GetComponent<Basic_AI>().damageToPlayer = 7;
        Engine.Run(0.1f);
        UIController ui = Find<UIController>();
        Basic_AI enemy = Enemies[0];
        Assert.Contains(enemy.name, ui.EnemyNames);
        Assert.Equal(enemy.name, enemy.nameText.text);
        Assert.Contains(enemy.flagImg.sprite, ui.Flags);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Alerted"));
        // After 0.1 s no enemy is on the off-screen indicator yet, and two seconds later this one
        // is.
        Assert.Empty(OffScreenIndicator.Instance.targets);
        Engine.Run(2);
        Assert.Contains(enemy.transform, OffScreenIndicator.Instance.targets);
        EffectSettings bullet = Find<EffectSettings>();
        Assert.Equal(Find<PlayerTarget>().gameObject, bullet.Target);
        Assert.Contains(bullet.GetComponentInChildren<DamagePlayer>().enemyName, Enemies.Select(e => e.name));
        // The two enemies share one bullet prefab, and each one's bullets carry its own damage.
        EffectSettings[] bullets = GameObject.FindGameObjectsWithTag("Untagged").Select(g => g.GetComponent<EffectSettings>()).Where(b => b != null).ToArray();
        Assert.Equal(new[] { 7f, 10f }, bullets.Select(b => b.GetComponentInChildren<DamagePlayer>().damage).Distinct().OrderBy(d => d));
        // Nine more seconds are enough for the enemy to reach its second waypoint.
        Engine.Run(9);
        // Arrival is within 0.05 units, where the enemy stops to fire.
        Assert.InRange(Vector3.Distance(enemy.Waypoints[1].position, enemy.transform.position), 0, 0.05f);
    }

    [Fact]
    public void AnAlertedEnemyAlertsEnemiesEnteringItsDetector()
    {
        Scenes.Level();
        Engine.Run(0.1f);
        Basic_AI alerted = Enemies[0], other = Enemies[1];
        GameObject detector = alerted.GetComponentInChildren<Detector>().gameObject;
        // other starts unalerted and is alerted on entering; once both are cleared below, the same
        // entry no longer alerts it, so passing the alert on depends on the detector's enemy being
        // alerted.
        other.isAlerted = false;
        detector.SendMessage("OnTriggerEnter", PlayerCollider);
        detector.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
        Assert.True(other.isAlerted);
        alerted.isAlerted = other.isAlerted = false;
        detector.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
        Assert.False(other.isAlerted);
    }

    [Fact]
    public void AKilledEnemyIsRecordedAndReplacedByItsDeadBody()
    {
        Scenes.Level();
        Find<playercontroller>().hitpoints = 100000;
        // 2.1 s puts the enemy on the off-screen indicator, as the first enemy test shows, so its
        // removal on death can be checked.
        Engine.Run(2.1f);
        Basic_AI enemy = Enemies[0];
        SaveData save = AdsManager.Instance.saveData;
        // Health starts at 100, so 40 damage leaves 60 with the enemy still active, and the next
        // 60 kill it.
        enemy.TakeDamage(40, false);
        Assert.Equal(60, enemy.health);
        Assert.True(enemy.gameObject.activeSelf);
        enemy.TakeDamage(60, false);
        Assert.Equal(1, save.gameStats.Single(s => s.type == Belderix.Statistics.Type.EnemyKills).current);
        Assert.Equal(1, save.gameAchievements.Single(a => a.type == Belderix.Achievements.Type.Assault).current);
        Assert.Equal("1", Find<UIController>().killedEnemies.text);
        Assert.DoesNotContain(enemy.transform, OffScreenIndicator.Instance.targets);
        Assert.All(enemy.GetComponentsInChildren<Collider>(), c => Assert.False(c.enabled));
        Assert.Null(enemy.enemyGun.transform.parent);
        Assert.NotNull(enemy.enemyGun.GetComponent<Rigidbody>());
        Assert.False(enemy.gameObject.activeSelf);
        GameObject body = GameObject.FindGameObjectsWithTag("Untagged").Single(g => g.name == "DeadBody");
        Assert.Equal(enemy.transform.position, body.transform.position);
    }

    [Fact]
    public void AHeadshotKillAlsoMovesTheHeadshotAchievementsAndStatistic()
    {
        Scenes.Level();
        Engine.Run(0.1f);
        SaveData save = AdsManager.Instance.saveData;
        Basic_AI[] enemies = Enemies;
        // Only the first kill is a headshot, so the last four achievements count every kill and
        // reach 2, while the first four and the first statistic count only the headshot; the
        // second statistic counts both kills.
        enemies[0].TakeDamage(100, true);
        enemies[1].TakeDamage(100, false);
        Assert.Equal(new[] { 1, 1, 1, 1, 2, 2, 2, 2 }, save.gameAchievements.Select(a => a.current));
        Assert.Equal(new[] { 1, 2 }, save.gameStats.Select(s => s.current));
    }

    [Fact]
    public void ADeadEnemyTakesNoMoreDamage()
    {
        Scenes.Level();
        Engine.Run(0.1f);
        Basic_AI enemy = Enemies[0];
        enemy.TakeDamage(100, false);
        // A second hit on a dead enemy leaves health at 0 and counts no second kill.
        enemy.TakeDamage(100, false);
        Assert.Equal(0, enemy.health);
        Assert.Equal("1", Find<UIController>().killedEnemies.text);
        Assert.Equal(1, AdsManager.Instance.saveData.gameStats[1].current);
    }

    [Fact]
    public void ClearingEveryWaveCompletesTheLevel()
    {
        Scenes.Level();
        Find<playercontroller>().hitpoints = 100000;
        Engine.Run(0.1f);
        UIController ui = Find<UIController>();
        LevelHandler level = Find<LevelHandler>();
        // Killing both enemies of the first wave gives 2 of 3, and the next wave appears between
        // 1.4 s and 1.6 s later.
        foreach (Basic_AI enemy in Enemies)
            enemy.TakeDamage(100, false);
        Assert.Equal("2", ui.killedEnemies.text);
        Assert.Equal(" / 3", ui.totalEnemies.text);
        Engine.Run(1.4f);
        Assert.False(level.EnemyWaves[1].activeSelf);
        Engine.Run(0.2f);
        Assert.True(level.EnemyWaves[1].activeSelf);
        Engine.Run(0.1f);
        // The complete panel shows between 2.9 s and 3.1 s after the last kill, paying 300
        // dollars, unlocking level 2 of mission 1 and stopping time.
        Enemies.Single().TakeDamage(100, false);
        Engine.Run(2.9f);
        Assert.False(ui.gameCompletePanel.activeSelf);
        Engine.Run(0.2f);
        Assert.True(ui.gameCompletePanel.activeSelf);
        Assert.Equal(300, PlayerPrefs.GetInt("Dollars"));
        Assert.Equal("300", ui.rewardCollected.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Mission1Level2"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void KillsPastTheLastWaveRaiseTheCounterWithoutANewWave()
    {
        QuietLevel();
        LevelHandler level = Find<LevelHandler>();
        // QuietLevel switched the waves off, so the second wave being active after 2 s shows that
        // these kills started it, and the counter keeps rising to 4.
        for (int i = 0; i < 4; i++)
            level.UpdateEnemyKillCount();
        Engine.Run(2);
        Assert.Equal("4", Find<UIController>().killedEnemies.text);
        Assert.True(level.EnemyWaves[1].activeSelf);
    }

    [Fact]
    public void CompletingLevelSixteenUnlocksSeventeenAndNoLevelAfterIt()
    {
        QuietLevel();
        // The scene is built as level 1, and the number is changed afterwards, before CompleteGame
        // runs.
        Globals.currentLevelNumber = 16;
        Find<LevelHandler>().StartCoroutine(Find<UIController>().CompleteGame());
        Engine.Run(3.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Mission1Level17"));
        Engine.Reset();
        QuietLevel();
        Globals.currentLevelNumber = 17;
        Find<LevelHandler>().StartCoroutine(Find<UIController>().CompleteGame());
        Engine.Run(3.1f);
        Assert.True(Find<UIController>().gameCompletePanel.activeSelf);
        Assert.False(PlayerPrefs.HasKey("Mission1Level18"));
    }

    [Fact]
    public void EnemyBulletsKillThePlayerAndTheFailPanelNamesTheKiller()
    {
        Scenes.Level();
        UIController ui = Find<UIController>();
        Engine.Run(8);
        Assert.Equal(0, ui.playerController.hitpoints);
        Assert.True(ui.gameFailPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Ename is non-public, so it is read by reflection, and it must hold one of the enemies'
        // names.
        object killer = typeof(UIController).GetField("Ename", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ui);
        Assert.Contains(killer, Enemies.Select(e => e.name));
    }

    [Fact]
    public void TheKillZoneKillsThePlayer()
    {
        QuietLevel();
        // The kill zone sets hitpoints to 0 at once, and the fail panel and the time stop follow
        // within 1.1 s.
        Find<PlayerDeath>().gameObject.SendMessage("OnTriggerEnter", PlayerCollider);
        Assert.Equal(0, Find<playercontroller>().hitpoints);
        Engine.Run(1.1f);
        Assert.True(Find<UIController>().gameFailPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseParksHealthAndStopsTimeUntilResumed()
    {
        QuietLevel();
        UIController ui = Find<UIController>();
        // Pausing shows 100 hitpoints until resuming gives the 40 back; time keeps running 1.1 s
        // after the pause and has stopped by 1.3 s.
        ui.playerController.hitpoints = 40;
        ui.gameObject.SendMessage("PauseGame");
        Assert.Equal(100, ui.playerController.hitpoints);
        Assert.True(ui.pausePanel.activeSelf);
        Engine.Run(1.1f);
        Assert.Equal(1, Time.timeScale);
        Engine.Run(0.2f);
        Assert.Equal(0, Time.timeScale);
        ui.gameObject.SendMessage("ResumeGame");
        Assert.Equal(40, ui.playerController.hitpoints);
        Assert.Equal(1, Time.timeScale);
        Assert.False(ui.pausePanel.activeSelf);
        // Pausing twice and resuming within 1.2 s gives the health back and leaves time running.
        ui.gameObject.SendMessage("PauseGame");
        ui.gameObject.SendMessage("PauseGame");
        Engine.Run(0.5f);
        ui.gameObject.SendMessage("ResumeGame");
        // At 1.5 s after the pauses time still runs, past the 1.1 s to 1.3 s window in which a
        // single pause stopped it.
        Engine.Run(1);
        Assert.Equal(40, ui.playerController.hitpoints);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LeavingTheLevelLoadsTheRightScene()
    {
        QuietLevel();
        UIController ui = Find<UIController>();
        ui.gameObject.SendMessage("MenuBtn");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        Assert.True(Globals.isShowRateUs);
        // NextBtn raises the level to 2 and loads Scene_01 in mission 1 and Scene_02 in mission 2,
        // and RestartGame reloads that same scene.
        ui.gameObject.SendMessage("NextBtn");
        Assert.Equal(2, Globals.currentLevelNumber);
        Assert.Equal("Scene_01", SceneManager.GetActiveScene().name);
        Globals.currentMission = 2;
        ui.gameObject.SendMessage("NextBtn");
        Assert.Equal("Scene_02", SceneManager.GetActiveScene().name);
        ui.gameObject.SendMessage("RestartGame");
        Assert.Equal("Scene_02", SceneManager.GetActiveScene().name);
        // The killer name given to FailGame plays no part here; only the closing of the fail panel
        // is checked.
        ui.FailGame("x");
        ui.gameObject.SendMessage("CloseRespawnPopup");
        Assert.False(ui.gameFailPanel.activeSelf);
    }

    [Fact]
    public void AutofireAndZoomButtonsSwitch()
    {
        QuietLevel();
        UIController ui = Find<UIController>();
        // Autofire starts on, so the first click turns it off, greys its button and shows the
        // manual fire button, and the second click reverses all three; zoom starts off, so its
        // first click turns its button green.
        ui.gameObject.SendMessage("Autofire");
        Assert.False(ui.fireComponent.autoFire);
        Assert.Equal(Color.gray, ui.autoFireBtn.image.color);
        Assert.True(ui.fireBtn.activeSelf);
        ui.gameObject.SendMessage("Autofire");
        Assert.True(ui.fireComponent.autoFire);
        Assert.Equal(Color.green, ui.autoFireBtn.image.color);
        Assert.False(ui.fireBtn.activeSelf);
        ui.gameObject.SendMessage("ZoomBtnClick");
        Assert.Equal(Color.green, ui.zoomBtn.image.color);
        ui.gameObject.SendMessage("ZoomBtnClick");
        Assert.Equal(Color.gray, ui.zoomBtn.image.color);
    }

    [Fact]
    public void AWatchedVideoDoublesTheLevelReward()
    {
        QuietLevel();
        UIController ui = Find<UIController>();
        Find<LevelHandler>().StartCoroutine(ui.CompleteGame());
        Engine.Run(3.1f);
        // The 3.1 s run finishes CompleteGame, which pays 300 dollars, so the first double brings
        // the total to 600.
        ui.CalculateStats();
        ui.ParentObj.transform.GetChild(3).gameObject.SendMessage("DoubleReward");
        Assert.Equal(600, PlayerPrefs.GetInt("Dollars"));
        Assert.Equal("600", ui.rewardCollected.text);
        // A second video pays the cash once more, not once for each click before it.
        ui.ParentObj.transform.GetChild(3).gameObject.SendMessage("DoubleReward");
        Assert.Equal(900, PlayerPrefs.GetInt("Dollars"));
    }

    [Fact]
    public void WithNoVideoLoadedTheNoVideoEffectShowsForTwoSeconds()
    {
        QuietLevel();
        UIController ui = Find<UIController>();
        AdsManager.Instance.rewardedVideoLoaded = false;
        // With no rewarded video loaded, DoubleReward pays nothing and shows noVideoEffect, which
        // is hidden again by 2.1 s.
        ui.gameObject.SendMessage("DoubleReward");
        Assert.True(ui.noVideoEffect.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Dollars"));
        Engine.Run(2.1f);
        Assert.False(ui.noVideoEffect.activeSelf);
    }

    static Rankings[] Rows(UIController ui)
    {
        // One Rankings per child of ParentObj, in child order; a child without Rankings gives
        // null.
        return Enumerable.Range(0, ui.ParentObj.transform.childCount).Select(i => ui.ParentObj.transform.GetChild(i).GetComponent<Rankings>()).ToArray();
    }

    [Fact]
    public void RankingsListTenRowsMostKillsFirstWithThePlayerInYellow()
    {
        QuietLevel();
        UIController ui = Find<UIController>();
        PlayerPrefs.SetString("PlayerName", "Ace");
        // With 20 kills at 100 per kill the player tops the table with reward 2000 and rank 1, in
        // yellow, above rows sorted by kills and numbered 1 to 10.
        Find<SpawnEnemiesController>().enemiesKilled = 20;
        ui.CalculateStats();
        Rankings[] rows = Rows(ui);
        Assert.Equal(10, rows.Length);
        Assert.Equal("Ace", rows[0].name.text);
        Assert.Equal(Color.yellow, rows[0].name.color);
        Assert.Equal("2000", rows[0].reward.text);
        Assert.Equal(1, ui.playerRank);
        int[] kills = rows.Select(r => int.Parse(r.kills.text)).ToArray();
        Assert.Equal(kills.OrderByDescending(k => k), kills);
        Assert.All(rows, r => Assert.Equal(int.Parse(r.kills.text) * 100, int.Parse(r.reward.text)));
        Assert.Equal(Enumerable.Range(1, 10).Select(n => n.ToString()), rows.Select(r => r.num.text));
    }

    [Fact]
    public void APlayerTyingAnEnemyIsRankedAboveIt()
    {
        QuietLevel();
        UIController ui = Find<UIController>();
        // Giving the player as many kills as RandNumList[0] forces a tie, and the player's row,
        // found by the name Player, must sit directly above the tied row, with playerRank as its
        // one-based position.
        Find<SpawnEnemiesController>().enemiesKilled = ui.RandNumList[0];
        ui.CalculateStats();
        Rankings[] rows = Rows(ui);
        int player = System.Array.FindIndex(rows, r => r.name.text == "Player");
        Assert.Single(rows, r => r.name.color.Equals(Color.yellow));
        Assert.Equal(rows[player].kills.text, rows[player + 1].kills.text);
        Assert.Equal(player + 1, ui.playerRank);
    }

    [Fact]
    public void BannersShowAndHide()
    {
        QuietLevel();
        UIController ui = Find<UIController>();
        SpawnEnemiesController spawner = Find<SpawnEnemiesController>();
        // Each banner is checked as soon as it is called, and the weapon, achievement and kill
        // banners are all hidden again by 3.1 s.
        ui.ShowHeadShotEffect();
        Assert.True(ui.headShotEffect.activeSelf);
        ui.ShowWeaponName("Rifle");
        Assert.Equal("You picked Rifle", ui.WeaponTextObj.GetComponent<UnityEngine.UI.Text>().text);
        ui.ShowAchUI("Lone Wolf");
        Assert.Equal("Lone Wolf", ui.AchievementText.text);
        // The second AudioSource on the UI object plays along with the achievement banner.
        Assert.True(ui.GetComponents<AudioSource>()[1].isPlaying);
        ui.UpdateEnemiesCounter(2, 5);
        Assert.Equal("2 / 5", ui.killedEnemies.text + ui.totalEnemies.text);
        ui.ShowPickupUi(true);
        Assert.True(ui.pickButton.activeSelf);
        ui.UpdateFlagText();
        Assert.Equal("1", ui.flagsText.text);
        // Of two kill banners in a row the later name shows, in red, with the gun sprite at index
        // 3 of the player's weapon selector and the flag that was passed.
        spawner.ShowEnemyKillUi("logan", 3, ui.Flags[1]);
        spawner.ShowEnemyKillUi("someone", 3, ui.Flags[1]);
        Assert.Equal("someone", spawner.enemyNameText.text);
        Assert.Equal(Color.red, spawner.enemyNameText.color);
        Assert.Equal(spawner.fpsPlayer.GetComponent<weaponselector>().weaponsprites[3], spawner.gunImage.sprite);
        Assert.Equal(ui.Flags[1], spawner.flagImg.sprite);
        spawner.enemiesKilled = 4;
        // UpdateKillCount writes the spawner's count into the UI counter with a total of 0.
        spawner.UpdateKillCount();
        Assert.Equal("4 / 0", ui.killedEnemies.text + ui.totalEnemies.text);
        Assert.True(ui.WeaponTextObj.activeSelf && ui.AchievementBtn.activeSelf && spawner.EnemyKillUi.activeSelf);
        Engine.Run(3.1f);
        Assert.False(ui.WeaponTextObj.activeSelf || ui.AchievementBtn.activeSelf || spawner.EnemyKillUi.activeSelf);
    }

    [Fact]
    public void AnAchievementShowsItsBannerOnceOnReachingItsMax()
    {
        QuietLevel();
        UIController ui = Find<UIController>();
        SaveData save = AdsManager.Instance.saveData;
        // Nine updates leave Assault below its maximum of 10, the tenth shows its banner, and an
        // eleventh, after the banner has gone, neither shows it again nor raises current past 10.
        for (int i = 0; i < 9; i++)
            save.UpdateAchievements(Belderix.Achievements.Type.Assault, 1);
        Assert.False(ui.AchievementBtn.activeSelf);
        save.UpdateAchievements(Belderix.Achievements.Type.Assault, 1);
        Assert.True(ui.AchievementBtn.activeSelf);
        Assert.Equal("Assault", ui.AchievementText.text);
        Engine.Run(3.1f);
        save.UpdateAchievements(Belderix.Achievements.Type.Assault, 1);
        Assert.False(ui.AchievementBtn.activeSelf);
        Assert.Equal(10, save.gameAchievements[4].current);
    }

    [Fact]
    public void TheEnemySpawnerPutsUpAnEmptyCounterAndStaysInert()
    {
        QuietLevel();
        UIController ui = Find<UIController>();
        // The spawner puts up a 0 / 0 counter, and with the waves off, 6 s bring no enemies and no
        // completion.
        Assert.True(ui.enemyKilledUI.activeSelf);
        Assert.Equal("0 / 0", ui.killedEnemies.text + ui.totalEnemies.text);
        Engine.Run(6);
        Assert.Empty(Enemies);
        Assert.False(ui.gameCompletePanel.activeSelf);
    }
}
