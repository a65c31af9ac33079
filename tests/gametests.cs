/*
 * End-to-end tests of the game, run through the stub player loop. Each test sets any saved prefs
 * it needs, starts the game, advances whole frames, feeds scripted touches, presses and slider
 * moves through run, and then checks scene names, PlayerPrefs, on-screen text and fields of the
 * game's components. Frame counts follow from RunFrame: at timeScale 1 each frame is 1/60 s and
 * FixedUpdate runs every 0.02 s, so 60 frames make one second and 125 frames make about 104 fixed
 * steps. A scene load asked for with SceneManager.LoadScene takes effect only at the end of a
 * frame, so tests run frames after asking for one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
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
        // After the tap, the title screen must be active within 60 frames (1 s), and the game
        // scene 20 frames (about 0.33 s) after that.
        run("touch 0.5 0.5", "release");
        frames(60);
        Assert.Equal("titlescreen", PlayerLoop.activeScene);
        frames(20);
        Assert.Equal("gamescene", PlayerLoop.activeScene);
        // Assert.Same checks that this is the very object tagged before the load. loadScene keeps
        // an object only when its root is marked keptOnLoad.
        Assert.Same(manager, GameObject.FindGameObjectWithTag("unlockmanager"));
        Assert.False(manager.GetComponent<unlockmanager>().menuMusic.isPlaying);
        SceneManager.LoadScene("titlescreen");
        frames(2);
        // Going back to the title screen must not leave a second tagged manager beside the kept
        // one.
        Assert.Single(GameObject.FindGameObjectsWithTag("unlockmanager"));
    }

    [Fact]
    public void a_drag_moves_the_ship_by_the_sensitivity_and_not_off_the_screen()
    {
        // A saved touch value of 2 is read when the game starts, so each tenth of the screen moves
        // the ship 2 units.
        PlayerPrefs.SetFloat("touch", 2);
        startGame();
        calm();
        float start = ship.transform.position.y;
        // A tenth of the screen's height is one unit, doubled by the sensitivity.
        run("touch 0.3 0.5", "move 0.3 0.6");
        Assert.Equal(start + 2, ship.transform.position.y, 3);
        // Moving on to 0.95 is 0.35 of the screen above the touch, which at sensitivity 2 would be
        // 7 units. The y position still stays at start + 2.
        run("move 0.3 0.95");
        Assert.Equal(start + 2, ship.transform.position.y, 3);
        // Position follows the offset from where the touch began, not from the last move: (0.4 −
        // 0.5) × 10 × 2 = −2.
        run("move 0.3 0.4");
        Assert.Equal(start - 2, ship.transform.position.y, 3);
        run("release", "move 0.3 0.4");
        Assert.False(ship.shipIsMoving);
    }

    [Fact]
    public void the_camera_follows_the_ship_and_shakes_back_to_where_it_was()
    {
        startGame();
        calm();
        Transform view = Camera.main.transform;
        Assert.Equal(ship.transform.position.x, view.position.x, 1);
        Vector3 still = view.position;
        Camera.main.GetComponent<moveCamera>().DoShake(0.05f);
        frames(1);
        Assert.NotEqual(still, view.position);
        // The view is checked again 12 frames (0.2 s) after the shake began, and must be back at
        // the exact position it had before.
        frames(11);
        Assert.Equal(still, view.position);
    }

    [Fact]
    public void the_tutorial_hints_show_in_the_first_five_games_only()
    {
        // A count of 4 already played makes this the fifth game, the last one in which the hints
        // appear.
        PlayerPrefs.SetInt("tutorial", 4);
        startGame();
        Assert.NotNull(named<SpriteRenderer>("dragtutorial"));
        Assert.NotNull(named<SpriteRenderer>("taptutorial"));
        // 340 frames is about 5.7 s, by which time the drag hint must be gone.
        frames(340);
        Assert.Null(named<SpriteRenderer>("dragtutorial"));
        SceneManager.LoadScene("gamescene");
        frames(2);
        // Reloading the game scene raised the count to 5, so the next game shows no drag hint.
        Assert.Equal(5, PlayerPrefs.GetInt("tutorial"));
        Assert.Null(named<SpriteRenderer>("dragtutorial"));
    }

    [Fact]
    public void the_main_weapon_fires_pooled_bullets_that_return_when_they_leave_the_screen()
    {
        startGame();
        calm();
        Func<int> made = () => PlayerLoop.objects.Count(go => go.name == "bullet(Clone)");
        // The pool holds 20 bullets right after the game starts.
        Assert.Equal(20, made());
        frames(600);
        Assert.True(count("bullet") > 0);
        int afterTenSeconds = made();
        frames(600);
        // An unchanged count between 10 s and 20 s of firing shows that spent bullets are reused
        // and the pool does not grow.
        Assert.Equal(afterTenSeconds, made());
        // This is the world x of 1.1 on the viewport's x axis, a tenth of the screen past its
        // right edge. Each bullet is checked against it with a further 0.1 of slack.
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
        // The comparison with null is true once the enemy is destroyed, so this loop runs until
        // the target dies, noting the lowest life it showed.
        while (target != null)
        {
            lowest = Math.Min(lowest, script.life);
            frames(1);
        }
        // Starting lowest at 4 means a value between 1 and 3 proves the enemy was seen hit at
        // least once before it died.
        Assert.InRange(lowest, 1, 3);
        Assert.Contains(PlayerLoop.objects, go => go.name == "explosion(Clone)");
        Assert.Equal("10", text("score"));
        shootEnemy();
        // Going from 10 to 30 means the second kill added 20, twice the first.
        Assert.Equal("30", text("score"));
        Assert.Equal("x 3", text("combo"));
        // 125 frames is about 2.08 s, or 104 fixed steps, just past the 100 after which the combo
        // returns to x 1.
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
        // By this point 112 frames (about 1.87 s) have passed since the hit, still within the two
        // invincible seconds.
        frames(110);
        Assert.True(ship.invicible);
        // After 127 frames (about 2.12 s), the two seconds are over.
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
        // With this unlock saved, a second continue is offered after the free one.
        PlayerPrefs.SetInt(unlockmanager.secondContinue, 1);
        startGame();
        calm();
        // 660 frames is 11 s, past the first 10-second stage, so the death falls in stage 1.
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
        // The continue resumes at the stage and spawn level recorded at death.
        Assert.Equal(ship.diedSpawnLevel, spawner.spawnLevel);

        frames(130);
        die();
        // The second continue is labelled as needing an ad. The ad stub always reports Finished,
        // so the continue goes through.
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
        // With removeads set, showAd must stay at 1 after the continue instead of going up.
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
        // The second game scored 0, and the best stays at 10 from the first.
        Assert.Equal("SCORE : 0", text("score"));
        Assert.Equal("BEST : 10", text("best"));
    }
}

public class pausetests : play
{
    [Fact]
    public void the_pause_menu_stops_time_sets_music_and_sensitivity_and_resumes_or_quits()
    {
        startGame();
        frames(100);
        moveCamera music = Camera.main.GetComponent<moveCamera>();
        Assert.True(music.driveSong.isPlaying);
        run("press pause");
        frames(2);
        // At timeScale 0, RunFrame's deltaTime is 0 and fixedClock never grows, so no FixedUpdate
        // runs while the menu is open.
        Assert.Equal(0, Time.timeScale);
        Assert.True(spawner.pauseSpawning);
        run("press music");
        Assert.Equal(1, PlayerPrefs.GetInt("mute"));
        Assert.False(music.driveSong.isPlaying);
        Assert.Equal("MUSIC OFF", text("music"));
        run("slide touch 2");
        Assert.Equal(2, ship.touchSensitivity);
        run("press reset");
        Assert.Equal(1, ship.touchSensitivity);
        run("press continue");
        frames(5);
        // Five frames after continue is pressed, time is still stopped. Within 15 frames (0.25 s)
        // it is back to 1.
        Assert.Equal(0, Time.timeScale);
        frames(10);
        Assert.Equal(1, Time.timeScale);
        Assert.False(spawner.pauseSpawning);
        Assert.True(find<uicontroller>("canvas").pausedInterface == null);
        run("press pause");
        frames(2);
        run("press quit");
        frames(1);
        Assert.Equal("titlescreen", PlayerLoop.activeScene);
        // Quitting from the pause menu must put timeScale back to 1, or the title screen would be
        // left frozen.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void the_remote_pause_button_opens_the_menu_and_the_selected_button_is_green()
    {
        startGame();
        calm();
        // This names an input button, not a UI button, so the menu opens without a tap.
        run("button Pause");
        frames(2);
        Assert.True(find<uicontroller>("canvas").pausedInterface != null);
        Assert.Equal(0, Time.timeScale);
        run("press continue");
        frames(12);
        die();
        frames(1);
        // The end button is the selected one when the continue offer appears, and selection shows
        // as green text.
        Assert.Equal(Color.green, named<Text>("end").color);
        Assert.Equal(Color.white, named<Text>("yes").color);
    }
}

public class stagetests : play
{
    [Fact]
    public void stages_last_10_30_and_10_seconds_with_rates_by_level_then_the_skull_boss_comes()
    {
        startGame();
        // The ship is made invincible so that enemies cannot end the run before the boss comes.
        // The 4000-frame cap (about 67 s) stops the loop if bossMode never turns on.
        ship.invicible = true;
        var seen = new Dictionary<string, int>();
        var known = new HashSet<GameObject>();
        var stageStarts = new List<int>();
        int frame = 0;
        int stage = -1;
        while (!spawner.bossMode && frame < 4000)
        {
            frames(1);
            frame++;
            // A stage counts as started only once spawning is not paused, so the frames between
            // stages are not counted as part of the next one.
            if (spawner.roundStage != stage && !spawner.pauseSpawning)
            {
                stage = spawner.roundStage;
                stageStarts.Add(frame);
            }
            foreach (GameObject e in GameObject.FindGameObjectsWithTag("enemy"))
            {
                if (known.Add(e))
                {
                    // Each enemy is counted once, under the spawn level active in the first frame
                    // it is seen, as in "1 bracket".
                    string key = spawner.spawnLevel + " " + e.name.Replace("(Clone)", "");
                    seen[key] = seen.ContainsKey(key) ? seen[key] + 1 : 1;
                }
            }
        }
        // The stages and then the boss stage.
        Assert.Equal(4, stageStarts.Count);
        // Stage lengths of 600, 1800 and 600 frames are 10, 30 and 10 s at 60 frames a second,
        // give or take one frame.
        Assert.InRange(stageStarts[1] - stageStarts[0], 599, 601);
        Assert.InRange(stageStarts[2] - stageStarts[1], 1799, 1801);
        Assert.InRange(stageStarts[3] - stageStarts[2], 599, 601);
        // Level 0 sends standard enemies every 51 frames, level 1 every 26 with brackets every
        // 181, level 2 adds skulls.
        Assert.InRange(seen["0 enemy"], 11, 12);
        // Over 1800 frames, one enemy every 26 frames gives about 69.2, and one bracket every 181
        // frames gives about 9.9. Level 0's 600 frames at one enemy every 51 give about 11.8.
        Assert.InRange(seen["1 enemy"], 68, 70);
        Assert.InRange(seen["1 bracket"], 9, 11);
        Assert.False(seen.ContainsKey("0 bracket"));
        Assert.True(seen.ContainsKey("2 skullenemy"));
        Assert.False(seen.ContainsKey("1 skullenemy"));
        Assert.Equal(3, spawner.spawnLevel);
        // Boss pieces must appear between 290 and 310 frames (about 4.8 to 5.2 s) after bossMode
        // turns on.
        frames(290);
        Assert.Empty(GameObject.FindGameObjectsWithTag("bosspiece"));
        frames(20);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("bosspiece"));
        Assert.NotNull(named<skullboss>("skullboss"));
    }
}
