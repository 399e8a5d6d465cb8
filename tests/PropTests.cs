/*
 * Loads a level, spawns pickups and triggers at the origin, and checks how weapon, health and flag
 * pickups, crate-based pickup spawning, the jump pad, the teleport, the fall trigger and two UI
 * helpers behave. Most tests call QuietLevel and then fire trigger callbacks by SendMessage with
 * the player or its collider, so the results do not depend on physics contacts. Outcomes are read
 * from component fields, active flags, tags, the last sound played and PlayerPrefs-driven spawn
 * results. Time-dependent effects are checked on both sides of a threshold with Engine.Run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PropTests : GameTest
{
    /// <summary>
    /// Every spawned prop appears at the origin with no rotation, so position assertions compare
    /// against fixed values.
    /// </summary>
    static GameObject Spawn(GameObject prefab)
    {
        return Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
    }

    [Fact]
    public void PickingAWeaponDropsTheOneHeldAndSelectsTheNew()
    {
        QuietLevel();
        SpawnPickupsController pickups = Find<SpawnPickupsController>();
        GameObject first = Spawn(pickups.crate0PickupItems[1]), second = Spawn(pickups.crate0PickupItems[2]);
        GameObject player = Find<playercontroller>().gameObject;
        weaponselector weapons = player.GetComponent<weaponselector>();
        UIController ui = Find<UIController>();
        // Entering the first pickup selects weapon 1, stores 30 rounds for it, hides the pickup,
        // shows its name and plays its pickup sound.
        player.SendMessage("OnTriggerEnter", first.GetComponent<Collider>());
        Assert.Equal(1, weapons.currentweapon);
        Assert.Equal(30, weapons.ammo[1]);
        Assert.False(first.activeSelf);
        Assert.Equal("You picked Weapon1", ui.WeaponTextObj.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(first.GetComponent<PickupItem>().pickupSound, player.GetComponent<AudioSource>().lastPlayed);
        // A second pickup swaps weapons: the held one is reactivated, put back under its prefab's
        // pickupParent and given gravity so it drops.
        player.SendMessage("OnTriggerEnter", second.GetComponent<Collider>());
        Assert.Equal(2, weapons.currentweapon);
        Assert.True(first.activeSelf);
        Assert.Equal(pickups.crate0PickupItems[1].GetComponent<PickupItem>().pickupParent, first.transform.parent);
        Assert.True(first.GetComponent<Rigidbody>().useGravity);
        // The dropped item is untagged at first so it cannot be picked straight back; its "Pickup"
        // tag returns by 1.1 s.
        Assert.NotEqual("Pickup", first.tag);
        Engine.Run(1.1f);
        Assert.Equal("Pickup", first.tag);
        ui.ShowPickupUi(true);
        // Leaving a pickup's trigger hides the pick button that ShowPickupUi turned on.
        player.SendMessage("OnTriggerExit", first.GetComponent<Collider>());
        Assert.False(ui.pickButton.activeSelf);
    }

    [Fact]
    public void NothingIsPickedWhileReloadingAndAMeleeItemAddsNoAmmo()
    {
        QuietLevel();
        GameObject melee = Spawn(Find<SpawnPickupsController>().crate1PickupItems[0]);
        GameObject player = Find<playercontroller>().gameObject;
        weaponselector weapons = player.GetComponent<weaponselector>();
        // Globals.isReloading is static, so it is set back to false before the second attempt or
        // later assertions would still see reloading.
        Globals.isReloading = true;
        player.SendMessage("OnTriggerEnter", melee.GetComponent<Collider>());
        Assert.Equal(0, weapons.currentweapon);
        Assert.True(melee.activeSelf);
        Globals.isReloading = false;
        player.SendMessage("OnTriggerEnter", melee.GetComponent<Collider>());
        // Crate 1, slot 0 gives weapon index 1 * 5 + 0 = 5, the same crate-times-five layout the
        // slot test decodes.
        Assert.Equal(5, weapons.currentweapon);
        // A melee item leaves the ammo table empty.
        Assert.Empty(weapons.ammo);
    }

    [Fact]
    public void AHealthPickupHidesAndHealsUpToAHundred()
    {
        QuietLevel();
        playercontroller player = Find<playercontroller>();
        player.hitpoints = 20;
        GameObject health = Spawn(Find<SpawnPickupsController>().healthPickup);
        // One step runs before the pickup is touched.
        Engine.Run(0.02f);
        // The health pickup hides its collider, mesh and particles at once but keeps its audio
        // playing.
        health.SendMessage("OnTriggerEnter", PlayerCollider);
        Assert.False(health.GetComponent<BoxCollider>().enabled);
        Assert.False(health.GetComponentInChildren<MeshRenderer>().enabled);
        Assert.False(health.GetComponent<HealthPickup>().particles.activeSelf);
        Assert.True(health.GetComponent<AudioSource>().isPlaying);
        Engine.Run(1);
        // From 20 hit points the heal reaches 70 after one second and stops at 100 after the next,
        // so 20 + 100 would be capped; the check allows three decimal places.
        Assert.Equal(70, player.hitpoints, 3);
        Engine.Run(1);
        Assert.Equal(100, player.hitpoints);
    }

    [Fact]
    public void APickedFlagCountsAndGoesAndAnUnpickedOneExpires()
    {
        QuietLevel();
        FlagCollecter flag = Find<FlagCollecter>();
        FlagCollecter unpicked = Object.Instantiate(flag, Vector3.zero, Quaternion.identity);
        // The copy gets a two-second lifetime and is never touched, to test expiry apart from
        // pickup.
        unpicked.destroyTime = 2;
        flag.gameObject.SendMessage("OnTriggerEnter", PlayerCollider);
        Assert.Equal("1", Find<UIController>().flagsText.text);
        Assert.Equal(flag.sound, flag.GetComponent<AudioSource>().lastPlayed);
        Engine.Run(0.5f);
        // Unity objects compare false once destroyed, so these checks place the picked flag's
        // removal between 0.5 s and 0.7 s.
        Assert.True(flag);
        Engine.Run(0.2f);
        Assert.False(flag);
        Assert.True(unpicked);
        Engine.Run(1.5f);
        // The unpicked flag lasts past 0.7 s and is gone by 2.2 s, after its two-second
        // destroyTime.
        Assert.False(unpicked);
    }

    static int HealthPickups()
    {
        // Counts every untagged object carrying a HealthPickup, which is how spawned health
        // pickups are told apart from tagged weapon pickups.
        return GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.GetComponent<HealthPickup>() != null);
    }

    [Fact]
    public void PickupsSpawnFromUnlockedCratesAndHealthFromTwentySeconds()
    {
        // Only crate 0 is unlocked, so every spawned item must have a weapon index from 0 to 4.
        PlayerPrefs.SetInt("Crate0Unlocked", 1);
        Scenes.Level();
        SpawnPickupsController pickups = Find<SpawnPickupsController>();
        pickups.spawnHealthRate = 1;
        Engine.Run(0.02f);
        KeepEnemiesAway();
        GameObject[] items = GameObject.FindGameObjectsWithTag("Pickup");
        // One item per spawn point, compared position by position in the order both lists are
        // returned.
        Assert.Equal(pickups.spawnPoints.Select(p => p.position), items.Select(i => i.transform.position));
        Assert.All(items, i => Assert.InRange(i.GetComponent<PickupItem>().weaponIndex, 0, 4));
        // No health pickup exists at 19.9 s and one exists at 20.1 s, pinning the first spawn to
        // about 20 s.
        Engine.Run(19.9f);
        Assert.Equal(0, HealthPickups());
        Engine.Run(0.2f);
        Assert.Equal(1, HealthPickups());
        Engine.Run(12);
        // Twelve more seconds at spawnHealthRate 1 leave ten health pickups.
        Assert.Equal(10, HealthPickups());
    }

    [Fact]
    public void UnlockedCratesFillTheSlotsThatTheSpawnsRead()
    {
        // Unlock sets cover none, a single crate, gaps and all four, so the slot mapping is tested
        // with every crate count.
        foreach (int[] unlocked in new[] { new int[0], new[] { 1 }, new[] { 0, 2 }, new[] { 0, 1, 3 }, new[] { 0, 1, 2, 3 } })
        {
            Engine.Reset();
            foreach (int crate in unlocked)
                PlayerPrefs.SetInt("Crate" + crate + "Unlocked", 1);
            QuietLevel();
            PickupItem[] items = GameObject.FindGameObjectsWithTag("Pickup").Select(g => g.GetComponent<PickupItem>()).ToArray();
            // With any crate unlocked there are twelve items; with none there are none.
            Assert.Equal(unlocked.Length == 0 ? 0 : 12, items.Length);
            // Item k of five goes to slot k % crates, which holds the slot-th unlocked crate.
            Assert.All(items, item => Assert.Equal(unlocked[item.weaponIndex % 5 % unlocked.Length], item.weaponIndex / 5));
        }
    }

    [Fact]
    public void TheJumpPadLaunchesThePlayer()
    {
        QuietLevel();
        JumpSpot pad = Find<JumpSpot>();
        playercontroller player = Find<playercontroller>();
        pad.gameObject.SendMessage("OnTriggerEnter", PlayerCollider);
        Assert.False(player.respondstoInput);
        Assert.Equal(pad.jumpSounds[0], pad.GetComponent<AudioSource>().lastPlayed);
        Engine.Run(1.1f);
        // The pad turns off input, plays its first jump sound and after 1.1 s has moved the player
        // to roughly (0, 8, 6) with input restored and onJumper cleared.
        AssertNear(new Vector3(0, 8, 6), player.transform.position);
        Assert.True(player.respondstoInput);
        Assert.False(player.onJumper);
    }

    [Fact]
    public void TheTeleportMovesThePlayerAndTurnsTheCamera()
    {
        QuietLevel();
        TeleportPortal portal = Find<TeleportPortal>();
        playercontroller player = Find<playercontroller>();
        portal.gameObject.SendMessage("OnTriggerEnter", PlayerCollider);
        // The player lands exactly on outPos and gets no rotation; outPos's rotation goes to the
        // main camera instead.
        Assert.Equal(portal.outPos.position, player.transform.position);
        Assert.Equal(portal.outPos.rotation, Camera.main.transform.rotation);
        Assert.Equal(Quaternion.identity, player.transform.rotation);
    }

    [Fact]
    public void FallingHidesTheHudAndSelectsWeapon34()
    {
        QuietLevel();
        PlayerFall fall = Find<PlayerFall>();
        fall.gameObject.SendMessage("OnTriggerEnter", PlayerCollider);
        Assert.False(Find<UIController>().HUD.activeSelf);
        Assert.True(fall.GetComponent<AudioSource>().isPlaying);
        // The fall trigger hides the HUD, plays its sound and sets the player's current weapon to
        // 34.
        Assert.Equal(34, fall.player.currentweapon);
    }

    [Fact]
    public void TweenScalePulsesAndUnparentMovesUnderTheCanvas()
    {
        QuietLevel();
        UIController ui = Find<UIController>();
        Transform unparented = Find<Unparent>().transform;
        Assert.Equal(ui.transform, unparented.parent);
        // Unparent moves its object under the UIController's canvas at (-75, -37.5, 0).
        Assert.Equal(new Vector3(-75, -37.5f, 0), unparented.position);
        Tween_Scale tween = ui.jumpBtn.GetComponent<Tween_Scale>();
        List<float> scales = new List<float>();
        // Thirty 0.02 s steps sample 0.6 s of the pulse.
        for (int i = 0; i < 30; i++)
        {
            Engine.Run(0.02f);
            scales.Add(tween.transform.localScale.x);
        }
        Assert.All(scales, s => Assert.InRange(s, tween.MIN_SCALE, 1));
        // The scale stays between MIN_SCALE and 1 and must swing by more than 0.1, so a frozen
        // tween fails.
        Assert.True(scales.Max() - scales.Min() > 0.1f);
        tween.ChangeStatus(false);
        Engine.Run(0.1f);
        // After ChangeStatus(false) the scale holds the last sampled value.
        Assert.Equal(scales.Last(), tween.transform.localScale.x);
    }
}
