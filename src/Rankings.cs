/*
 * Holds the UI elements of one ranking row; its button handler passes the double-reward request to
 * the UI controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rankings : MonoBehaviour
{
    public Text num;
    public Text name;
    public Text kills;
    public Text reward;
    public Image flag;
    public GameObject doubleReward;

    public void DoubleReward()
    {
        UIController.Instance.DoubleReward();
    }
}
