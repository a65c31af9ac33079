/*
 * Drives the summary scene that follows a game: rank and unlock progress taken from the stored
 * score, the unlocks list with its purchase buttons, the remove-ads purchase, and the achievements
 * and leaderboard score sent through Social. summaryAfter skips play by writing the score into
 * prefs and loading the summary directly, so the summary uses the unlock manager created on the
 * title screen. Purchases go through Store, whose paid flag the base class clears. While that flag
 * is false a buy must fail; once it is set true, the next buy succeeds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class summarytests : play
{
    // The summary after a game that stored this score, with the unlock manager from the title.
    void summaryAfter(int score)
    {
        // Two frames let the title scene's unlock manager start before the scene changes, and two
        // more after the load let the summary read the score.
        frames(2);
        PlayerPrefs.SetInt("score", score);
        SceneManager.LoadScene("summary");
        frames(2);
    }

    [Fact]
    public void a_score_past_the_threshold_ranks_up_and_shows_the_unlock_which_the_next_game_keeps()
    {
        // 160000 passes rank 0's threshold of 150000 by 10000, so the rank becomes 1 with progress
        // 10000, and the vertical shot key is stored as 1.
        summaryAfter(160000);
        Assert.Equal(1, PlayerPrefs.GetInt("rank"));
        Assert.Equal(10000, PlayerPrefs.GetInt("progress"));
        Assert.Equal(1, PlayerPrefs.GetInt(unlockmanager.verticalShotWeapon));
        // At first the rank label shows the old rank. It switches to the new rank within seventy
        // frames, and the unlock text is gone three hundred frames after that.
        Assert.Equal("unlock progress - Rank 0", text("rank"));
        frames(70);
        Assert.Equal("unlock progress - Rank 1", text("rank"));
        Assert.Equal("vertical shot", text("unlocktext"));
        frames(300);
        Assert.Null(text("unlocktext"));

        // In the restarted game the ship dies and the game ends. Progress still reads 10000 of
        // rank 1's 300000, so the earlier result was kept, and quit returns to the title.
        run("press restart");
        frames(60);
        calm();
        die();
        run("press end");
        frames(2);
        Assert.Equal("10000/300000", text("progress"));
        run("press quit");
        frames(1);
        Assert.Equal("titlescreen", PlayerLoop.activeScene);
    }

    [Fact]
    public void the_unlocks_list_shows_every_item_marks_the_new_and_sells_the_purchasable_ones()
    {
        summaryAfter(160000);
        run("press unlocks");
        frames(120);
        unlockmanager unlocker = find<unlockmanager>("unlockmanager");
        var panels = PlayerLoop.objects.Select(go => go.GetComponent<unlockItemPanel>()).Where(p => p != null).ToList();
        // Each unlockable gets one panel, in the manager's order. Each lock label matches
        // isKeyUnlocked. Only vertical shot, unlocked by this summary, has a fully opaque new
        // label. Buttons appear exactly on the purchasable items, each priced at $0.99.
        Assert.Equal(unlocker.allUnlockables(), panels.Select(p => p.item));
        Assert.All(panels, p => Assert.Equal(unlocker.isKeyUnlocked(p.item) ? "unlocked" : "locked", p.lockText.GetComponent<Text>().text));
        Assert.Equal(new[] { unlockmanager.verticalShotWeapon }, panels.Where(p => p.newTextObject.GetComponent<Text>().color.a == 1).Select(p => p.item));
        var forSale = panels.Where(p => p.unlockButton != null).ToList();
        Assert.Equal(unlocker.purchasableUnlockables(), forSale.Select(p => p.item));
        Assert.All(forSale, p => Assert.Equal("unlock now\n$0.99", p.unlockButton.GetComponentInChildren<Text>().text));

        run("press buy");
        frames(2);
        // This error text has a space before the line break, unlike the remove-ads one, and both
        // are matched exactly.
        Assert.Equal("Purchase Error \npayment declined (unpaid)", text("loadingtext"));
        Assert.False(unlocker.isKeyUnlocked(unlockmanager.fiveHearts));
        frames(240);
        // After waiting 240 frames the flag is set and the button pressed again; five hearts then
        // unlocks and the first panel for sale reads unlocked.
        Store.paid = true;
        run("press buy");
        frames(2);
        Assert.StartsWith("Purchase Successful", text("loadingtext"));
        Assert.True(unlocker.isKeyUnlocked(unlockmanager.fiveHearts));
        Assert.Equal("unlocked", forSale[0].lockText.GetComponent<Text>().text);
    }

    [Fact]
    public void remove_ads_shows_the_price_and_only_a_paid_buy_removes_them()
    {
        summaryAfter(0);
        run("press removeads");
        frames(120);
        // An unpaid buy leaves the removeads pref at 0. A paid one sets it to 1, and neither the
        // buy label nor the removeads label stays active.
        Assert.Equal("$1.99", text("price"));
        run("press buy");
        frames(2);
        Assert.Equal("Purchase Error\npayment declined (unpaid)", text("loadingtext"));
        Assert.Equal(0, PlayerPrefs.GetInt("removeads"));
        frames(240);
        Store.paid = true;
        run("press buy");
        frames(2);
        Assert.Equal(1, PlayerPrefs.GetInt("removeads"));
        Assert.Null(text("buy"));
        Assert.Null(text("removeads"));
    }

    [Fact]
    public void the_signed_in_player_gets_combo_and_boss_achievements_once_and_the_final_score()
    {
        startGame();
        calm();
        // Invincibility keeps the ship alive while scores and the boss fight run, and it is lifted
        // only so that die can end the game.
        ship.invicible = true;
        // Five hundred kills in one combo.
        for (int i = 0; i < 499; i++)
        {
            ship.addScore(1);
        }
        Assert.Contains(Social.achievements, a => a.EndsWith(".500combo"));
        bossfight.beat(this, spawner.skullBossPrefab);
        Assert.Contains(Social.achievements, a => a.EndsWith(".giantskulldown"));
        Assert.Contains(Social.achievements, a => a.EndsWith(".giantskullperfect"));
        ship.invicible = false;
        die();
        int score = ship.score;
        run("press end");
        frames(2);
        // Only the final score of this game is posted, once, when end is pressed.
        Assert.Equal(new long[] { score }, Social.scores);

        // The player's next session loads the achievements at sign-in and skips them.
        PlayerLoop.Reset();
        // Social.achievements is not cleared here, so Single counts the entry from the first
        // session and fails if the second win adds another.
        SceneManager.LoadScene("titlescreen");
        frames(2);
        startGame();
        calm();
        ship.invicible = true;
        bossfight.beat(this, spawner.skullBossPrefab);
        Assert.Single(Social.achievements, a => a.EndsWith(".giantskulldown"));
    }
}
