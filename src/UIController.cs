/*
 * Runs the in-level HUD and its panels. Start resets the time scale, picks random opponent names
 * and shows the start panel, with the tutorial depending on the level and a saved flag. Pause,
 * fail and complete each open a panel and stop time. CompleteGame also pays the level reward into
 * the Dollars preference and unlocks the next level. The paid amount stays in the cash field, so
 * DoubleReward can pay it again after a completed rewarded video. CalculateStats builds a ten-row
 * ranking of the player against those random opponents.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour
{		
	private static UIController instance;

	public playercontroller playerController;

	public GameObject noTouchPanel;

    public GameObject gameStartPanel;

	public GameObject pausePanel;

	public GameObject gameFailPanel;

	public GameObject gameCompletePanel;

	public GameObject pickButton;

	public GameObject enemyKilledUI;

	public Text totalEnemies;
	public Text killedEnemies;
	public Text rewardCollected;

	public GameObject headShotEffect;

	public Button autoFireBtn;
	public Sprite autoFire;
	public Sprite noAutofire;

	public GameObject fireBtn;
	public raycastfire fireComponent;

    public GameObject AchievementBtn;
    public Text AchievementText;
    public GameObject HUD;
    public GameObject fadeImg;
    public Text enemyName;
    public Text defaulText;
    private AudioSource AchievementAudioSource;
	public SpawnEnemiesController enemyController;

	public GameObject Tutorial;

    public GameObject jumpBtn;

    public Button watchVideoBtn;
    public Text totalEnemiesTxt;

    [HideInInspector]
    public bool isStartTime = false;
    /// <summary>
    /// Autofire state. It starts true, so the first press of Autofire turns auto fire off.
    /// </summary>
    bool status = true;
    float tempHealth;
    string Ename;
    bool isVideo = false;
    int cash;
    bool zoomStatus;
    public Button zoomBtn;
    public GameObject blackScreen;
    public bool isSpawnTime = false;
    public Text SpawnTimerText,timerText;

    #region Rankings
    public GameObject RankingRow;
    public GameObject ParentObj;
    public string PlayerName;
    public int PlayerKills,playerRank;
	public string[] EnemyNames;
	public Sprite[] Flags;
	public Text[] KillsText,NameText,RewardText;
    public float spawnTime = 4f;
    public float timeLeft = 120f;
    public List<int> killCount = new List<int>();
    public int[] EnemyKills;
    public List<int> RandNumList = new List<int>();
    private GameObject row;
    public static string[] namesList=new string[] { "eNemYx", "PePperoni22", "suspekt28", "gabby14", "konkXx95", "pHOnY32", "sleezzX93", "wasteBASKET7", "tARGET32", "xxXXXx94", "geldiing2", "STORK420", "TOUCANxx", "spaRRow2", "oXx", "badg3r", "oyst3r93", "h0und8xxx", "doV3", "sh4rk", "r4v3n", "din0s4ur", "go0s3", "li0nXXx", "tuckerxOxo", "mimi", "sophieee", "h4rleyyy", "sim0n", "s4lem87", "soCKx", "MINKA54", "naLA92", "lafaYYette90", "loki", "chilliiZ", "precious1", "koda", "rocc00" ,"prince55", "aurora034", "spence085", "m0LLiee23", "coDy", "bandi2", "brunswick232", "tobiie" ,"sasss101", "rubben3", "hollieee574" };
    #endregion

    public GameObject WeaponTextObj;
    public GameObject noVideoEffect;

    /// <summary>
    /// Starts at -1 because Start calls UpdateFlagText once, which shows 0.
    /// </summary>
    int flags = -1;
    public Text flagsText;


    public static UIController Instance
	{
		get
		{
			// Searches the scene only while no instance is cached, then keeps the first
			// UIController found.
			if(!instance)
			{			
				instance = FindObjectOfType(typeof(UIController)) as UIController;
			}
			return instance;
		}
	}
	void Start()
	{
        // Pause, fail and complete set the time scale to 0, and that value carries over into a
        // reloaded scene, so it is reset here.
        Time.timeScale = 1;
        SetNames();
        if (AdsManager.Instance) AdsManager.Instance.SetCanvas(gameObject);
        // Takes the second AudioSource on this object, so the object needs at least two.
        AchievementAudioSource = GetComponents<AudioSource>()[1];
        noTouchPanel.SetActive(true);
		if(Globals.currentLevelNumber == 1)
		{
			if (PlayerPrefs.GetInt("FirstGame",0) == 0)
			{
				Invoke("ShowStartingPanel", 0f);
				Tutorial.SetActive(true);
			}
			else
			{
				Invoke("ShowStartingPanel", 0f);
				Tutorial.SetActive(false);
			}
		}
		else
		{
			Invoke("ShowStartingPanel", 0f);	
		}
        UpdateFlagText();
    }


    void ShowStartingPanel()
    {
        noTouchPanel.SetActive(false);
        gameStartPanel.SetActive(true);
        Tutorial.SetActive(false);
        // Saved here, so the level 1 tutorial branch in Start is taken only on the first game.
        PlayerPrefs.SetInt("FirstGame", 1);
    }
    public void ShowPickupUi(bool isActive,string name  = "Item", int amount = 0)
	{
		if (isActive)
		{
			pickButton.SetActive(true);
		}
		else
		{
			pickButton.SetActive(false);
		}
			
	}

	public void PauseGame()
	{
        // Health is parked and set to 100 while the pause panel is up, and put back in ResumeGame.
        // A second pause while the panel is up keeps the health parked by the first.
        if (!pausePanel.activeSelf)
            tempHealth = playerController.hitpoints;
        playerController.hitpoints = 100;
		pausePanel.SetActive(true);
        Invoke("GamePause", 1.2f);
    }
    /// <summary>
    /// Runs 1.2 seconds after PauseGame, while the panel is already visible and time is still
    /// running.
    /// </summary>
    void GamePause()
    {
        if (AdsManager.Instance)
            AdsManager.Instance.OnGamePause();
        Time.timeScale = 0;
    }
	public void ResumeGame()
	{
		// A resume within 1.2 seconds of the pause drops the pending stop of time.
		CancelInvoke("GamePause");
		Time.timeScale = 1;
		pausePanel.SetActive(false);
        playerController.hitpoints = tempHealth; 
    }
	public void RestartGame()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        // A non-async LoadScene takes effect in the next frame, so this call still runs.
        if (AdsManager.Instance)
            AdsManager.Instance.OnReplayButton();
    }
	public void MenuBtn()
	{
        if (AdsManager.Instance)
            AdsManager.Instance.OnHomeButton();
        SceneManager.LoadScene("Main Menu");
        Globals.isShowRateUs = true;
    }
	public void FailGame(string enemyName="")
	{
		gameFailPanel.SetActive(true);
        Ename = enemyName;
        GameFail();
	}
    void GameFail()
    {
        if (AdsManager.Instance)
            AdsManager.Instance.OnGameFail();
        Time.timeScale = 0;
    }
    public void CloseRespawnPopup()
    {
        gameFailPanel.SetActive(false);
        isVideo = false;
        if (AdsManager.Instance)
            AdsManager.Instance.OnGameFail();
        if (AdsManager.Instance)
            AdsManager.Instance.SetEvent("RespawnedWithoutWatchingVideo");
    }

	public IEnumerator CompleteGame()
	{	
		// Waits in scaled time, so a pause during these three seconds delays completion.
		yield return new WaitForSeconds(3);
        Globals.addCash = true;
        isStartTime = false;
        int reward = PlayerPrefs.GetInt("Dollars", 0);
		// Pays 100 per enemy: 12 enemies add 1200 to Dollars, and cash keeps 1200 for
		// DoubleReward.
		cash = FindObjectOfType<LevelHandler>().totalEnemies * 100;
		reward += cash;
		PlayerPrefs.SetInt("Dollars", reward);
		rewardCollected.text = cash.ToString ();
		print(Globals.currentMission);
		print(Globals.currentLevelNumber);
		if (Globals.currentLevelNumber <= 16)
        {
            // Unlocks the next level: mission 2 level 5 sets Mission2Level6 to 1. From level 17
            // on, nothing is unlocked.
            PlayerPrefs.SetInt("Mission" + Globals.currentMission + "Level" + (Globals.currentLevelNumber + 1), 1);
        }

		print(Globals.currentMission);
		print(Globals.currentLevelNumber);
		gameCompletePanel.SetActive(true);
		if (AdsManager.Instance)
			AdsManager.Instance.OnGameComplete();
		if (AdsManager.Instance)
			AdsManager.Instance.SetEvent("Level" + Globals.currentLevelNumber + "Completed");
		Time.timeScale = 0;
	}

	public void NextBtn()
	{
        // The level number is advanced before loading. Mission 1 uses Scene_01, and any other
        // mission uses Scene_02.
        Globals.currentLevelNumber++;
        if (Globals.currentMission == 1)
        {            
            SceneManager.LoadScene("Scene_01");
        }
		else
        {
            SceneManager.LoadScene("Scene_02");
        }
	}


	public void UpdateEnemiesCounter(int killed, int total)
	{
		enemyKilledUI.SetActive(true);
        killedEnemies.text = string.Empty + killed;
        totalEnemies.text = " / " + total;
    }

    public void ShowHeadShotEffect()
    {
        headShotEffect.SetActive(true);
    }

	public void Autofire()
	{
        // Toggles between auto fire, which hides the manual fire button, and manual fire, which
        // shows it.
        status = !status;
        if (status)
        {
			autoFireBtn.image.color = Color.green;
            fireComponent.autoFire = true;
			fireBtn.SetActive(false);
        }
        else
        {
			autoFireBtn.image.color = Color.gray;
			fireComponent.autoFire = false;
			fireBtn.SetActive(true);
        }
	}

    public void ZoomBtnClick()
    {
        // Only the button colour follows the zoom state here.
        zoomStatus = !zoomStatus;
        if (zoomStatus)
        {
            zoomBtn.image.color = Color.green;
        }
        else
        {
            zoomBtn.image.color = Color.gray;
        }
    }


    public void ShowAchUI(string Achtext)
    {
        AchievementBtn.SetActive(true);
        AchievementText.text = Achtext;
        AchievementAudioSource.Play();
        // Each call schedules its own hide three seconds later.
        Invoke("HideAchUI", 3);
    }
    void HideAchUI()
    {
        AchievementBtn.SetActive(false);
    }

	public void SetNames()
	{
		// RandNumList is appended to, not cleared, so its first ten entries come from the first
		// shuffle. Those values run from 1 to 15, so namesList entry 0 is never picked.
		GenerateRandomNumList(15);
		for (int i = 0; i < 10; i++)
		{
			EnemyNames[i] = namesList[RandNumList[i]];
		}
	}
	public void CalculateStats()
	{
		PlayerName = PlayerPrefs.GetString("PlayerName", "Player");
		PlayerKills = FindObjectOfType<SpawnEnemiesController>().enemiesKilled;
		for (int i = 0; i < 10; i++)
		{
			// The enemy kill counts are the same shuffled values that chose the names.
			EnemyKills[i] = RandNumList[i];
		}
		for (int i = 0; i < 9; i++)
		{
			killCount.Add(EnemyKills[i]);
		}
		killCount.Add(PlayerKills);
		// Sorted ascending with the player's count among them, so walking from index 9 down gives
		// rank 1 to the highest count.
		killCount.Sort();
		bool playerRanked = false;
		int rank = 1;
		for (int i = 9; i >= 0; i--)
		{
			row = Instantiate(RankingRow, ParentObj.transform.position, Quaternion.identity);
			row.transform.parent = ParentObj.transform;
			// The first row whose count equals the player's is shown as the player, so an opponent
			// with the same count lands on the next row. Example: counts 14 and 13, then the
			// player's 12, give the player rank 3.
			if (killCount[i] == PlayerKills && playerRanked == false)
			{
				row.GetComponent<Rankings>().num.text = rank.ToString();
				row.GetComponent<Rankings>().num.color = Color.yellow;
				row.GetComponent<Rankings>().name.text = PlayerName;
				row.GetComponent<Rankings>().name.color = Color.yellow;
				row.GetComponent<Rankings>().kills.text = killCount[i].ToString();
				row.GetComponent<Rankings>().kills.color = Color.yellow;
				// The reward shown is 100 per kill, matching CompleteGame.
				row.GetComponent<Rankings>().reward.text = (killCount[i] * 100).ToString();
				row.GetComponent<Rankings>().reward.color = Color.yellow;
				playerRank = rank;
				playerRanked = true;
			}
			else
			{
				row.GetComponent<Rankings>().num.text = rank.ToString();
				// Opponent names come from EnemyNames by sorted position, not from the opponent
				// that had this count.
				row.GetComponent<Rankings>().name.text = EnemyNames[i];
				row.GetComponent<Rankings>().kills.text = killCount[i].ToString();
				row.GetComponent<Rankings>().reward.text = (killCount[i] * 100).ToString();
				row.GetComponent<Rankings>().flag.sprite = Flags[Random.Range(0, Flags.Length)];
			}		
			rank += 1;

		}
	}


	void GenerateRandomNumList(int max)
	{
		// Draws from 1 to max without replacement, so every number appears once in random order;
		// max 3 might append 2, 3, 1.
		List<int> numbers = new List<int>();   
		for(int i = 1;i < max+1;i++){
			numbers.Add(i);
		}   
		   while(numbers.Count > 0){
			   int index = Random.Range(0,numbers.Count);
			   int pickedNum = numbers[index];
			   numbers.RemoveAt(index);
			   RandNumList.Add(pickedNum);
		   }
	}

	public void ShowWeaponName(string text)
	{
		WeaponTextObj.SetActive(true);
        WeaponTextObj.GetComponent<Text>().text = "You picked " + text;
        Invoke("HideWeaponName", 3f);
    }
	void HideWeaponName()
	{
		WeaponTextObj.SetActive(false);
    }

	public void DoubleReward()
	{
		if(AdsManager.Instance)
		{
			if(AdsManager.Instance.HasRewardedVideo())
			{
				// The handler is added for this video and removed when its result comes.
				AdsManager.Instance.OnRewardedVideoCallBack += AdsManager_Instance_OnRewardedVideoCallBack;
				AdsManager.Instance.ShowRewardedVideo (RewardType.DoubleReward, cash);
			}
			else
			{
				// Shown for two seconds when no video is ready.
				noVideoEffect.SetActive(true);
				Invoke("DisableEffect", 2f);
			}
		}
    }

	void DisableEffect()
	{
		noVideoEffect.SetActive(false);
    }

	void AdsManager_Instance_OnRewardedVideoCallBack (RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
	{
		// Results for other reward types leave the handler subscribed.
		if (_rewardType == RewardType.DoubleReward)
		{
			AdsManager.Instance.OnRewardedVideoCallBack -= AdsManager_Instance_OnRewardedVideoCallBack;
			if (_result == RewardVideoResults.Completed)
			{
				// CompleteGame already paid cash once, so adding it again makes the total twice
				// cash. For example, 1200 more gives a total of 2400, which the label then shows.
				int reward = PlayerPrefs.GetInt("Dollars", 0) + cash;

				PlayerPrefs.SetInt("Dollars", reward);
				rewardCollected.text = (cash * 2).ToString();
				if (AdsManager.Instance)
					AdsManager.Instance.SetEvent("RewardDoubledByWatchingVideo");
			}
		}
	}

	public void UpdateFlagText()
	{
		// Each call raises the counter by one before showing it.
		flags += 1;
		flagsText.text = flags.ToString();
    }

}
