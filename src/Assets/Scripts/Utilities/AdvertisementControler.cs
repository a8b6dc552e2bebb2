/*
 * Shows a video ad on request and turns the ad result into unlocks and progress updates. ShowAd
 * first tries to show an ad at once. If none is ready, it checks the connection, initializes the
 * ad service when needed and tries once more, and reports each failure in a popup. Music stays
 * paused while an ad plays. The result callback resumes it and, for finished or skipped ads, sets
 * the static HasUnlockOnce flag and notifies the progression and achievement objects.
 * RegisterUseOfUnlock clears the flag.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;
using Achievements;

public class AdvertisementController : MonoBehaviour
{
    [SerializeField]
    string adsGameID;

    [Header("References")]
    [SerializeField]
    DetailsWindow detailsWindow;
    [SerializeField]
    PlayerState playerState;

    const int skipsBetweenMessage = 5;
    /// <summary>
    /// Static, so the count carries over between instances; OnAdSkip cycles it from 0 to 4.
    /// </summary>
    static int skippedAds = 0;

    /// <summary>
    /// Set by a finished or skipped ad and cleared by RegisterUseOfUnlock; being a single flag, it
    /// holds at most one pending unlock however many ads are watched.
    /// </summary>
    public static bool HasUnlockOnce { get; private set; }

    public void ShowAd()
    {
        if (!Advertisement.isSupported)
        {
            ShowAdsError(string.Format("Advertisements are not supported on your platform ({0}).", SystemInfo.operatingSystem));
        }
        else if (!TryShowingAd())
        {
            bool noInternet = Application.internetReachability == NetworkReachability.NotReachable;
            if (noInternet)
            {
                ShowAdsError("No internet connection.");
            }
            else
            {
                if (!Advertisement.isInitialized)
                {
                    try
                    {
                        Advertisement.Initialize(adsGameID, true);
                    }
                    catch (System.Exception e)
                    {
                        UnityEngine.Debug.LogWarningFormat("Could not initialize ads: {0}", e.Message);
                        ShowAdsError(e.Message);
                        return;
                    }
                }

                // Initialization is checked again rather than assumed from the call returning; if
                // the service still reports it is not initialized, the user is told to restart.
                if (Advertisement.isInitialized)
                {
                    if (!TryShowingAd())
                    {
                        ShowAdsError("Unknown error.");
                    }
                }
                else
                {
                    ShowAdsError("A restart of the app is needed (Your current game progress will be lost).");
                }
            }
        }
    }

    void ShowAdsError(string errorMessage)
    {
        AchievementsPopupWindow.instance.ShowSimple("Advertisements Error", string.Format("Cannot show ad. {0}", errorMessage));
    }

    bool TryShowingAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;
        if (Advertisement.IsReady())
        {
            Advertisement.Show(null, options);
            // The callback resumes music whatever the result, so each pause here is matched by one
            // resume.
            AudioManager.instance.PauseMusic(true);
            playerState.tracker.RegisterAddWatch();
            return true;
        }
        else
        {
            return false;
        }
    }

    void AdCallbackhandler(ShowResult result)
    {
        Debug.LogFormat("Ad Watch {0}", result);
        switch (result)
        {
            // A finished ad goes through OnAdSkip as well as RegisterAdWatch. A skipped ad only
            // calls RegisterAdWatch, and a failed one changes nothing but the music.
            case ShowResult.Finished:
                OnAdSkip();
                RegisterAdWatch();
                break;
            case ShowResult.Skipped:
                RegisterAdWatch();
                break;
            case ShowResult.Failed:
                break;
        }
        AudioManager.instance.PauseMusic(false);
    }

    void OnAdSkip()
    {
        if (skippedAds == 0)
        {
            AchievementsPopupWindow.instance.ShowSimple(
                LocalizationUtility.GetValueByKey("ADVERTISEMENT_SKIP_TITLE"),
                LocalizationUtility.GetValueByKey("ADVERTISEMENT_SKIP_TEXT"));
        }
        // The message shows when the counter is 0. Starting from 0, calls 1, 6, 11 and so on show
        // it, because 4 + 1 wraps back to 0.
        skippedAds = (skippedAds + 1) % skipsBetweenMessage;
        playerState.tracker.RegisterAddSkipped();
    }

    void RegisterAdWatch()
    {
        HasUnlockOnce = true;
        MessageProgression.instance.UpdateAdWatch();
        detailsWindow.UpdateAdWatch();
        AchievementSupportOne.instance.RegisterAdWatch();
        AchievementSupportTwo.instance.RegisterAdWatch();
        AchievementSupportThree.instance.RegisterAdWatch();
    }

    public static void RegisterUseOfUnlock(bool sectorUnlock)
    {
        HasUnlockOnce = false;
        // Only sector unlocks refresh message progression; other unlocks just clear the flag.
        if (sectorUnlock)
        {
            MessageProgression.instance.UpdateAdWatch();
        }
    }
}
