/*
 * Gives each test a fresh engine and resets Globals to level 1 of mission 1 with no reload or
 * rate-us flag. It also offers the lookups the tests share: the first component of a type, the
 * player's collider, the Basic_AI of each object tagged Enemy, and a level whose waves are
 * switched off after its first step.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        Globals.currentLevelNumber = 1;
        Globals.currentMission = 1;
        Globals.isReloading = false;
        Globals.isShowRateUs = false;
    }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    protected static Collider PlayerCollider
    {
        get { return Find<playercontroller>().GetComponent<Collider>(); }
    }

    protected static Basic_AI[] Enemies
    {
        get { return GameObject.FindGameObjectsWithTag("Enemy").Select(g => g.GetComponent<Basic_AI>()).ToArray(); }
    }

    // A level after its first frame, with its enemy waves kept away.
    protected static void QuietLevel()
    {
        Scenes.Level();
        Engine.Run(0.02f);
        KeepEnemiesAway();
    }

    protected static void KeepEnemiesAway()
    {
        foreach (GameObject wave in Find<LevelHandler>().EnemyWaves)
            wave.SetActive(false);
    }

    protected static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // The vectors count as equal within 0.001 units, which allows for float error.
        Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " expected, got " + actual);
    }
}
