/*
 * Boots the ads from a startup scene: Start resets time, initializes the ad SDK through the
 * AdsManager singleton, hands it the trimmed inspector IDs, shows all four banners and preloads
 * both interstitials. Two delayed calls then try the second interstitial and move to the next
 * scene in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdInitialization : MonoBehaviour
{

    //Admob IDs
    [SerializeField] string AppId;
    [SerializeField] string BannerIdTopLeft;
    [SerializeField] string BannerIdTopRight;
    [SerializeField] string BannerIdBottomLeft;
    [SerializeField] string BannerIdBottomRight;
    [SerializeField] string HeyzapId;
    [SerializeField] string InterstitialId;
    [SerializeField] string InterstitialId_2nd;
    [SerializeField] float loadingtime = 6;

    // Start is called before the first frame update
    void Start()
    {
        // Invoke runs on scaled time, so a time scale left at 0 by an earlier scene would keep
        // both delayed calls from ever firing.
        Time.timeScale = 1;
        // The static IDs must be assigned before the Show and Request calls below, which read them
        // when building each ad.
        AdsManager.Instance.InitAppId(AppId.Trim());
        AdsManager.BannerIdAtTopLeft = BannerIdTopLeft.Trim();
        AdsManager.BannerIdAtTopRight = BannerIdTopRight.Trim();
        AdsManager.BannerIdAtBottomLeft = BannerIdBottomLeft.Trim();
        AdsManager.BannerIdAtBottomRight = BannerIdBottomRight.Trim();
        AdsManager.InterstitialId = InterstitialId.Trim();
        AdsManager.InterstitialId_2nd = InterstitialId_2nd.Trim();
        AdsManager.Instance.ShowBannerAtTopLeft();
        AdsManager.Instance.ShowBannerAtTopRight();
        AdsManager.Instance.ShowBannerAtBottomLeft();
        AdsManager.Instance.ShowBannerAtBottomRight();
        AdsManager.Instance.RequestInterstitial();
        AdsManager.Instance.RequestInterstitial_2nd();
        AdsManager.Instance.InitHeyzapAds(HeyzapId);
        // With the default loadingtime of 6, the ad is tried at 4 seconds and the next scene loads
        // at 6, so the second interstitial has four seconds to finish loading.
        Invoke("ShowInterstitial", loadingtime - 2);
        Invoke("NextLevel", loadingtime);
    }

    public void NextLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }


    public void ShowInterstitial()
    {
        if (AdsManager.Instance.isInterstitialLoaded_2nd())
        {
            AdsManager.Instance.ShowInterstitial_2nd();
        }
    }
}
