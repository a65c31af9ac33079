/*
 * Checks the unlock manager's rank thresholds, rank-ups and unlock effects, the bullet pool's
 * reuse of returned bullets, and the timing of combo banners. Each test starts from the fresh
 * title screen that the play base class sets up with empty prefs. The unlock tests read the
 * manager straight from that screen. The pool and banner tests first start a game and call calm,
 * so only the objects a test creates are on screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ruletests : play
{
    unlockmanager unlocker()
    {
        // Two frames run before the tag lookup so the title scene's objects have started and the
        // manager exists.
        frames(2);
        return find<unlockmanager>("unlockmanager");
    }

    [Fact]
    public void thresholds_rise_by_rank_and_an_exact_total_does_not_rank_up()
    {
        // Past rank 16 the thresholds do not keep rising: rank 17 needs 20000000, rank 19 needs
        // 13000000 and rank 25 needs 20000000 again, so the test pins single values rather than an
        // order. A total equal to rank 0's 150000 leaves the rank at 0 with progress 150000, so a
        // rank-up needs the total to go past the threshold.
        unlockmanager manager = unlocker();
        Assert.Equal(150000, manager.unlockAmountForRank(0));
        Assert.Equal(9000000, manager.unlockAmountForRank(16));
        Assert.Equal(20000000, manager.unlockAmountForRank(17));
        Assert.Equal(13000000, manager.unlockAmountForRank(19));
        Assert.Equal(20000000, manager.unlockAmountForRank(25));
        manager.setNewScore(150000);
        Assert.Equal(0, manager.currentRank());
        Assert.Equal(150000, manager.getCurrentUnlockProgress());
    }

    [Fact]
    public void one_large_score_climbs_several_ranks_unlocking_in_list_order()
    {
        unlockmanager manager = unlocker();
        // 100000 stays under rank 0's threshold, and the next score is added on top of it.
        manager.setNewScore(100000);
        // 50000 fills rank 0, 300000 fills rank 1, and 130000 is left over in rank 2.
        manager.setNewScore(480000);
        Assert.Equal(2, manager.currentRank());
        Assert.Equal(130000, manager.getCurrentUnlockProgress());
        // Two ranks gained give two new keys, in the order the ranks were passed, and the cluster
        // bomb becomes the first key still locked.
        Assert.Equal(new List<string> { unlockmanager.verticalShotWeapon, unlockmanager.helperSpecialLevel1 }, manager.newlyUnlocked);
        Assert.Equal(unlockmanager.clusterBombWeapon, manager.currentlylocked()[0]);
    }

    [Fact]
    public void unlocks_set_the_starting_hearts_continues_weapons_and_specials()
    {
        unlockmanager manager = unlocker();
        // With empty prefs the manager starts with three hearts, one continue, a weapon list in
        // which type 9 appears twice, special 1, and no super powerups.
        Assert.Equal(3, manager.numberOfStartingHearts());
        Assert.Equal(1, manager.numberOfStartingContinues());
        Assert.Equal(new List<int> { 11, 9, 4, 9 }, manager.unlockedPlayerWeaponTypes());
        Assert.Equal(new List<int> { 1 }, manager.unlockedPlayerSpecials());
        Assert.False(manager.hasUnlockedSuperPowerups());
        manager.unlockKey(unlockmanager.fiveHearts);
        manager.unlockKey(unlockmanager.secondContinue);
        manager.unlockKey(unlockmanager.barrageWeapon);
        manager.unlockKey(unlockmanager.deflectorSpecial);
        manager.unlockKey(unlockmanager.annihilationWeapon);
        // The unlocked keys raise the hearts to 5 and the continues to 2, append weapon type 13
        // and special 6, and add super weapons.
        Assert.Equal(5, manager.numberOfStartingHearts());
        Assert.Equal(2, manager.numberOfStartingContinues());
        Assert.Equal(new List<int> { 11, 9, 4, 9, 13 }, manager.unlockedPlayerWeaponTypes());
        Assert.Equal(new List<int> { 1, 6 }, manager.unlockedPlayerSpecials());
        // Single fails unless exactly one list of super weapons is unlocked after these keys.
        Assert.Equal(new List<int> { 10, 11, 3 }, manager.unlockedSuperWeapons().Single());
    }

    [Fact]
    public void the_bullet_pool_hands_out_each_type_and_takes_back_what_is_returned()
    {
        startGame();
        calm();
        bulletpooler pool = find<bulletpooler>("weaponmanager");
        // Type 3 yields a missile clone whose bulletbehaviour type is set to the type that was
        // asked for.
        GameObject missile = pool.getActiveBulletAtLocation(Vector3.zero, 3);
        Assert.Equal("missile(Clone)", missile.name);
        Assert.Equal(3, missile.GetComponent<bulletbehaviour>().type);
        pool.deActivateBullet(missile, 3);
        Assert.False(missile.activeSelf);
        // It goes to the back of its list, behind the other pooled missile.
        Assert.NotSame(missile, pool.getActiveBulletAtLocation(Vector3.one, 3));
        Assert.Same(missile, pool.getActiveBulletAtLocation(Vector3.one, 3));
        // An unknown type gets a standard bullet that keeps its type, and a type 6 goes back as 1.
        GameObject other = pool.getActiveBulletAtLocation(Vector3.zero, 42);
        Assert.Equal("bullet(Clone)", other.name);
        GameObject spray = pool.getActiveBulletAtLocation(Vector3.zero, 1);
        // The type is overwritten by hand so that the return call sees a bullet carrying type 6.
        spray.GetComponent<bulletbehaviour>().type = 6;
        pool.deActivateBullet(spray, 6);
        Assert.Equal(1, spray.GetComponent<bulletbehaviour>().type);
    }

    [Fact]
    public void combo_banners_show_only_at_exact_hundreds_and_go_after_a_second()
    {
        startGame();
        calm();
        uicontroller ui = find<uicontroller>("canvas");
        // No banner appears for 150; 300 shows one with the number written into its text.
        ui.comboChanged(150);
        Assert.Null(text("combobanner"));
        ui.comboChanged(300);
        Assert.Equal("AMAZING 300x COMBO", text("combobanner"));
        frames(10);
        // Ten frames in, the banner has grown to at least 0.8 scale; sixty frames later its Text
        // object is no longer active, so text returns null.
        Assert.True(named<RectTransform>("combobanner").localScale.x >= 0.8f);
        frames(60);
        Assert.Null(text("combobanner"));
    }
}
