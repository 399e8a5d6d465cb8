/*
 * Drives an enemy that alternates between running to waypoints and shooting at the player, and
 * handles its damage and death. Start alerts it at once. From then on, Update runs to the next
 * waypoint every changePositionRate seconds and starts firing at fireRate intervals on arrival. A
 * delayed SetStatus call then returns it to running. The flags canRun, canFire and oneTime carry
 * this phase between Update, Fire and SetStatus, and TakeDamage leads to EnemyDeath, which records
 * stats and swaps in a ragdoll.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.AI;
using Greyman;

public class Basic_AI : MonoBehaviour
{
    private NavMeshAgent agent;
    private Animator anim;
    private CapsuleCollider enemyCollider;
    /// <summary>
    /// Awake takes the first AudioSource for shots and the second for death, so the object needs at
    /// least two.
    /// </summary>
    private AudioSource fireAudio;
    private AudioSource deadAudio;


    public enum OffMeshLinkMoveMethod
    {
        Teleport = 0,
        NormalSpeed = 1,
        Parabola = 2
    }

    public string name;
    public Text nameText;
    public Image flagImg;

    [Range(10, 200)]
    public float health;
    [Range(1, 10)]
    public float damageToPlayer;
    [Range(2, 10)]
    public float runningSpeed;
    [Range(1, 5)]
    public float walkingSpeed;
    [Range(10, 50)]
    public float alertDistance;

    public OffMeshLinkMoveMethod jumpMethod;
    public bool isAlerted;
    /// <summary>
    /// canRun and canFire mark the run and fire phases of Update; oneTime lets only the first shot
    /// of a fire phase schedule SetStatus.
    /// </summary>
    bool canRun = true;
    bool isFirstFire = true;
    bool isActive;
    bool isDead;
    bool canFire;
    bool oneTime = true;
    float fireTimer;
    float changePositionTimer;
    float changeWalkPosTimer;

    [Range(2, 5)]
    public float changeWalkingPositionRate;
    [Range(0.1f, 0.9f)]
    public float fireRate;
    [Range(5, 10)]
    public float randomWalkPositionRadius;
    [Range(0, 8)]
    public float changePositionRate;

    public Transform eyePoint;
    public GameObject enemyGun;
    public GameObject muzzle;
    public GameObject bullet;
    public AudioClip fireSound;
    public GameObject deadReplacement;
    public AudioClip deadSound;
    public GameObject deadParticles;
    public float destroyTime = 0f;


    public weaponselector fpsPlayer;
    public Transform playerTarget;


    //walking waypoints
    public int currentIndex = 0;

    public Transform[] Waypoints;
    [HideInInspector]
    public Vector3[] CurrentWaypoints;
    private Vector3 fireDir;
    private RaycastHit hit;
    private Collider[] col;

    //jump Points
    public GameObject[] jumpPoints;

    int nextPoint;
    float distance;
    float findNearestJumpRate;



    public Transform firstFiringPos;
    private Transform deadBody;
    private static Dictionary<string, int> fx = null;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        // With automatic traversal off, the agent waits at an off-mesh link instead of crossing it
        // on its own.
        agent.autoTraverseOffMeshLink = false;
        fireAudio = GetComponents<AudioSource>()[0];
        deadAudio = GetComponents<AudioSource>()[1];
        jumpMethod = OffMeshLinkMoveMethod.Parabola;
        anim = GetComponent<Animator>();
        fpsPlayer = FindObjectOfType<weaponselector>();
        CurrentWaypoints = new Vector3[Waypoints.Length];
        for (int i = 0; i < Waypoints.Length; i++)
        {
            CurrentWaypoints[i] = Waypoints[i].position;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Integer Random.Range excludes the upper bound, so this picks index 0 to 9 and needs at
        // least ten names.
        name = UIController.Instance.EnemyNames[UnityEngine.Random.Range(0,10)];
        nameText.text = name;
        flagImg.sprite = UIController.Instance.Flags[UnityEngine.Random.Range(0, UIController.Instance.Flags.Length)];
        col = GetComponentsInChildren<Collider>();
        findNearestJumpRate = changePositionRate - 2;
        jumpPoints = GameObject.FindGameObjectsWithTag("OffMesh");

        SetEnemyBehaviour();
        Invoke("AddIndicators", 2f);
    }

    void AddIndicators()
    {
        if (OffScreenIndicator.Instance)
        {
            OffScreenIndicator.Instance.AddIndicator(transform, 0);
        }
        changePositionRate = 5f;
    }

    /// <summary>
    /// Steps round the route and sends the agent there; with three waypoints the index goes 1, 2,
    /// 0, 1. Needs at least one waypoint.
    /// </summary>
    public void getNextPoint()
    {
        currentIndex++;
        if (currentIndex >= CurrentWaypoints.Length)
        {
            currentIndex = 0;
        }
        nextPoint = currentIndex;
        agent.SetDestination(CurrentWaypoints[nextPoint]);
    }

    void SetEnemyTarget()
    {
        if (playerTarget != null)
            CheckPlayerDistance();
    }

    /// <summary>
    /// Alerts once the player is nearer than alertDistance, e.g. 15 units away with alertDistance
    /// 20.
    /// </summary>
    void CheckPlayerDistance()
    {
        if (isDead || isAlerted)
            return;

        // is a player tagged Game Object within alert range
        if (!isAlerted)
        {
            distance = Vector3.Distance(transform.position, playerTarget.position);

            if (distance < alertDistance)
            {
                SetEnemyAlertStatus(true);
            }
        }
    }

    void SetEnemyBehaviour()
    {
        agent.enabled = true;

        foreach (Collider enemyCol in col)
        {
            enemyCol.enabled = true;
        }
        isActive = true;
        SetEnemyAlertStatus(true);

    }


    /// <summary>
    /// Returns at once if already alerted, so the alert cannot be cleared through this method.
    /// Finds the player target first because Update and Fire aim at it.
    /// </summary>
    public void SetEnemyAlertStatus(bool status)
    {
        if (isAlerted)
            return;

        if (playerTarget == null)
        {
            playerTarget = FindObjectOfType<PlayerTarget>().transform;
        }
        anim.SetBool("Alerted", status);

        if (status)
        {
            isAlerted = true;
        }
        else
        {
            isAlerted = false;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (isDead)
            return;

        if (isAlerted && isActive)
        {
            changePositionTimer += Time.deltaTime;
            fireTimer += Time.deltaTime;
            if (playerTarget)
                fireDir = playerTarget.transform.position - transform.position;

            // The timer keeps counting through the fire phase, so when SetStatus reopens the run
            // phase it has already run that long and the enemy moves on the next frame.
            if (canRun && changePositionTimer >= changePositionRate)
            {
                Debug.Log("Getting Position");
                changePositionTimer = 0;
                GoToFiringPosition();
            }

            if (canRun)
            {
                // Arrival means within 0.05 units of the current waypoint. An enemy spawned that
                // close to waypoint 0 starts firing before its first move.
                if (Mathf.Sqrt((transform.position - CurrentWaypoints[currentIndex]).sqrMagnitude) <= 0.05f)
                {
                    Debug.Log("Reached Position");
                    canFire = true;
                    canRun = false;
                }
            }

            // fireTimer also runs while moving, so the first shot after arriving comes at once;
            // after that, one shot each fireRate seconds.
            if (canFire && fireTimer >= fireRate)
            {
                Debug.Log("Firing");
                fireTimer = 0;
                Fire();
            }
        }
    }

    void GoToFiringPosition()
    {
        SetAnimation("run");
        canFire = false;
        agent.isStopped = false;
        agent.speed = runningSpeed;
        agent.updateRotation = true;
        getNextPoint();
    }

    /// <summary>
    /// Stops the agent and faces the player before spawning the bullet. The bullet prefab needs an
    /// EffectSettings on its root and a DamagePlayer on itself or a child.
    /// </summary>
    void Fire()
    {
        if (Random.Range(0, 2) == 0)
            SetAnimation("fire1");
        else
            SetAnimation("fire2");
        isFirstFire = false;
        agent.isStopped = true;
        transform.rotation = Quaternion.LookRotation(fireDir);
        GameObject fireObj = Instantiate(bullet, muzzle.transform.position, muzzle.transform.rotation);
        fireObj.GetComponent<EffectSettings>().Target = playerTarget.gameObject;
        DamagePlayer bulletDamage = fireObj.GetComponentInChildren<DamagePlayer>();
        bulletDamage.enemyName = name;
        // Set on the copy, so enemies sharing one bullet prefab each deal their own damage.
        bulletDamage.damage = damageToPlayer;
        if (fireAudio)
        {
            fireAudio.PlayOneShot(fireSound);
        }
        // Only the first shot of a fire phase schedules the return to running, so firing lasts
        // changePositionRate seconds from that shot.
        if(oneTime)
        {
            Invoke("SetStatus", changePositionRate);
            oneTime = false;
        }
    }
    /// <summary>
    /// Ends the fire phase and reopens the run phase; resetting oneTime lets the next fire phase
    /// schedule its own return.
    /// </summary>
    void SetStatus()
    {
        canFire = false;
        canRun = true;
        oneTime = true;
    }
    

    /// <summary>
    /// Any hit alerts the enemy. Example: health 50 taking 30 twice falls to 20, then to -10, and
    /// the second hit kills.
    /// </summary>
    public void TakeDamage(float damage, bool isHeadshot)
    {
        if (isDead)
            return;

        SetEnemyAlertStatus(true);
        health -= damage;

        if (health <= 0)
        {
            canFire = false;
            EnemyDeath(isHeadshot);
        }
    }

    /// <summary>
    /// Records the kill, then sets isDead so Update and TakeDamage stop acting, and turns off
    /// colliders so no further hits land.
    /// </summary>
    void EnemyDeath(bool isHeadshot)
    {
        UpdateAchievementAndStats(isHeadshot);
        LevelHandler levelHandler = FindObjectOfType<LevelHandler>();
        levelHandler.UpdateEnemyKillCount();
        isDead = true;
        foreach (Collider enemyCol in col)
        {
            enemyCol.enabled = false;
        }

        Instantiate(deadParticles, eyePoint.position, Quaternion.identity);
        if (OffScreenIndicator.Instance)
        {
            OffScreenIndicator.Instance.RemoveIndicator(transform);
        }
        if (agent.speed != 0)
        {
            agent.speed = 0;
            agent.isStopped = true;
        }
        // The gun is unparented and given physics so it drops free with a small push along world
        // forward.
        if (enemyGun)
        {
            enemyGun.transform.parent = null;
            enemyGun.AddComponent<Rigidbody>();
            enemyGun.AddComponent<MeshCollider>().convex = true;
            enemyGun.GetComponent<Rigidbody>().AddForce(Vector3.forward * .5f, ForceMode.Impulse);
        }
        // Swaps in the ragdoll at the same pose, pushes its spine away from the player, hides this
        // enemy and destroys ragdoll and gun after destroyTime. Without a ragdoll prefab the enemy
        // stays visible, halted by isDead.
        if (deadReplacement)
        {
            GameObject dead = Instantiate(deadReplacement, transform.position, transform.rotation);
            deadBody = dead.transform;
            Rigidbody[] rigidbodys = deadBody.GetComponentsInChildren<Rigidbody>();
            foreach (Rigidbody rb in rigidbodys)
            {
                if (rb.transform.name == "mixamorig:Spine")
                {
                    rb.AddForce((transform.position - playerTarget.position).normalized * 10f, ForceMode.Impulse);
                }
            }
            gameObject.SetActive(false);
            Destroy(dead, destroyTime);
            Destroy(enemyGun, destroyTime);
        }
    }


    /// <summary>
    /// Maps a state name to the Animator's State_ID and AnimType floats. Walk and run share
    /// State_ID 2 and differ only in AnimType, cases without AnimType keep its last value, and
    /// unknown names change nothing.
    /// </summary>
    void SetAnimation(string name)
    {
        switch (name)
        {
            case "born":
                anim.SetFloat("State_ID", 0);
                break;
            case "idle":
                anim.SetFloat("State_ID", 1);
                break;
            case "walk":
                anim.SetFloat("State_ID", 2);
                break;
            case "fire1":
                anim.SetFloat("State_ID", 3);
                anim.SetFloat("AnimType", 1);
                break;
            case "fire2":
                anim.SetFloat("State_ID", 4);
                anim.SetFloat("AnimType", 1);
                break;
            case "run":
                anim.SetFloat("State_ID", 2);
                anim.SetFloat("AnimType", 2);
                break;
            case "jump":
                anim.SetFloat("State_ID", 5);
                anim.SetFloat("AnimType", 1);
                break;
            case "jumpIdle":
                anim.SetFloat("State_ID", 4);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Skipped without an AdsManager instance. A headshot adds four extra achievements and the
    /// HeadShots statistic on top of the five updates a body kill makes.
    /// </summary>
    void UpdateAchievementAndStats(bool isHeadshot)
    {
        if (AdsManager.Instance)
        {
            if (isHeadshot)
            {
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.GlassEye, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.HeadHunter, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.MarksMan, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.SharpShooter, 1);
                AdsManager.Instance.saveData.UpdateStatistics(Belderix.Statistics.Type.HeadShots, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.Assault, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.ShockTrooper, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.ProfessionalKiller, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.LoneWolf, 1);
                AdsManager.Instance.saveData.UpdateStatistics(Belderix.Statistics.Type.EnemyKills, 1);
            }
            else
            {
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.Assault, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.ShockTrooper, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.ProfessionalKiller, 1);
                AdsManager.Instance.saveData.UpdateAchievements(Belderix.Achievements.Type.LoneWolf, 1);
                AdsManager.Instance.saveData.UpdateStatistics(Belderix.Statistics.Type.EnemyKills, 1);
            }
        }
    }
}
