// Stand-in for the ads and analytics service: shows no ads and sends nothing, it prints what it was asked.
using UnityEngine;

public static class AdsManager
{
    public static void SceneLoadEvent(string sceneName, int level) { Debug.Log("Ads: scene " + sceneName + " loaded, level " + level); }

    public static void LevelFailedEvent(int level) { Debug.Log("Ads: level " + level + " failed"); }

    public static void LevelCompletedEvent(int level) { Debug.Log("Ads: level " + level + " completed"); }

    public static void ShowAdvertisement(int sequenceID, string sceneName) { Debug.Log("Ads: advertisement " + sequenceID + " in " + sceneName); }

    public static void ShowBanner() { Debug.Log("Ads: banner shown"); }

    public static void HideBanner() { Debug.Log("Ads: banner hidden"); }
}
