using System.Collections;
using UnityEngine;

public class GameController : MonoBehaviour
{
    private static GameController instance;

    public UIController uiController;

    public static GameController Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof(GameController)) as GameController;
            }
            return instance;
        }
    }

    /// <summary>
    /// Started once the player's hitpoints are 0; the fail panel opens after a short pause.
    /// </summary>
    public IEnumerator PlayerDeath(string enemyName)
    {
        yield return new WaitForSeconds(1f);
        uiController.FailGame(enemyName);
    }
}
