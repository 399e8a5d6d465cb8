/*
 * Kill zone: a player entering sets hitpoints to 0 and starts the game controller's death
 * coroutine with an empty string.
 */
using UnityEngine;

public class PlayerDeath : MonoBehaviour
{
    public playercontroller FpsPlayer;
    public UIController ui;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            FpsPlayer.hitpoints = 0;
            StartCoroutine(GameController.Instance.PlayerDeath(string.Empty));
        }
    }
}
