// Stand-in for the ad and analytics service: interstitial ads and analytics events are printed, a
// rewarded video is loaded (unless a test's own call says otherwise) and completes at once.
using UnityEngine;

public enum RewardType
{
    DoubleReward
}

public enum RewardVideoResults
{
    Completed
}

public class AdsManager : MonoBehaviour
{
    private static AdsManager instance;

    public SaveData saveData;
    public GameObject canvas;
    public bool rewardedVideoLoaded = true;

    public event System.Action<RewardVideoResults, RewardType, int> OnRewardedVideoCallBack;

    public static AdsManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<AdsManager>();
            }
            return instance;
        }
    }

    public void SetCanvas(GameObject canvas)
    {
        this.canvas = canvas;
    }

    public void OnGamePause() { ShowInterstitial("game paused"); }
    public void OnReplayButton() { ShowInterstitial("replay"); }
    public void OnHomeButton() { ShowInterstitial("home"); }
    public void OnGameFail() { ShowInterstitial("game failed"); }
    public void OnGameComplete() { ShowInterstitial("game complete"); }

    void ShowInterstitial(string moment)
    {
        print("Interstitial ad: " + moment);
    }

    public void SetEvent(string eventName)
    {
        print("Analytics event: " + eventName);
    }

    public bool HasRewardedVideo()
    {
        return rewardedVideoLoaded;
    }

    public void ShowRewardedVideo(RewardType rewardType, int valueOfReward)
    {
        if (OnRewardedVideoCallBack != null)
            OnRewardedVideoCallBack(RewardVideoResults.Completed, rewardType, valueOfReward);
    }
}
