/*
 * Menu that collects idle points either behind an interstitial ad or, doubled, behind a rewarded
 * video. Both paths end in PointsManager.CollectIdleMenu and hide the menu. The static
 * rewardDouble flag lets a double reward be granted when the app resumes; only the congratulation
 * popup's callback clears it. Update re-evaluates the double button every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectMenu : MonoBehaviour
{
    public static CollectMenu instance = null;
    public Text pointsText;
    public Button collectX2Button;

    /// <summary>
    /// Static, so it survives this object being disabled and is read on resume.
    /// </summary>
    public static bool rewardDouble;

    /// <summary>
    /// On resume (pauseStatus false) with rewardDouble still set, the menu hides and grants the
    /// reward as if the whole video was watched.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("OnApplicationPause:" + pauseStatus);

        if (!pauseStatus)
        {
            if (rewardDouble)
            {
                Debug.Log("OnApplicationPause: rewardDouble:true");

                this.gameObject.SetActive(false);
                OnRewardVideoWatched(true);
            }


        }
    }

    void Awake()
    {
        Debug.Log("Awake called");

        instance = this;
    }

    void Start()
    {
        Debug.Log("Start called");
    }


    void OnEnable()
    {
        Debug.Log("OnEnable called");
    }

    private void Update()
    {
        int value = PlayerPrefs.GetInt("eb_double_collect_count", 0);
        // Disabled only when the stored count is at least 2 and no rewarded video is loaded;
        // otherwise it is set interactable again every frame, which also replaces the disable done
        // after a partial video.
        if (value >= 2 && !AdNetworksManager.instance.RewardedVideoLoaded())
            collectX2Button.interactable = false;
        else
            collectX2Button.interactable = true;
    }
        
    public void OnCollect()
    {
        System.Action callback = OnInterstitialShown;
        AdsCaller.instance.ShowInterstitial(callback);        
    }

    public void OnInterstitialShown()
    {
        PointsManager.instance.CollectIdleMenu(false);
        this.gameObject.SetActive(false);
    }

    public void OnCollect2X()
    {
        System.Action<bool> callback = OnRewardVideoWatched;
        AdsCaller.instance.ShowRewardedVideo(callback);
    }

    public void OnRewardVideoWatched(bool entireVideoWatched)
    {
        if(entireVideoWatched)
        { 
            rewardDoublePoints();
        }
        else
        {
            collectX2Button.interactable = false;
            Util.ShowPopUp(Application.productName, "To use this feature you must watch the entire video.");
        }
    }

    public void rewardDoublePoints()
    {
        PointsManager.instance.CollectIdleMenu(true);
        // rewardDouble stays set until the popup's callback runs, so a resume before then takes
        // the pause path again.
        Util.ShowPopUp(Application.productName, "Congratulations! You've collected twice the points.", () => { rewardDouble = false; });        
        this.gameObject.SetActive(false);
    }

}
