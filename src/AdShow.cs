/*
 * Routes UI button presses to the ad manager. AdsCall receives the pressed GameObject and picks
 * one action by its exact name: show or hide one of the four banners, show the first interstitial
 * only if it reports loaded, show the Heyzap interstitial, or load scene 0. A name matching no
 * branch does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class AdShow : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Names are compared case-sensitively with ==, so renaming a button object in the scene
    /// silently drops its action.
    /// </summary>
    public void AdsCall(GameObject obj)
    {
        if (obj.name == "ShowInterstitial")
        {
            // Checking the ready flag first matters because ShowInterstitial calls Show on the
            // current ad object without checking it.
            if (AdsManager.Instance.isInterstitialLoaded())
            {
                AdsManager.Instance.ShowInterstitial();
            }
        }
        else if (obj.name == "ShowBanner1")
        {
            AdsManager.Instance.ShowBannerAtTopLeft();
        }
        else if (obj.name == "ShowBanner2")
        {
            AdsManager.Instance.ShowBannerAtTopRight();
        }
        else if (obj.name == "ShowBanner3")
        {
            AdsManager.Instance.ShowBannerAtBottomLeft();
        }
        else if (obj.name == "ShowBanner4")
        {
            AdsManager.Instance.ShowBannerAtBottomRight();
        }
        else if (obj.name == "HideBanner1")
        {
            AdsManager.Instance.HideBannerAtTopLeft();
        }
        else if (obj.name == "HideBanner2")
        {
            AdsManager.Instance.HideBannerAtTopRight();
        }
        else if (obj.name == "HideBanner3")
        {
            AdsManager.Instance.HideBannerAtBottomLeft();
        }
        else if (obj.name == "HideBanner4")
        {
            AdsManager.Instance.HideBannerAtBottomRight();
        }
        else if (obj.name == "Splash")
        {
            SceneManager.LoadScene(0);
        }
        else if (obj.name == "Heyzap")
        {
            AdsManager.Instance.ShowHeyzapAds();
        }

    }
}
