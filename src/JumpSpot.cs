/*
 * Jump pad: when the player enters, it plays a random jump sound, turns off the player's input and
 * copies its own jump settings into the player controller, then sets onJumper.
 */
using UnityEngine;

public class JumpSpot : MonoBehaviour
{
    public playercontroller FpsPlayer;
    public float gravity;
    public float jumpHeight;
    public float jumpInterval;
    public float zForce;
    public float xForce;
    public AudioClip[] jumpSounds;
    AudioSource audio;
    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            // Integer Random.Range excludes the upper bound, so every index of jumpSounds can be
            // picked; an empty array throws here.
            audio.PlayOneShot(jumpSounds[Random.Range(0, jumpSounds.Length)]);
            FpsPlayer.respondstoInput = false;
            FpsPlayer.jumpinterval = jumpInterval;
            FpsPlayer.jumpHeight = jumpHeight;
            FpsPlayer.jumperXPos = xForce;
            FpsPlayer.jumperZPos = zForce;
            FpsPlayer.onJumper = true;
        }
    }

}
