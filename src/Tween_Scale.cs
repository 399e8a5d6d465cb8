/*
 * Pulses the object's uniform scale while isTween is on, and leaves it at its last scale when
 * turned off.
 */
using UnityEngine;

public class Tween_Scale : MonoBehaviour
{
    public float speed;
    public bool isTween;
    public float MIN_SCALE = 0.85f;


    void Start()
    {

    }

    public void ChangeStatus(bool status)
    {
        isTween = status;
    }

    private void Update()
    {
        if(isTween)
        {
            // PingPong over 0 to 0.15 keeps the scale between 0.85 and 1.0 with the default
            // MIN_SCALE; speed sets how fast it swings.
            float scale = MIN_SCALE + Mathf.PingPong(Time.time * speed, 1.0f - MIN_SCALE);
            transform.localScale = new Vector3(scale, scale, scale);
        }
    }
}
