/*
 * Shows a rewarded video ad and then has a UI controller respawn the player, polling once per
 * frame until the ad placement is ready. ShowRewardedAd is the entry point because it stores the
 * controller that both the coroutine and the result callback later call.
 */
using UnityEngine.Advertisements;
using UnityEngine;
using System.Collections;

public class adController : MonoBehaviour
{
    void Start()
    {
    }

    public void ShowRewardedAd(uicontroller userInterface)
    {
        this.userInterface = userInterface;
        StartCoroutine(showAdWhenReady());
    }

    private uicontroller userInterface;

    IEnumerator showAdWhenReady()
    {
        int counter = 0;
        // Polls for at most 600 frames; if the placement is still not ready after that, the player
        // is respawned without seeing an ad.
        while (!Advertisement.IsReady("rewardedVideo") && counter < 600)
        {
            counter++;
            print("ad not ready "+counter);
            yield return null;
        }
        if (Advertisement.IsReady("rewardedVideo")) {
		    var options = new ShowOptions { resultCallback = HandleShowResult };
		    Advertisement.Show("rewardedVideo", options);
	    } else {
		    userInterface.respawnWithContinue();
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Toggles the stored value: anything above 1 becomes 0, and anything else,
                // including an unset 0, becomes 2.
                int asked = PlayerPrefs.GetInt("showAd");
                if (asked > 1)
                {
                    PlayerPrefs.SetInt("showAd", 0);
                } else {
                    PlayerPrefs.SetInt("showAd", 2);
                }
                Debug.Log("The ad was successfully shown.");
                userInterface.respawnWithContinue();
                break;
            // A skipped ad triggers no respawn, unlike the finished and failed cases.
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                userInterface.respawnWithContinue();
                break;
        }
    }

}
