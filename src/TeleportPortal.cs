/*
 * Teleporter: when the player enters, it moves the player object to outPos and turns the main
 * camera to outPos's rotation.
 */
using UnityEngine;

public class TeleportPortal : MonoBehaviour
{
    public Transform outPos;
    public GameObject particles;
    GameObject player;
    GameObject fpsCamera;
    // Start is called before the first frame update
    void Start()
    {
        // If there is no playercontroller or no camera tagged MainCamera, these lookups fail in
        // Start.
        player = FindObjectOfType<playercontroller>().gameObject;
        fpsCamera = Camera.main.gameObject;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            player.transform.position = outPos.position;
            fpsCamera.transform.rotation = outPos.rotation;
        }
    }
}
