/*
 * Flag that expires after destroyTime seconds, or on player contact plays a sound, adds to the UI
 * flag count and removes itself.
 */
using UnityEngine;

public class FlagCollecter : MonoBehaviour
{
    public float destroyTime;
    public AudioClip sound;
    void Start()
    {
        Destroy(gameObject, destroyTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            GetComponent<AudioSource>().PlayOneShot(sound);
            UIController.Instance.UpdateFlagText();
            // The 0.6 s delay leaves the object alive while the one-shot sound plays.
            Destroy(gameObject, 0.6f);
        }
    }
}
