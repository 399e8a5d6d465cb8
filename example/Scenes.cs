// The game's scenes as their scene files would hold them: objects, components, inspector values
// and prefabs, built from the game's classes. The example runs them and the tests build them too.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Greyman;
using Belderix.Achievements;
using Belderix.Statistics;

public static class Scenes
{
    /// <summary>
    /// Root objects built since the last Load, in build order. Prefab drops a root from it so Load
    /// never wakes a prefab, and Load clears it so the next scene starts empty.
    /// </summary>
    static List<GameObject> roots = new List<GameObject>();

    // A root object stays inactive until Load wakes it, as Unity loads a scene; a child is built
    // under its parent.
    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent == null)
        {
            go.SetActive(false);
            roots.Add(go);
        }
        else
        {
            // A child keeps its own active flag on, so it becomes active in the hierarchy once its
            // root is woken.
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    /// <summary>
    /// A child that starts switched off, such as a panel or effect. Load does not wake it, because
    /// Load only activates roots.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component, new()
    {
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A child object that holds only a Text, which is the label form most UI fields here take.
    /// </summary>
    static Text Label(string name, GameObject parent)
    {
        return Add<Text>(Obj(name, parent));
    }

    /// <summary>
    /// Turns a finished root into a prefab asset. Leaving roots keeps Load from waking it, and
    /// Engine.Prefab takes it out of the scene and marks it active, so copies made from it come out
    /// active. Its children are built before the call in every use here.
    /// </summary>
    static GameObject Prefab(GameObject root)
    {
        roots.Remove(root);
        Engine.Prefab(root);
        return root;
    }

    /// <summary>
    /// A named clip with no audio; the AudioSources only record which clip they were told to play.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// Builds count root markers named name0, name1 and so on, at first, first + step, and onward.
    /// They are roots, so they wake with the scene and are never children of the object that uses
    /// them.
    /// </summary>
    static Transform[] Points(string name, int count, Vector3 first, Vector3 step)
    {
        return Enumerable.Range(0, count).Select(i => Obj(name + i)).Select((p, i) =>
        {
            p.transform.position = first + step * i;
            return p.transform;
        }).ToArray();
    }

    // Wakes the roots in the order they were built, all but those the scene leaves inactive.
    static void Load(string scene, params GameObject[] inactive)
    {
        SceneManager.LoadScene(scene);
        // Roots listed in inactive stay off. Level passes its enemy waves here, and MainMenu
        // passes its daily bonus.
        foreach (GameObject root in roots.Except(inactive))
            root.SetActive(true);
        // Cleared so that building the next scene does not wake these roots again.
        roots.Clear();
    }

    // A level (Scene_01, Scene_02): the player, the HUD and its panels, two waves of enemies (two,
    // then one), pickups and the level's props.
    public static void Level(string scene = "Scene_01")
    {
        // A root tagged Player, which is the tag that DamagePlayer's trigger checks for.
        GameObject player = Obj("Player", null, "Player");
        Add<CapsuleCollider>(player);
        playercontroller controller = Add<playercontroller>(player);
        weaponselector weapons = Add<weaponselector>(player);
        // Twenty names, Weapon0 to Weapon19: one for each weaponIndex of the twenty pickups built
        // below (4 crates of 5).
        weapons.WeaponNames = Enumerable.Range(0, 20).Select(i => "Weapon" + i).ToArray();
        // One sprite per name in the same order, so index i gives both the name and the picture of
        // weapon i.
        weapons.weaponsprites = weapons.WeaponNames.Select(n => new Sprite { name = n }).ToArray();
        Add<PickupController>(player).audioSource = Add<AudioSource>(player);
        // Tagged Player and given its own collider. When EffectSettings hands a bullet's hit to
        // this object's collider, DamagePlayer's tag check passes. It sits 1.5 above the player's
        // origin.
        GameObject target = Obj("PlayerTarget", player, "Player");
        target.transform.position = new Vector3(0, 1.5f, 0);
        Add<PlayerTarget>(target);
        Add<CapsuleCollider>(target);
        // Tagged MainCamera so that Camera.main finds it. The raycastfire used by the UI is added
        // to this camera further down, not to the canvas.
        GameObject fpsCamera = Obj("FPS Camera", player, "MainCamera");
        Add<Camera>(fpsCamera);
        Add<Unparent>(Obj("DamageIndicator", player));

        Sprite[] flags = { new Sprite { name = "FlagA" }, new Sprite { name = "FlagB" }, new Sprite { name = "FlagC" } };
        GameObject row = Obj("RankingRow");
        Rankings rankings = Add<Rankings>(row);
        rankings.num = Label("Num", row);
        rankings.name = Label("Name", row);
        rankings.kills = Label("Kills", row);
        rankings.reward = Label("Reward", row);
        rankings.flag = Add<Image>(Obj("Flag", row));

        // The canvas gets two AudioSources in this order: the first has no clip, the second has
        // the Achievement clip.
        GameObject canvas = Obj("Canvas");
        Add<AudioSource>(canvas);
        Add<AudioSource>(canvas).clip = Clip("Achievement");
        UIController ui = Add<UIController>(canvas);
        ui.playerController = controller;
        // Every panel starts hidden. Program.cs reads which of the fail, complete, pause and start
        // panels is active to report the screen.
        ui.noTouchPanel = Hidden("NoTouchPanel", canvas);
        ui.gameStartPanel = Hidden("GameStartPanel", canvas);
        ui.pausePanel = Hidden("PausePanel", canvas);
        ui.gameFailPanel = Hidden("GameFailPanel", canvas);
        ui.gameCompletePanel = Hidden("GameCompletePanel", canvas);
        ui.pickButton = Hidden("PickButton", canvas);
        ui.enemyKilledUI = Hidden("EnemyKilledUI", canvas);
        // The kill counters are children of the hidden enemyKilledUI, so they show only when it
        // does.
        ui.killedEnemies = Label("KilledEnemies", ui.enemyKilledUI);
        ui.totalEnemies = Label("TotalEnemies", ui.enemyKilledUI);
        ui.rewardCollected = Label("RewardCollected", ui.gameCompletePanel);
        ui.headShotEffect = Hidden("HeadShotEffect", canvas);
        // The auto-fire and zoom buttons are visible from the start, and each carries an Image
        // beside its Button.
        ui.autoFireBtn = Add<Button>(Obj("AutoFireButton", canvas));
        Add<Image>(ui.autoFireBtn.gameObject);
        ui.fireBtn = Hidden("FireButton", canvas);
        ui.fireComponent = Add<raycastfire>(fpsCamera);
        ui.zoomBtn = Add<Button>(Obj("ZoomButton", canvas));
        Add<Image>(ui.zoomBtn.gameObject);
        ui.AchievementBtn = Hidden("AchievementBanner", canvas);
        ui.AchievementText = Label("AchievementText", ui.AchievementBtn);
        ui.HUD = Obj("HUD", canvas);
        ui.flagsText = Label("FlagsText", ui.HUD);
        ui.jumpBtn = Obj("JumpButton", ui.HUD);
        Tween_Scale pulse = Add<Tween_Scale>(ui.jumpBtn);
        pulse.speed = 0.5f;
        pulse.isTween = true;
        ui.Tutorial = Hidden("Tutorial", canvas);
        ui.WeaponTextObj = Hidden("WeaponText", canvas);
        Add<Text>(ui.WeaponTextObj);
        ui.noVideoEffect = Hidden("NoVideoEffect", canvas);
        // Made a prefab only here, after its four labels and its Flag image exist under it.
        ui.RankingRow = Prefab(row);
        ui.ParentObj = Obj("RankingRows", ui.gameCompletePanel);
        // Ten ranking slots, all empty at the start: null names and zero kills.
        ui.EnemyNames = new string[10];
        ui.EnemyKills = new int[10];
        ui.Flags = flags;

        // DamagePlayer's death routine reaches this UI through GameController.Instance and calls
        // FailGame on it.
        Add<GameController>(Obj("GameController")).uiController = ui;
        // A new SaveData each time a level is built, so progress starts from the lists' initial
        // entries.
        Add<AdsManager>(Obj("AdsManager")).saveData = ScriptableObject.CreateInstance<SaveData>();
        Add<OffScreenIndicator>(Obj("OffScreenIndicator"));

        // Empty arrays rather than null. With no enemy prefabs and no spawn points, this scene's
        // enemies are only the ones in the waves below.
        SpawnEnemiesController spawner = Add<SpawnEnemiesController>(Obj("SpawnEnemiesController"));
        spawner.enemies = new GameObject[0];
        spawner.spawnPoints = new Transform[0];
        spawner.fpsPlayer = player;
        // A hidden kill banner that holds the enemy's name, a gun image and a flag image.
        spawner.EnemyKillUi = Hidden("EnemyKillUi", canvas);
        spawner.enemyNameText = Label("EnemyName", spawner.EnemyKillUi);
        spawner.gunImage = Add<Image>(Obj("Gun", spawner.EnemyKillUi));
        spawner.flagImg = Add<Image>(Obj("Flag", spawner.EnemyKillUi));
        ui.enemyController = spawner;

        // The health pickup gets its collider, heal sound, mesh and both particle children before
        // it becomes a prefab at pickups.healthPickup.
        GameObject health = Obj("HealthPickup");
        Add<BoxCollider>(health);
        Add<AudioSource>(health).clip = Clip("Heal");
        Add<MeshRenderer>(Obj("Mesh", health));
        HealthPickup healthPickup = Add<HealthPickup>(health);
        healthPickup.particles = Obj("Particles", health);
        healthPickup.particle2 = Obj("Particles2", health);
        SpawnPickupsController pickups = Add<SpawnPickupsController>(Obj("SpawnPickupsController"));
        GameObject pickupParent = Obj("Pickups");
        // Four crates of five pickups. In each crate the first item is melee and the other four
        // are weapons. weaponIndex runs from 0 to 19 across all crates, so crate 2, item 3 is
        // Pickup13 with index 13. Each item is tagged Pickup and made a prefab.
        GameObject[][] crates = Enumerable.Range(0, 4).Select(crate => Enumerable.Range(0, 5).Select(i =>
        {
            GameObject item = Obj("Pickup" + (crate * 5 + i), null, "Pickup");
            PickupItem pickup = Add<PickupItem>(item);
            pickup.pickupType = i == 0 ? PickupItem.Type.melee : PickupItem.Type.weapon;
            pickup.weaponIndex = crate * 5 + i;
            pickup.ammo = 30;
            pickup.pickupSound = Clip("Pickup");
            pickup.pickupParent = pickupParent.transform;
            Add<Rigidbody>(item).useGravity = false;
            Add<BoxCollider>(item);
            return Prefab(item);
        }).ToArray()).ToArray();
        pickups.crate0PickupItems = crates[0];
        pickups.crate1PickupItems = crates[1];
        pickups.crate2PickupItems = crates[2];
        pickups.crate3PickupItems = crates[3];
        // One OpenCrates entry per crate, four in all.
        pickups.openCrates = crates.Select(c => new SpawnPickupsController.OpenCrates()).ToArray();
        // Twelve points at z 8, two apart along x, from x -12 to x 10.
        pickups.spawnPoints = Points("PickupPoint", 12, new Vector3(-12, 0, 8), new Vector3(2, 0, 0));
        pickups.healthPickup = Prefab(health);
        // Three health points at z -5, at x -5, 0 and 5.
        pickups.healthPoints = Points("HealthPoint", 3, new Vector3(-5, 0, -5), new Vector3(5, 0, 0));
        pickups.spawnHealthRate = 5;

        JumpSpot pad = Add<JumpSpot>(Obj("JumpPad"));
        Add<AudioSource>(pad.gameObject);
        pad.FpsPlayer = controller;
        pad.jumpHeight = 8;
        pad.jumpInterval = 1;
        pad.zForce = 6;
        pad.jumpSounds = new[] { Clip("Jump") };
        // The exit sits at (40, 0, 40), with its rotation facing along +x.
        TeleportPortal portal = Add<TeleportPortal>(Obj("TeleportPortal"));
        portal.particles = Obj("Particles", portal.gameObject);
        portal.outPos = Obj("PortalExit").transform;
        portal.outPos.position = new Vector3(40, 0, 40);
        portal.outPos.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
        // The fall zone gets the weapon selector, not the controller, as its player, and it also
        // gets the HUD object.
        PlayerFall fall = Add<PlayerFall>(Obj("FallZone"));
        Add<AudioSource>(fall.gameObject).clip = Clip("Fall");
        fall.player = weapons;
        fall.hud = ui.HUD;
        PlayerDeath killZone = Add<PlayerDeath>(Obj("KillZone"));
        killZone.FpsPlayer = controller;
        killZone.ui = ui;
        FlagCollecter flag = Add<FlagCollecter>(Obj("Flag"));
        Add<AudioSource>(flag.gameObject);
        flag.destroyTime = 60;
        flag.sound = Clip("Flag");

        // EffectSettings sits on the bullet's root and DamagePlayer on a child. On arrival,
        // EffectSettings sends OnTriggerEnter to every object in its tree, so the child's damage
        // runs when the bullet reaches its Target.
        GameObject bullet = Obj("Bullet");
        Add<EffectSettings>(bullet);
        Add<DamagePlayer>(Obj("Damage", bullet));
        GameObject dead = Obj("DeadBody");
        Add<Rigidbody>(Obj("mixamorig:Spine", dead));
        // Bullet, dead body and particles become prefabs after their children are built; every
        // enemy below shares these three.
        Prefab(bullet);
        Prefab(dead);
        GameObject particles = Prefab(Obj("DeathParticles"));
        // Two wave roots, both kept off by Load. Wave 1 holds the enemies at x -10 and x 10 (z
        // 20), and wave 2 holds the one at z 30.
        GameObject[] waves = { Obj("Wave1"), Obj("Wave2") };
        Enemy(waves[0], new Vector3(-10, 0, 20), bullet, dead, particles);
        Enemy(waves[0], new Vector3(10, 0, 20), bullet, dead, particles);
        Enemy(waves[1], new Vector3(0, 0, 30), bullet, dead, particles);
        // totalEnemies matches the three enemies built. WavesIndex gives each wave's enemy count
        // in the same order as EnemyWaves: 2, then 1.
        LevelHandler levelHandler = Add<LevelHandler>(Obj("LevelHandler"));
        levelHandler.totalEnemies = 3;
        levelHandler.EnemyWaves = waves;
        levelHandler.WavesIndex = new[] { 2, 1 };
        // The waves are passed as inactive so they stay off after the rest of the scene wakes.
        Load(scene, waves);
    }

    /// <summary>
    /// Builds one enemy under the given wave, tagged Enemy, with a Detector child that has its own
    /// collider. Its Basic_AI is wired to the shared bullet, dead-body and particle prefabs.
    /// </summary>
    static void Enemy(GameObject wave, Vector3 position, GameObject bullet, GameObject dead, GameObject particles)
    {
        GameObject enemy = Obj("Enemy", wave, "Enemy");
        enemy.transform.position = position;
        Add<CapsuleCollider>(enemy);
        Add<NavMeshAgent>(enemy);
        Add<Animator>(enemy);
        Add<AudioSource>(enemy);
        Add<AudioSource>(enemy);
        GameObject detector = Obj("Detector", enemy);
        Add<BoxCollider>(detector);
        Add<Detector>(detector);
        Basic_AI ai = Add<Basic_AI>(enemy);
        ai.nameText = Label("Name", enemy);
        ai.flagImg = Add<Image>(Obj("Flag", enemy));
        ai.health = 100;
        ai.damageToPlayer = 10;
        ai.runningSpeed = 6;
        ai.walkingSpeed = 2;
        ai.alertDistance = 30;
        ai.fireRate = 0.5f;
        ai.changePositionRate = 4;
        ai.eyePoint = Obj("EyePoint", enemy).transform;
        ai.muzzle = Obj("Muzzle", enemy);
        // The muzzle and eye point both sit 1.5 above the enemy, the same height as PlayerTarget
        // above the player. For the enemy at (0, 0, 30) they are at (0, 1.5, 30).
        ai.muzzle.transform.position = ai.eyePoint.position = position + new Vector3(0, 1.5f, 0);
        ai.enemyGun = Obj("Gun", enemy);
        ai.bullet = bullet;
        ai.deadReplacement = dead;
        ai.deadParticles = particles;
        ai.fireSound = Clip("Shot");
        ai.deadSound = Clip("Death");
        ai.destroyTime = 5;
        // Three waypoints that start at the enemy's own spot and step 4 along x; for (-10, 0, 20)
        // they are at x -10, -6 and -2. They are roots, so they wake with the scene while the wave
        // stays off.
        ai.Waypoints = Points("Waypoint", 3, position, new Vector3(4, 0, 0));
    }

    // The main menu: the daily bonus, the achievements and the statistics screens, over the save
    // data given (a new one by default).
    public static void MainMenu(SaveData saveData = null)
    {
        // A passed SaveData is used as it is, so a test can start from saved progress; without
        // one, a new SaveData is made.
        Add<AdsManager>(Obj("AdsManager")).saveData = saveData ?? ScriptableObject.CreateInstance<SaveData>();
        // Tagged MainCamera so that Camera.main finds it.
        Add<Camera>(Obj("Main Camera", null, "MainCamera"));
        // One MenuParent shared by the daily bonus controller and the menu's bonus check.
        GameObject menuParent = Obj("MenuParent");
        GameObject bonus = Obj("DailyBonus");
        DailyBonusUiController daily = Add<DailyBonusUiController>(bonus);
        daily.RewardImages = new List<Button>();
        daily.RewardAmount = new List<int>();
        // Seven day buttons, Day1 to Day7. Each has an Image, a hidden Collected marker and an
        // Amount label, and day n pays n × 100, so day 3 pays 300.
        for (int day = 1; day <= 7; day++)
        {
            Button button = Add<Button>(Obj("Day" + day, bonus));
            Add<Image>(button.gameObject);
            Hidden("Collected", button.gameObject);
            Label("Amount", button.gameObject);
            daily.RewardImages.Add(button);
            daily.RewardAmount.Add(day * 100);
        }
        daily.CoinsEffect = Prefab(Obj("CoinsEffect"));
        daily.CoinSound = Clip("Coins");
        daily.MenuParent = menuParent;
        // CheckDailyBonuns gets the DailyBonus root, which Load keeps off, and the same MenuParent
        // as the bonus controller.
        GameObject menu = Obj("MainMenu");
        CheckDailyBonuns check = Add<CheckDailyBonuns>(menu);
        check.DailyBonus = bonus;
        check.MenuParent = menuParent;
        // MenuController's showAddCurrencyParticles copies this prefab at the reward position and
        // destroys the copy 1.5 s later.
        Add<MenuController>(menu).coinParticles = Prefab(Obj("CoinParticles"));

        GameObject achievements = Obj("Achievements");
        GameAchievements achievementList = Add<GameAchievements>(achievements);
        // uiGroup and itemPrefab are set through Engine.Set, which reaches non-public fields as
        // well.
        Engine.Set(achievementList, "uiGroup", Obj("Content", achievements).transform);
        GameObject achievement = Obj("AchievementItem");
        AchievementItem achievementItem = Add<AchievementItem>(achievement);
        // The item's fields are filled by name: four Text labels, two Images and three plain
        // objects, each child named after the field it fills.
        foreach (string field in new[] { "title", "description", "count", "reward" })
            Engine.Set(achievementItem, field, Label(field, achievement));
        foreach (string field in new[] { "filler", "icon" })
            Engine.Set(achievementItem, field, Add<Image>(Obj(field, achievement)));
        foreach (string field in new[] { "rewardButton", "collectedObject", "progressObject" })
            Engine.Set(achievementItem, field, Obj(field, achievement));
        // The prefab field holds the AchievementItem component. Engine.Copy copies that
        // component's whole object and returns the copied component.
        Engine.Set(achievementList, "itemPrefab", achievementItem);
        Prefab(achievement);

        GameObject statistics = Obj("Statistics");
        GameStats statsList = Add<GameStats>(statistics);
        Engine.Set(statsList, "uiGroup", Obj("Content", statistics).transform);
        GameObject stat = Obj("ItemStats");
        ItemStats itemStats = Add<ItemStats>(stat);
        // A statistic item gets three labels and a filler image, with no reward, icon or collected
        // objects.
        foreach (string field in new[] { "title", "description", "count" })
            Engine.Set(itemStats, field, Label(field, stat));
        Engine.Set(itemStats, "filler", Add<Image>(Obj("filler", stat)));
        Engine.Set(statsList, "itemPrefab", itemStats);
        Prefab(stat);
        // Only DailyBonus is kept off when the menu loads.
        Load("Main Menu", bonus);
    }
}
