/*
 * Tests the weapons, pickups, specials and boss fights of a running game. Each test starts a game
 * and calls calm, so the spawners are held and the opening pickup is gone. Several tests also call
 * quietGuns, so the ship's main weapon has stopped and its bullets are gone before anything is
 * measured. Shots are told apart by their pooled object name and bulletbehaviour.friendly, and
 * their directions by the Atan2 angle of the Rigidbody2D velocity. hostileShot makes a pooled
 * bullet that flies back toward the ship, and bossfight starts, wears down or beats a boss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class weapontests : play
{
    GameObject hostileShot(Vector3 at)
    {
        // Borrows a type 1 bullet from the pool, marks it not friendly and pushes it toward
        // negative x, so from a spot right of the ship it flies back at it.
        GameObject shot = find<bulletpooler>("weaponmanager").getActiveBulletAtLocation(at, 1);
        shot.GetComponent<bulletbehaviour>().friendly = false;
        shot.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 50);
        return shot;
    }

    // The main weapon stops, as it does when the ship dies, and its bullets leave the screen.
    void quietGuns()
    {
        // Each object tagged weapon is paused through its standardWeaponBehaviour. The loop below
        // then waits ten frames at a time, with no frame limit, until no bullet-tagged object is
        // left.
        foreach (GameObject weapon in GameObject.FindGameObjectsWithTag("weapon"))
        {
            weapon.GetComponent<standardWeaponBehaviour>().pauseWeapon();
        }
        while (count("bullet") > 0)
        {
            frames(10);
        }
    }

    [Theory]
    [InlineData(1, "bullet", 1, 1)]
    [InlineData(3, "bullet", 1, 1)]
    [InlineData(4, "bullet", 3, 3)]
    [InlineData(7, "bigbullet", 4, 4)]
    [InlineData(8, "bullet", 2, 2)]
    [InlineData(9, "missile", 2, 2)]
    [InlineData(10, "cluster", 1, 1)]
    [InlineData(11, "zigzag", 1, 1)]
    [InlineData(12, "starshooter", 1, 1)]
    [InlineData(13, "barragemissile", 5, 1)]
    [InlineData(14, "clusterexplosive", 4, 4)]
    public void each_weapon_fires_its_own_volley(int type, string bullet, int volley, int headings)
    {
        startGame();
        calm();
        quietGuns();
        ship.addWeapon(type, 10);
        GameObject[] fired = new GameObject[0];
        // The loop stops in the first frame where a shot of that name exists, so the count covers
        // the whole volley only if all its shots appear in that same frame.
        for (int i = 0; i < 120 && fired.Length == 0; i++)
        {
            frames(1);
            fired = GameObject.FindGameObjectsWithTag("bullet").Where(b => b.name == bullet + "(Clone)").ToArray();
        }
        Assert.Equal(volley, fired.Length);
        Assert.All(fired, b => Assert.True(b.GetComponent<bulletbehaviour>().friendly));
        var velocities = fired.Select(b => b.GetComponent<Rigidbody2D>().velocity).ToArray();
        // Headings are rounded to two decimals in radians before Distinct, so tiny float
        // differences do not count as separate headings; every shot must also move toward positive
        // x.
        Assert.Equal(headings, velocities.Select(v => Math.Round(Math.Atan2(v.y, v.x), 2)).Distinct().Count());
        Assert.All(velocities, v => Assert.True(v.x > 0));
    }

    [Fact]
    public void an_enemy_homing_weapon_fires_its_pair_at_180_and_220_degrees()
    {
        startGame();
        calm();
        Vector3 at = Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 0.2f, 0));
        GameObject foe = place(spawner.normalEnemyPrefab, new Vector3(at.x, at.y));
        // Type 9 goes on an enemy placed 90 percent across and 20 percent up the view, with
        // duration 0 and friendly false, and its shots are the first non-friendly bullets seen
        // within 30 frames.
        find<weaponpooler>("weaponmanager").activateWeaponTypeOnHolderWithDuration(9, foe, 0, false);
        GameObject[] fired = new GameObject[0];
        for (int i = 0; i < 30 && fired.Length == 0; i++)
        {
            frames(1);
            fired = GameObject.FindGameObjectsWithTag("bullet").Where(b => !b.GetComponent<bulletbehaviour>().friendly).ToArray();
        }
        // Angles are turned into degrees and rounded to whole numbers; Atan2 gives them in the
        // range -180 to 180.
        var headings = fired.Select(b => b.GetComponent<Rigidbody2D>().velocity).Select(v => Math.Round(Math.Atan2(v.y, v.x) * 180 / Math.PI));
        // 220 degrees reads as -140.
        Assert.Equal(new double[] { -140, 180 }, headings.OrderBy(h => h));
    }

    [Fact]
    public void pickups_are_collected_by_touching_the_ship()
    {
        startGame();
        calm();
        powerupspawner pickups = ship.powerUpSpawner.GetComponent<powerupspawner>();
        Vector3 at = ship.transform.position;
        // Slow frames: several physics steps each, and still one pickup each.
        Time.timeScale = 3;
        // A standard pickup set to type 12 leaves the ship with only weapon 12. A super pickup
        // with 9, 13, 9 then leaves exactly those three in that order, replacing the 12.
        weaponPowerup weapon = place(pickups.standardPowerupPrefab, at).GetComponent<weaponPowerup>();
        weapon.weaponType = 12;
        weapon.duration = 5;
        frames(3);
        Assert.Equal(new[] { 12 }, ship.currentWeapons.Select(w => w.GetComponent<standardWeaponBehaviour>().weaponType));
        superpowerup super = place(pickups.superPowerupPrefab, at).GetComponent<superpowerup>();
        super.weaponTypes = new List<int> { 9, 13, 9 };
        super.duration = 5;
        frames(3);
        Assert.Equal(new[] { 9, 13, 9 }, ship.currentWeapons.Select(w => w.GetComponent<standardWeaponBehaviour>().weaponType));
        place(pickups.healthPowerupPrefab, at);
        frames(3);
        // A health pickup raises life from the three starting hearts to 4, and four heart objects
        // are shown.
        Assert.Equal(4, ship.life);
        Assert.Equal(4, count("heart"));
        place(pickups.specialPowerupPrefab, at).GetComponent<specialpowerup>().specialType = 3;
        frames(3);
        // Special type 3 shows as B, and after the four pickups no object with pickup in its name
        // remains.
        Assert.Equal("B", text("special"));
        Assert.DoesNotContain(PlayerLoop.objects, go => go.name.Contains("pickup"));
        // 310 frames later, with the time scale still at 3, the weapons given a duration of 5 have
        // run out.
        frames(310);
        Assert.Empty(ship.currentWeapons);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    public void each_special_does_what_its_script_says(int special)
    {
        startGame();
        calm();
        quietGuns();
        // The special is armed with changeSpecial and fired by a tap at the right of the screen,
        // which empties the special label. An enemy waits at 85 percent across and 1.5 above the
        // ship. A hostile shot starts 0.8 to the ship's right, or 3 for special 2.
        ship.changeSpecial(special);
        Vector3 at = ship.transform.position;
        float right = Camera.main.ViewportToWorldPoint(new Vector3(0.85f, 0, 0)).x;
        GameObject target = place(spawner.normalEnemyPrefab, new Vector3(right, at.y + 1.5f));
        GameObject shot = hostileShot(at + new Vector3(special == 2 ? 3 : 0.8f, 0));
        run("touch 0.9 0.5", "release");
        Assert.Equal("", text("special"));
        switch (special)
        {
            case 1:
                // The shield: invincible, hostile bullets turned back, for 4 seconds and 1 to finish.
                frames(2);
                Assert.True(ship.invicible);
                Assert.True(shot.GetComponent<bulletbehaviour>().friendly);
                Assert.True(shot.GetComponent<Rigidbody2D>().velocity.x > 0);
                frames(300);
                Assert.False(ship.invicible);
                Assert.Null(named<shield>("shield"));
                break;
            case 2:
                // Reversal: the sweep turns the bullets in its path.
                frames(20);
                Assert.True(shot.GetComponent<bulletbehaviour>().friendly);
                Assert.True(shot.GetComponent<Rigidbody2D>().velocity.x > 0);
                break;
            case 3:
                // The bomb implodes at three quarters of the screen and a second later blows up foes.
                frames(60);
                // The target must survive the first 60 frames and be gone after 120 more, which
                // checks both halves of the delay.
                Assert.True(target != null);
                frames(120);
                Assert.True(target == null);
                break;
            case 4:
                // After the ship is dragged up, the helper keeps its vertical offset from the ship
                // to three decimals and fires missiles. It starts with 5 life and must fall to at
                // most ten hostile shots fired three frames apart, after which the ship's weapon
                // list is empty.
                helpership helper = named<helpership>("helper");
                Vector3 offset = helper.transform.position - ship.transform.position;
                run("touch 0.3 0.5", "move 0.3 0.6", "release");
                frames(40);
                Assert.Equal(offset.y, helper.transform.position.y - ship.transform.position.y, 3);
                Assert.NotEmpty(GameObject.FindGameObjectsWithTag("bullet").Where(b => b.name == "missile(Clone)"));
                Assert.Equal(5, helper.life);
                for (int i = 0; i < 10 && helper != null; i++)
                {
                    hostileShot(helper.transform.position);
                    frames(3);
                }
                Assert.True(helper == null);
                Assert.Empty(ship.currentWeapons);
                break;
            case 5:
                // The time scale drops to about 0.6 within 60 frames and is back at 1 by 700
                // frames later, with no timestop object left.
                frames(60);
                Assert.InRange(Time.timeScale, 0.59f, 0.61f);
                frames(700);
                Assert.Equal(1, Time.timeScale);
                Assert.Null(named<timestopspecial>("timestop"));
                break;
            case 6:
                // Three deflectors, 0.7 seconds apart, kill what they meet for points.
                var deflectors = new HashSet<GameObject>();
                // A set counts each deflector once however many frames it lives, and the target's
                // kill is worth 10 points.
                for (int i = 0; i < 150; i++)
                {
                    frames(1);
                    deflectors.UnionWith(PlayerLoop.objects.Where(go => go.name == "deflector(Clone)"));
                }
                Assert.Equal(3, deflectors.Count);
                Assert.True(target == null);
                Assert.Equal(10, ship.score);
                break;
        }
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void a_boss_loses_life_from_its_pieces_and_when_beaten_hands_back_with_the_bonus(int which)
    {
        startGame();
        calm();
        ship.invicible = true;
        spawner.bossMode = true;
        // The three bosses use different classes that all have a life member, so the first
        // MonoBehaviour on the boss is used through dynamic.
        GameObject prefab = new[] { spawner.skullBossPrefab, spawner.spiderBossPrefab, spawner.hecticBossPrefab }[which];
        GameObject boss = bossfight.start(this, prefab);
        dynamic script = boss.GetComponents<MonoBehaviour>()[0];
        int life = script.life;
        // One piece kill costs the boss one life, sets the health bar to the fraction left and
        // scores 10; a boss with 20 life, for example, would read 19/20 = 0.95.
        bossfight.killPiece(this);
        Assert.Equal(life - 1, (int)script.life);
        Assert.Equal((life - 1) / (float)life, bossfight.healthBar(), 3);
        Assert.Equal(10, ship.score);
        // With life at 1, the next piece kill beats the boss. The invincible ship gets the PERFECT
        // text and a bonus that lifts the score past 500000. 250 frames later the spawner has left
        // boss mode, its round stage is 0 and the drive song is playing.
        script.life = 1;
        bossfight.killPiece(this);
        Assert.True(boss == null);
        Assert.Equal("PERFECT", text("perfect"));
        Assert.True(ship.score > 500000);
        frames(250);
        Assert.False(spawner.bossMode);
        Assert.Equal(0, spawner.roundStage);
        Assert.True(Camera.main.GetComponent<moveCamera>().driveSong.isPlaying);
    }

    [Fact]
    public void a_beaten_hard_skull_boss_stops_every_weapon_it_holds()
    {
        startGame();
        calm();
        ship.invicible = true;
        spawner.bossMode = true;
        // spawnLevel 10 is set before the boss starts. Setting the boss's life to 1 and a piece's
        // to 0 lets one frame end the fight, after which no object tagged weapon remains that is
        // not friendly.
        spawner.spawnLevel = 10;
        GameObject boss = bossfight.start(this, spawner.skullBossPrefab);
        boss.GetComponent<skullboss>().life = 1;
        GameObject.FindGameObjectWithTag("bosspiece").GetComponent<bosspiece>().life = 0;
        frames(1);
        Assert.True(boss == null);
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("weapon"), w => !w.GetComponent<standardWeaponBehaviour>().friendly);
    }
}
