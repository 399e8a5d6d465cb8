/*
 * Drives the seven-day bonus popup. Awake reads the collected count from CheckDailyBonuns,
 * disables all seven day buttons, labels each with its amount and marks the days already
 * collected. ActiveRewardImage then enables only the button at that count, which is the next day
 * to collect. Each day handler passes its amount to CheckDailyBonuns.RewardCollected, marks and
 * disables its own button, plays the coin effect and closes the popup after 1.5 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DailyBonusUiController : MonoBehaviour {

	private CheckDailyBonuns refCheckDailyBonus;

	/// <summary>
	/// Indexed by day from 0. Awake needs at least seven buttons, each with a marker as child 0 and
	/// an amount Text as child 1.
	/// </summary>
	public List<Button>RewardImages;

	/// <summary>
	/// Coin amount per day, indexed the same way as RewardImages.
	/// </summary>
	public List<int>RewardAmount;

	public GameObject CoinsEffect;

	public AudioClip CoinSound;

    public GameObject MenuParent;
	// Use this for initialization
	void Start ()
    {
	
	}

    void Awake()
    {
        refCheckDailyBonus = FindObjectOfType<CheckDailyBonuns>();
        // Without a CheckDailyBonuns in the scene, the buttons keep their editor state.
        if (refCheckDailyBonus != null)
        {
            int rewardStatus = refCheckDailyBonus.CurrentGiftStatus();
            for (int i = 0; i < 7; i++)
            {
                RewardImages[i].interactable = false;

                RewardImages[i].gameObject.transform.GetChild(1).transform.gameObject.GetComponent<Text>().text = "x" + RewardAmount[i];
                print("name is :" + RewardImages[i].gameObject.transform.GetChild(1).transform.name);
            }


            if (rewardStatus > 0)
            {
                // A count of 3 marks days 0, 1 and 2 as collected.
                for (int i = 0; i < rewardStatus; i++)
                {
                    RewardImages[i].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
                }
            }
        }
    }
	// Update is called once per frame
	void Update ()
    {
	
	}
	public void ClosePress()
    {
        gameObject.SetActive(false);
        MenuParent.SetActive(true);
    }

	/// <summary>
	/// RewardCollected advances the counter before the marker is shown, so a later
	/// ActiveRewardImage points at the next day.
	/// </summary>
	public void RewardCollected_Day1()
	{
		refCheckDailyBonus.RewardCollected(RewardAmount[0]);
		RewardImages[0].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
		RewardImages[0].interactable = false;


		ShowCoins_Effect_And_Sound(0);

		Invoke("ClosePress", 1.5f);
		
	}


	public void RewardCollected_Day2()
	{
		refCheckDailyBonus.RewardCollected(RewardAmount[1]);
		RewardImages[1].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
		RewardImages[1].interactable = false;


		ShowCoins_Effect_And_Sound(1);
		

		Invoke("ClosePress", 1.5f);
		
	}

	public void RewardCollected_Day3()
	{
		refCheckDailyBonus.RewardCollected(RewardAmount[2]);
		RewardImages[2].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
		RewardImages[2].interactable = false;

		ShowCoins_Effect_And_Sound(2);

		Invoke("ClosePress", 1.5f);

	}

	public void RewardCollected_Day4()
	{
		refCheckDailyBonus.RewardCollected(RewardAmount[3]);
		RewardImages[3].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
		RewardImages[3].interactable = false;

		ShowCoins_Effect_And_Sound(3);

		Invoke("ClosePress", 1.5f);
	}

	public void RewardCollected_Day5()
	{
		refCheckDailyBonus.RewardCollected(RewardAmount[4]);
		RewardImages[4].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
		RewardImages[4].interactable = false;

		ShowCoins_Effect_And_Sound(4);
	
		Invoke("ClosePress", 1.5f);
	
	}

	public void RewardCollected_Day6()
	{
		refCheckDailyBonus.RewardCollected(RewardAmount[5]);
		RewardImages[5].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
		RewardImages[5].interactable = false;

		ShowCoins_Effect_And_Sound(5);
		
		Invoke("ClosePress", 1.5f);
	
	}

	public void RewardCollected_Day7()
	{
		refCheckDailyBonus.RewardCollected(RewardAmount[6]);
		RewardImages[6].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
		RewardImages[6].interactable = false;


		ShowCoins_Effect_And_Sound(6);
		

		Invoke("ClosePress", 1.5f);
		
	}


	public void ShowCoins_Effect_And_Sound(int id)
	{
		GameObject temp_coin_effect_obj = Instantiate (CoinsEffect, this.transform.position, Quaternion.identity);
		// Parented to the clicked day's button and moved onto it, so the effect plays there
		// instead of at this object.
		temp_coin_effect_obj.transform.parent = RewardImages [id].transform;
		temp_coin_effect_obj.transform.position = RewardImages [id].transform.position;
		temp_coin_effect_obj.transform.eulerAngles = new Vector3 (-180, 0, 0);

		AudioSource.PlayClipAtPoint (CoinSound, Camera.main.transform.position);

		print ("particle has been shown");

		// The effect object is removed two seconds after it is created.
		Destroy(temp_coin_effect_obj,2);
	}


	public void ActiveRewardImage()
	{
		int rewardStatus = refCheckDailyBonus.CurrentGiftStatus();

		// A count of 2 enables the third day's button. The counter wraps to 0 after seven rewards,
		// so the index stays between 0 and 6.
		RewardImages[rewardStatus].interactable = true;
	}
}
