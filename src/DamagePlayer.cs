using UnityEngine;

public class DamagePlayer : MonoBehaviour
{
    public float damage;
    public string enemyName;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            playercontroller player = FindObjectOfType<playercontroller>();
            // A player already at 0 is dead, so the death routine starts once.
            if (player.hitpoints <= 0)
                return;
            player.hitpoints -= damage;
            if (player.hitpoints <= 0)
            {
                player.hitpoints = 0;
                // The bullet is destroyed right after the hit, so the routine runs on the
                // GameController.
                GameController.Instance.StartCoroutine(GameController.Instance.PlayerDeath(enemyName));
            }
        }
    }
}
