using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class gametests : play
{
    [Fact]
    public void the_unlock_manager_is_made_once_and_a_tap_loads_the_game()
    {
        frames(2);
        GameObject manager = GameObject.FindGameObjectWithTag("unlockmanager");
        Assert.True(manager.GetComponent<unlockmanager>().menuMusic.isPlaying);
        run("touch 0.5 0.5", "release");
        frames(60);
        Assert.Equal("titlescreen", PlayerLoop.activeScene);
        frames(20);
        Assert.Equal("gamescene", PlayerLoop.activeScene);
        Assert.Same(manager, GameObject.FindGameObjectWithTag("unlockmanager"));
        Assert.False(manager.GetComponent<unlockmanager>().menuMusic.isPlaying);
        SceneManager.LoadScene("titlescreen");
        frames(2);
        Assert.Single(GameObject.FindGameObjectsWithTag("unlockmanager"));
    }

    [Fact]
    public void a_drag_moves_the_ship_by_the_sensitivity_and_not_off_the_screen()
    {
        PlayerPrefs.SetFloat("touch", 2);
        startGame();
        calm();
        float start = ship.transform.position.y;
        // A tenth of the screen's height is one unit, doubled by the sensitivity.
        run("touch 0.3 0.5", "move 0.3 0.6");
        Assert.Equal(start + 2, ship.transform.position.y, 3);
        run("move 0.3 0.95");
        Assert.Equal(start + 2, ship.transform.position.y, 3);
        run("move 0.3 0.4");
        Assert.Equal(start - 2, ship.transform.position.y, 3);
        run("release", "move 0.3 0.4");
        Assert.False(ship.shipIsMoving);
    }

    [Fact]
    public void the_main_weapon_fires_pooled_bullets_that_return_when_they_leave_the_screen()
    {
        startGame();
        calm();
        Func<int> made = () => PlayerLoop.objects.Count(go => go.name == "bullet(Clone)");
        Assert.Equal(20, made());
        frames(600);
        Assert.True(count("bullet") > 0);
        int afterTenSeconds = made();
        frames(600);
        Assert.Equal(afterTenSeconds, made());
        float right = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, 0, 0)).x;
        Assert.All(GameObject.FindGameObjectsWithTag("bullet"), b => Assert.True(b.transform.position.x <= right + 0.1f));
    }

    [Fact]
    public void shooting_enemies_scores_by_the_combo_which_lapses_after_100_steps()
    {
        startGame();
        calm();
        GameObject target = place(spawner.normalEnemyPrefab, ship.transform.position + new Vector3(3, 0));
        enemy script = target.GetComponent<enemy>();
        float lowest = 4;
        while (target != null)
        {
            lowest = Math.Min(lowest, script.life);
            frames(1);
        }
        Assert.InRange(lowest, 1, 3);
        Assert.Contains(PlayerLoop.objects, go => go.name == "explosion(Clone)");
        Assert.Equal("10", text("score"));
        shootEnemy();
        Assert.Equal("30", text("score"));
        Assert.Equal("x 3", text("combo"));
        frames(125);
        Assert.Equal("x 1", text("combo"));
    }

    [Fact]
    public void a_hit_costs_a_heart_and_two_invincible_seconds_and_the_last_one_offers_a_continue()
    {
        startGame();
        calm();
        Assert.Equal(3, count("heart"));
        place(spawner.normalEnemyPrefab, ship.transform.position);
        frames(2);
        Assert.Equal(2, count("heart"));
        Assert.True(ship.invicible);
        frames(110);
        Assert.True(ship.invicible);
        frames(15);
        Assert.False(ship.invicible);
        die();
        Assert.Equal(0, count("heart"));
        Assert.Equal("CONTINUE?", text("continuetext"));
        Assert.Equal("YES", text("yes"));
        Assert.Equal("NO", text("end"));
    }

    [Fact]
    public void the_first_continue_is_free_the_next_takes_an_ad_and_then_only_end_is_left()
    {
        PlayerPrefs.SetInt(unlockmanager.secondContinue, 1);
        startGame();
        calm();
        frames(660);
        die();
        Assert.Equal(1, ship.stageDiedOn);
        Assert.Equal("YES", text("yes"));
        run("press yes");
        frames(2);
        Assert.Equal(1, PlayerPrefs.GetInt("showAd"));
        Assert.False(ship.dead);
        Assert.Equal(3, count("heart"));
        Assert.Equal(ship.stageDiedOn, spawner.roundStage);
        Assert.Equal(ship.diedSpawnLevel, spawner.spawnLevel);

        frames(130);
        die();
        Assert.Equal("YES\n( AD )", text("yes"));
        run("press yes");
        frames(2);
        // The rewarded ad was watched to the end.
        Assert.Equal(2, PlayerPrefs.GetInt("showAd"));
        Assert.False(ship.dead);

        frames(130);
        die();
        Assert.Equal("NO CONTINUES", text("continuetext"));
        Assert.Null(text("yes"));
        Assert.Equal("END", text("end"));
    }

    [Fact]
    public void with_ads_removed_a_continue_shows_no_ad()
    {
        PlayerPrefs.SetInt("showAd", 1);
        PlayerPrefs.SetInt("removeads", 1);
        startGame();
        calm();
        die();
        Assert.Equal("YES", text("yes"));
        run("press yes");
        frames(2);
        Assert.Equal(1, PlayerPrefs.GetInt("showAd"));
        Assert.False(ship.dead);
    }

    [Fact]
    public void ending_saves_the_score_for_the_summary_which_keeps_the_best()
    {
        startGame();
        calm();
        shootEnemy();
        die();
        run("press end");
        frames(2);
        Assert.Equal("summary", PlayerLoop.activeScene);
        Assert.Equal("SCORE : 10", text("score"));
        Assert.Equal("BEST : 10", text("best"));
        run("press restart");
        frames(60);
        Assert.Equal("gamescene", PlayerLoop.activeScene);
        frames(10);
        calm();
        die();
        run("press end");
        frames(2);
        Assert.Equal("SCORE : 0", text("score"));
        Assert.Equal("BEST : 10", text("best"));
    }
}
