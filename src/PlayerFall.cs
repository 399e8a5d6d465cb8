/*
 * Fall zone: when the player enters, it plays its sound, hides the HUD and has the weapon selector
 * select weapon index 34.
 */
using UnityEngine;

public class PlayerFall : MonoBehaviour
{
    public weaponselector player;
    public GameObject hud;
    private void OnTriggerEnter(Collider other)
    { 
        if(other.gameObject.tag == "Player")
        {
            GetComponent<AudioSource>().Play();
            hud.SetActive(false);
            StartCoroutine(player.selectWeapon(34));
        }
    }
}
