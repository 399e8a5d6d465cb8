/*
 * A collectable world item; Drop re-enables it under pickupParent with the remaining ammo, lets it
 * fall with a small push, and tags it Pickup one second later.
 */
using UnityEngine;

public class PickupItem : MonoBehaviour
{
    Rigidbody rb;
    public Type pickupType;
    public int weaponIndex;
    public int ammo;
    public AudioClip pickupSound;
    public Transform pickupParent;
    public void Drop(int ammo)
    {
        this.gameObject.SetActive(true);
        // The ammo left is what a later pickup of this item adds.
        this.ammo = ammo;
        gameObject.transform.SetParent(pickupParent);

        if (!rb)
        {
            rb = GetComponent<Rigidbody>();
        }

        rb.useGravity = true;
        // The impulse is along world forward, not along the item's own facing.
        rb.AddForce(Vector3.forward, ForceMode.Impulse);

        // Until SetTag runs, checks for the Pickup tag ignore this item, so it is not collected
        // the moment it drops.
        Invoke("SetTag", 1.0f);
        print("Drop ");
    }

    void SetTag()
    {
        gameObject.tag = "Pickup";
    }

    public enum Type
    {
        melee,
        weapon,
        health,
        ammo
    }
}
