/*
 * Sets up a level's pickups from the crates the player has unlocked and adds health pickups over
 * time. Start counts four saved unlock flags, SetTotalPickupFactor turns that count into points
 * per crate, SetPickups packs the unlocked crates' item arrays into openCrates and spawns one item
 * on each of 12 points, and a repeating invoke then places health pickups at random health points
 * until ten have been made.
 */
using UnityEngine;

public class SpawnPickupsController : MonoBehaviour
{
    public Transform[] spawnPoints;
    /// <summary>
    /// Spawn points per unlocked crate: 12, 6, 4 or 3 for one to four crates, so factor times the
    /// crate count is 12.
    /// </summary>
    int factor;
    int TotalcratesUnlocked;
    public bool crate0Unlocked;
    public bool crate1Unlocked;
    public bool crate2Unlocked;
    public bool crate3Unlocked;
    public GameObject[] crate0PickupItems;
    public GameObject[] crate1PickupItems;
    public GameObject[] crate2PickupItems;
    public GameObject[] crate3PickupItems;
    public OpenCrates[] openCrates;
    bool crate0isLoaded;
    bool crate1isLoaded;
    bool crate2isLoaded;
    bool crate3isLoaded;

    public GameObject healthPickup;
    public Transform[] healthPoints;
    public float spawnHealthRate;
    int count;
    int rand;
    // Start is called before the first frame update
    void Start()
    {
        // A saved flag of 1 counts one crate; a missing key reads as 0 and the crate stays locked.
        if (PlayerPrefs.GetInt("Crate0Unlocked", 0) == 1)
        {
            TotalcratesUnlocked++;
            crate0Unlocked = true;
        }
        if (PlayerPrefs.GetInt("Crate1Unlocked", 0) == 1)
        {
            TotalcratesUnlocked++;
            crate1Unlocked = true;
        }
        if (PlayerPrefs.GetInt("Crate2Unlocked", 0) == 1)
        {
            TotalcratesUnlocked++;
            crate2Unlocked = true;
        }
        if (PlayerPrefs.GetInt("Crate3Unlocked", 0) == 1)
        {
            TotalcratesUnlocked++;
            crate3Unlocked = true;
        }
        // factor must be set before SetPickups, which branches on it.
        SetTotalPickupFactor();
        SetPickups();

        // The first health pickup comes after 20 s, then one every spawnHealthRate seconds;
        // HealthPickup reads the same rate for its own timing.
        InvokeRepeating("SpawnHealthPickup", 20, spawnHealthRate);
    }

    /// <summary>
    /// Any other count, including zero unlocked crates, leaves factor at 0, and SetPickups then
    /// spawns nothing.
    /// </summary>
    void SetTotalPickupFactor()
    {
        if (TotalcratesUnlocked == 1)
        {
            factor = 12;
        }
        else if (TotalcratesUnlocked == 2)
        {
            factor = 6;
        }
        else if (TotalcratesUnlocked == 3)
        {
            factor = 4;
        }
        else if (TotalcratesUnlocked == 4)
        {
            factor = 3;
        }
    }

    void SetPickups()
    {
        // Each pass loads the lowest unlocked crate not yet loaded into slot i, so after
        // TotalcratesUnlocked passes the unlocked crates fill the first slots that the spawns read.
        for (int i = 0; i < TotalcratesUnlocked; i++)
        {
            if (crate0Unlocked && !crate0isLoaded)
            {
                openCrates[i].crate = crate0PickupItems;
                crate0isLoaded = true;
            }
            else if (crate1Unlocked && !crate1isLoaded)
            {
                openCrates[i].crate = crate1PickupItems;
                crate1isLoaded = true;
            }
            else if (crate2Unlocked && !crate2isLoaded)
            {
                openCrates[i].crate = crate2PickupItems;
                crate2isLoaded = true;
            }
            else if (crate3Unlocked && !crate3isLoaded)
            {
                openCrates[i].crate = crate3PickupItems;
                crate3isLoaded = true;
            }
        }

        // Every branch fills spawnPoints 0 to 11, so at least 12 spawn points are required.
        if(factor == 12)
        {
            int randIndex;
            for (int i = 0; i < factor; i++)
            {
                // Integer Random.Range excludes 5 and yields 0 to 4, so each used crate array
                // needs at least five items.
                randIndex = Random.Range(0, 5);
                // The clone is activated explicitly, so item prefabs can be stored inactive.
                Instantiate(openCrates[0].crate[randIndex].gameObject, spawnPoints[i].position, Quaternion.identity).SetActive(true);
            }
        }
        else if (factor == 6)
        {
            int randIndex;
            for (int i = 0; i < 12; i++)
            {
                randIndex = Random.Range(0, 5);
                // The same randIndex chooses both the crate and the item: slot 0 only ever gives
                // items 0, 2 and 4 (3 chances in 5) and slot 1 only items 1 and 3.
                if (randIndex % 2 == 0)
                    Instantiate(openCrates[0].crate[randIndex].gameObject, spawnPoints[i].position, Quaternion.identity).SetActive(true);
                else
                    Instantiate(openCrates[1].crate[randIndex].gameObject, spawnPoints[i].position, Quaternion.identity).SetActive(true);
            }
        }
        else if (factor == 4)
        {
            int randIndex;
            for (int i = 0; i < 12; i++)
            {
                randIndex = Random.Range(0, 5);
                // Modulo 3 sends 0 and 3 to slot 0, 1 and 4 to slot 1, and only 2 to slot 2, so
                // the third crate gets about one point in five.
                if (randIndex % 3 == 0)
                    Instantiate(openCrates[0].crate[randIndex].gameObject, spawnPoints[i].position, Quaternion.identity).SetActive(true);
                else if(randIndex % 3 == 1)
                    Instantiate(openCrates[1].crate[randIndex].gameObject, spawnPoints[i].position, Quaternion.identity).SetActive(true);
                else if (randIndex % 3 == 2)
                    Instantiate(openCrates[2].crate[randIndex].gameObject, spawnPoints[i].position, Quaternion.identity).SetActive(true);
            }
        }
        else if (factor == 3)
        {
            int randIndex;
            for (int i = 0; i < 12; i++)
            {
                randIndex = Random.Range(0, 5);
                // Modulo 4 sends 0 and 4 to slot 0 and one value each to slots 1 to 3, e.g.
                // randIndex 3 spawns item 3 of the fourth loaded crate.
                if (randIndex % 4 == 0)
                    Instantiate(openCrates[0].crate[randIndex].gameObject, spawnPoints[i].position, Quaternion.identity).SetActive(true);
                else if (randIndex % 4 == 1)
                    Instantiate(openCrates[1].crate[randIndex].gameObject, spawnPoints[i].position, Quaternion.identity).SetActive(true);
                else if (randIndex % 4 == 2)
                    Instantiate(openCrates[2].crate[randIndex].gameObject, spawnPoints[i].position, Quaternion.identity).SetActive(true);
                else if (randIndex % 4 == 3)
                    Instantiate(openCrates[3].crate[randIndex].gameObject, spawnPoints[i].position, Quaternion.identity).SetActive(true);
            }
        }
    }

    void SpawnHealthPickup()
    {
        // Ten pickups are made in all and the eleventh call cancels the invoke; collected pickups
        // still count toward the ten.
        if(count<10)
        {
            Instantiate(healthPickup, healthPoints[Random.Range(0, healthPoints.Length)].position, Quaternion.identity);
            count++;
        }
        else
        {
            CancelInvoke("SpawnHealthPickup");
        }
        
    }

    /// <summary>
    /// Serializable so the inspector shows openCrates as a list of item arrays; it needs an entry
    /// for each unlocked crate.
    /// </summary>
    [System.Serializable]
    public class OpenCrates
    {
        public GameObject[] crate;
    }
}
