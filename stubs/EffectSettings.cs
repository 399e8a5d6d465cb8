// Stand-in for the effects pack's projectile settings: the effect flies to its Target and, on
// reaching it, delivers the hit as the physics would, then goes.
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
    const float MoveSpeed = 20;
    public GameObject Target;

    void Update()
    {
        if (!Target)
            return;
        transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, MoveSpeed * Time.deltaTime);
        if (Vector3.Distance(transform.position, Target.transform.position) == 0)
        {
            Collider hit = Target.GetComponent<Collider>();
            foreach (Transform part in GetComponentsInChildren<Transform>())
                part.gameObject.SendMessage("OnTriggerEnter", hit);
            Destroy(gameObject);
        }
    }
}
