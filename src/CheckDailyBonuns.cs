/*
 * Decides at scene start whether the daily bonus popup should open, and records collected rewards
 * in PlayerPrefs. Start opens the popup one second later when there is no HasLogin key or when
 * more than 24 hours have passed since the stored LoginDayTime. ShowRewardButton then asks the
 * DailyBonusUiController to enable the button for the next day. RewardCollected advances the
 * CurrentGiftCollected counter that both classes read and restarts the 24-hour wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CheckDailyBonuns : MonoBehaviour
{
    public GameObject DailyBonus;

    private DailyBonusUiController refDailyBonusUIController;
    public GameObject MenuParent;
   
    // Use this for initialization
    void Start()
    {
        DateTime CurrentTime = System.DateTime.Now;

        // HasKey only checks that the key exists, so once RewardCollected writes HasLogin, every
        // later start takes the elapsed-time branch.
        if(PlayerPrefs.HasKey("HasLogin") == false)
        {
            print("user has login first time");
            PlayerPrefs.SetString("LoginDayTime",CurrentTime.ToString());
            print("use is login first time . give reward");

            Invoke("ShowDailyBonusPopUp",1);
            Invoke("ShowRewardButton", 1);
        }

        else
        {
            
            print("pprevious time is :  " + Convert.ToDateTime(PlayerPrefs.GetString("LoginDayTime")));

            // The stored time is text from DateTime.ToString, parsed back here with
            // Convert.ToDateTime.
            TimeSpan span = CurrentTime - Convert.ToDateTime(PlayerPrefs.GetString("LoginDayTime"));
            
            print("time difference is : " + span.Hours + " dfsd" + span.TotalHours +"days : "+ span.TotalDays);

            if(span.TotalHours > 24 || span.TotalDays > 1)
            {
                print("it is login after 24 hours");
                Invoke("ShowDailyBonusPopUp", 1);
                Invoke("ShowRewardButton", 1);
            }

        }
    	
    }

    void Awake()
    {
        // Cached here so ShowRewardButton, invoked from Start, can reach the popup's controller.
        refDailyBonusUIController = DailyBonus.GetComponent<DailyBonusUiController>();
        
    }
    void Update()
    {
    
    }
    public void ShowDailyBonusPopUp()
    {
        DailyBonus.SetActive(true);
        MenuParent.SetActive(false);
    }

    public void ShowRewardButton()
    {
        if (refDailyBonusUIController != null)
            refDailyBonusUIController.ActiveRewardImage();
    }


    public int CurrentGiftStatus()
    {
        int currentGiftStatus = PlayerPrefs.GetInt("CurrentGiftCollected", 0);
        print("current gift status is : " + currentGiftStatus);

        return currentGiftStatus;
    }
    public void RewardCollected(int reward)
    {
        PlayerPrefs.SetInt("HasLogin",0);
        int rewardNum = PlayerPrefs.GetInt("CurrentGiftCollected");
        PlayerPrefs.SetInt("CurrentGiftCollected",rewardNum +1);

        int cash = PlayerPrefs.GetInt("Dollars", 0);
        print("cash before addition is : " + cash);
       
        cash = cash + reward;

        StartCoroutine(GetComponent<MenuController>().showAddCurrencyParticles(Vector3.zero, reward, 0));

        cash = PlayerPrefs.GetInt("Dollars", 0);

        print("current after addition is : " + cash);

        // rewardNum holds the value before the increment, so the seventh reward (counter 6 to 7)
        // wraps the counter to 0.
        if (rewardNum >= 6)
            PlayerPrefs.SetInt("CurrentGiftCollected", 0);

        ResetTime();

    }

    public void ResetTime()
    {
        DateTime CurrentTime = System.DateTime.Now;
        
        PlayerPrefs.SetString("LoginDayTime", CurrentTime.ToString());
    }


}
