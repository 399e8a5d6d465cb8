/*
 * Player-side pickup handling: when the player's trigger meets an object tagged Pickup that is a
 * weapon or melee item, it swaps the held dummy weapon for that item, selects the weapon, shows
 * its name and, for non-melee items, may add the item's ammo.
 */
using UnityEngine;


public class PickupController : MonoBehaviour
{
    weaponselector weaponcomponent;
    public int pickupWeaponIndex;
    public PickupItem pickupItem;
    public AudioSource audioSource;
    void Awake()
    {
        weaponcomponent = GetComponent<weaponselector>();
    }

    void OnTriggerEnter(Collider hit)
    {
        // Pickups are ignored entirely while a reload is in progress.
        if (Globals.isReloading) return;
        if (hit.gameObject.tag == "Pickup")
        {
            pickupItem = hit.gameObject.GetComponent<PickupItem>();
            // Both melee and weapon items are picked up here.
            if(pickupItem.pickupType == PickupItem.Type.weapon || pickupItem.pickupType == PickupItem.Type.melee)
            {
                pickupWeaponIndex = hit.gameObject.GetComponent<PickupItem>().weaponIndex;
                PickWeapon();
            }
        }
    }

    private void OnTriggerExit(Collider hit)
    {
        if (hit.gameObject.tag == "Pickup")
        {
            // Leaving any pickup's trigger hides the pickup prompt.
            GameController.Instance.uiController.ShowPickupUi(false, "Item", 0);
        }
    }

    /// <summary>
    /// Relies on pickupItem and pickupWeaponIndex already being set, as OnTriggerEnter does, so any
    /// other caller must set both first.
    /// </summary>
    public void PickWeapon()
    {
        audioSource.PlayOneShot(pickupItem.pickupSound);
        weaponcomponent.DropDummyWeapon();
        weaponcomponent.AddDummyWeapon(pickupItem);
        StartCoroutine(weaponcomponent.selectWeapon(pickupWeaponIndex));
        UIController.Instance.ShowWeaponName(weaponcomponent.WeaponNames[pickupWeaponIndex]);
        
        // Ammo is added only if currentweapon already equals the picked index here; selectWeapon
        // was started as a coroutine, so that depends on how far it ran before its first yield.
        if (pickupItem.pickupType != PickupItem.Type.melee)
        {
            if (weaponcomponent.currentweapon == pickupWeaponIndex)
            {
                weaponcomponent.PickAmmo(pickupWeaponIndex, pickupItem.ammo);
            }
        }
    }
}
