/*
 * Signs the local player in to the platform's social service through Unity's Social API when the
 * object starts. Once sign-in succeeds, it loads the player's achievement list into a field.
 * Achievement and score submissions are dropped while the player is not authenticated, and an
 * achievement whose id already appears in the loaded list is not reported again.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterContoller : MonoBehaviour
{
    /// <summary>
    /// Stays null until a load returns at least one achievement; an empty result leaves it null, so
    /// every achievement submitted is then reported.
    /// </summary>
    private IAchievement[] completedAchievements;

    void Start()
    {
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    private void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated");
            // Achievements are requested only after a successful sign-in, so no load is made for a
            // player who is not authenticated.
            Social.LoadAchievements(ProcessLoadedAchievements);
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    void Update()
    {

    }

    private void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        if (achievements.Length == 0)
        {
            Debug.Log("no achievements found");
        }
        else
        {
            Debug.Log("Got " + achievements.Length + " achievements");
            completedAchievements = achievements;
        }
    }

    public void submitAchievement(string achievment)
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }
        // The argument is appended to a fixed prefix to form the full id that is both compared
        // with the loaded list and sent to the service.
        string achievementId = "com.example.hecticspace2." + achievment;
        if (completedAchievements != null)
        {
            foreach (IAchievement completed in completedAchievements)
            {
                if (completed.id == achievementId)
                {
                    return;
                }
            }
        }
        // A progress of 100.0 reports the achievement as fully complete in a single call.
        Social.ReportProgress(achievementId, 100.0, result =>
        {
            if (result)
            {
                Debug.Log("Successfully reported achievement progress");
            }
            else
            {
                Debug.Log("Failed to report achievement");
            }
        });
    }

    public void submitScore(int score)
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }
        Social.ReportScore(score, "com.example.hecticspace2.score", result =>
        {
            if (result)
            {
                Debug.Log("Successfully reported score");
            }
            else
            {
                Debug.Log("Failed to report score");
            }
        });
    }

    public void showLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }
}
