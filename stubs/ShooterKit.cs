// Stand-in for the first-person shooter kit: the player controller (hitpoints and the jump pad
// launch), the weapon selector and the raycast gun, with only what the game's scripts use.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class playercontroller : MonoBehaviour
{
    public float hitpoints = 100;
    public bool respondstoInput = true;
    public bool onJumper;
    public float jumpinterval;
    public float jumpHeight;
    public float jumperXPos;
    public float jumperZPos;
    float jumpTime;

    void Update()
    {
        // While onJumper, the launch moves the player by jumperXPos, jumpHeight and jumperZPos over
        // jumpinterval seconds; then input comes back.
        if (onJumper)
        {
            float next = Mathf.MoveTowards(jumpTime, jumpinterval, Time.deltaTime);
            transform.position += new Vector3(jumperXPos, jumpHeight, jumperZPos) * ((next - jumpTime) / jumpinterval);
            jumpTime = next;
            if (jumpTime >= jumpinterval)
            {
                jumpTime = 0;
                onJumper = false;
                respondstoInput = true;
            }
        }
    }
}

public class weaponselector : MonoBehaviour
{
    public int currentweapon;
    public string[] WeaponNames;
    public Sprite[] weaponsprites;
    public Dictionary<int, int> ammo = new Dictionary<int, int>();
    public PickupItem dummyWeapon;

    public IEnumerator selectWeapon(int index)
    {
        currentweapon = index;
        yield break;
    }

    // The picked item is carried hidden, and untagged so that it is not picked again.
    public void AddDummyWeapon(PickupItem item)
    {
        dummyWeapon = item;
        item.gameObject.tag = "Untagged";
        item.gameObject.SetActive(false);
        item.transform.SetParent(transform);
    }

    public void DropDummyWeapon()
    {
        if (dummyWeapon)
        {
            dummyWeapon.Drop(dummyWeapon.ammo);
            dummyWeapon = null;
        }
    }

    public void PickAmmo(int weapon, int amount)
    {
        ammo.TryGetValue(weapon, out int held);
        ammo[weapon] = held + amount;
    }
}

public class raycastfire : MonoBehaviour
{
    public bool autoFire = true;
}
