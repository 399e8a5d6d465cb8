/*
 * Health pickup that, once the player touches it, hides itself and then raises the player's
 * hitpoints toward 100 over the following frames rather than all at once.
 */
using UnityEngine;

public class HealthPickup : MonoBehaviour
{
    playercontroller fpsPlayer;
    MeshRenderer mesh;
    public GameObject particles;
    public GameObject particle2;
    float destroyTime;
    bool isPicked;
    void Start()
    {
        fpsPlayer = FindObjectOfType<playercontroller>();
        mesh = GetComponentInChildren<MeshRenderer>();
        // Twice the spawn controller's health interval, e.g. 30 for a spawnHealthRate of 15.
        destroyTime = FindObjectOfType<SpawnPickupsController>().spawnHealthRate * 2;
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            isPicked = true;
            GetComponent<AudioSource>().Play();
            // Collider and visuals are switched off instead of destroying the object, so Update
            // keeps running to heal.
            GetComponent<BoxCollider>().enabled = false;
            mesh.enabled = false;
            particles.SetActive(false);
            particle2.SetActive(false);
        }
    }

    void Update()
    {
        if(isPicked)
        {
            // Heals 50 hitpoints per second; from 40 it takes 1.2 s, and MoveTowards lands exactly
            // on 100, which ends the heal.
            fpsPlayer.hitpoints = Mathf.MoveTowards(fpsPlayer.hitpoints,100,50*Time.deltaTime);
            if(fpsPlayer.hitpoints == 100)
            {
                isPicked = false;
            }
        }
    }
}
