using System.Collections;
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public GameObject coinParticles;

    public void addCurrency(int amount)
    {
        PlayerPrefs.SetInt("Dollars", PlayerPrefs.GetInt("Dollars", 0) + amount);
    }

    /// <summary>
    /// The amount is added at once, then the coin particles show at the position for a moment.
    /// currencyType 0 is Dollars, the only currency these scripts use.
    /// </summary>
    public IEnumerator showAddCurrencyParticles(Vector3 position, int amount, int currencyType)
    {
        addCurrency(amount);
        GameObject particles = Instantiate(coinParticles, position, Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        Destroy(particles);
    }
}
