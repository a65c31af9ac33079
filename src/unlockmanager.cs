/*
 * Tracks a player's score-driven rank and which items are unlocked, keeping everything in
 * PlayerPrefs so it survives between sessions. Scores passed to setNewScore add to a progress
 * counter. When the counter passes the threshold for the current rank, the rank goes up and
 * unlockNext unlocks the earliest still-locked item in allUnlockables order. The remaining query
 * methods read the same per-item flags and turn them into lists of numeric ids, levels, counts,
 * sprites, colours and display text. The object survives scene loads, so one instance can hold the
 * newlyUnlocked list across scenes.
 */
using UnityEngine;
using System.Collections.Generic;

public class unlockmanager : MonoBehaviour
{
		//Weapon IDS
		public const string rapidFireWeapon = "rapidFireWeapon";
		/// <summary>
		/// Each constant's value is also the PlayerPrefs key for that item, and the integer stored
		/// under it is the unlock flag that isKeyUnlocked and unlockKey read and write.
		/// </summary>
		public const string threeShotWeapon = "threeShotWeapon";
		public const string verticalShotWeapon = "verticalShotWeapon";
		public const string homingMissleWeapon = "homingMissleWeapon";
		public const string clusterBombWeapon = "clusterBombWeapon";
		public const string zigzagWeapon = "zigzagWeapon";
		public const string starShooterweapon = "starShooterweapon";
		public const string barrageWeapon = "barrageWeapon";

		public const string bombSprayWeapon = "bombSprayWeapon";

		//Super Power Ups
		public const string missleDoubleWeapon = "missleDoubleWeapon";
		public const string bulletsEveryWhereWeapon = "bulletsEveryWhereWeapon";
		public const string annihilationWeapon = "annihilationWeapon";

		//Shield Special
		public const string shieldSpecialLevel1 = "shieldSpecialLevel1";
		public const string shieldSpecialLevel2 = "shieldSpecialLevel2";
		public const string shieldSpecialLevel3 = "shieldSpecialLevel3";
		public const string reversalSpecial = "reversalSpecial";
		public const string deflectorSpecial="defectorSpecial";

		//Helper
		public const string helperSpecialLevel1 = "helperSpecialLevel1";
		public const string helperSpecialLevel2 = "helperSpecialLevel2";
		public const string helperSpecialLevel3 = "helperSpecialLevel3";
		public const string bombSpecial = "bombSpecial";

		//Time stop
		public const string timeStopSpecialLevel1 = "timeStopSpecialLevel1";
		public const string timeStopSpecialLevel2 = "timeStopSpecialLevel2";
		public const string timeStopSpecialLevel3 = "timeStopSpecialLevel3";

		//Hearts
		public const string fourHearts = "fourHearts";
		public const string fiveHearts = "fiveHearts";
		public const string secondContinue = "secondContinue";

		private int currentNewScore;
		/// <summary>
		/// PlayerPrefs keys for score accumulated toward the next rank, and for the rank itself;
		/// both read as 0 before anything has been stored.
		/// </summary>
		private string progresskey = "progress";
		private string rankkey = "rank";

		/// <summary>
		/// Only ever appended to here, by unlockKey, so it grows with each unlock (including
		/// repeats) until something else clears it.
		/// </summary>
		public List<string> newlyUnlocked = new List<string> ();
		public AudioSource menuMusic;
		
		// Use this for initialization
		void Start ()
		{
				// Keeps this component alive across scene changes so its state and newlyUnlocked
				// persist.
				DontDestroyOnLoad (gameObject);

				// Marks four items unlocked on every launch, without calling Save. Because they
				// sit first in allUnlockables, a fresh profile's first rank-up unlocks
				// verticalShotWeapon.
				PlayerPrefs.SetInt (shieldSpecialLevel1, 1);
				PlayerPrefs.SetInt (zigzagWeapon, 1);
				PlayerPrefs.SetInt (homingMissleWeapon, 1);
				PlayerPrefs.SetInt (threeShotWeapon, 1);
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}

		/// <summary>
		/// Adds a score to progress and handles any number of rank-ups by recursing with the
		/// leftover. Example at rank 0 (threshold 150000) with progress 100000 and newScore 80000:
		/// total 180000 exceeds 150000, so the rank becomes 1 and progress 0. The leftover is 80000
		/// - (150000 - 100000) = 30000, one item is unlocked, and the recursive call stores
		/// progress 30000 against the 300000 threshold.
		/// </summary>
		public void setNewScore (int newScore)
		{
				int currentProgress = getCurrentUnlockProgress ();
				int currentunlockamount = getCurrentUnlockAmount ();

				int total = currentProgress + newScore;
				// Strictly greater, so landing exactly on the threshold stores progress equal to
				// it and waits for the next score to rank up.
				if (total > currentunlockamount) {
						//New rank
						int rank = PlayerPrefs.GetInt (rankkey);
						rank++;
						PlayerPrefs.SetInt (rankkey, rank);
						PlayerPrefs.SetInt (progresskey, 0);

						int leftover = (newScore - (currentunlockamount - currentProgress));
						// Must run after the rank and progress writes. The recursive call's else
						// branch then calls Save, which persists those writes.
						unlockNext ();
						setNewScore (leftover);
				} else {
						PlayerPrefs.SetInt (progresskey, total);
						PlayerPrefs.Save ();
				}
		}

		public void unlockNext ()
		{
				// The list keeps allUnlockables order, so index 0 is the next reward; once
				// everything is unlocked, rank-ups still happen but grant nothing.
				List<string> currentlyLocked = currentlylocked ();
				if (currentlyLocked.Count == 0)
						return;

				string firstLocked = currentlyLocked [0];

				unlockKey (firstLocked);
		}

		/// <summary>
		/// Reads 0 when no progress has been saved yet.
		/// </summary>
		public int getCurrentUnlockProgress ()
		{
				int progress = PlayerPrefs.GetInt (progresskey);
				return progress;
		}

		/// <summary>
		/// The score needed to leave the current rank, taken from the stored rank.
		/// </summary>
		public int getCurrentUnlockAmount ()
		{
				int rank = PlayerPrefs.GetInt (rankkey);
				return unlockAmountForRank (rank);
		}

		public int currentRank ()
		{
				int rank = PlayerPrefs.GetInt (rankkey);
				return rank;
		}

		/// <summary>
		/// True if any one of the three super power-ups is unlocked.
		/// </summary>
		public bool hasUnlockedSuperPowerups ()
		{
				if (isKeyUnlocked (missleDoubleWeapon))
						return true;
				if (isKeyUnlocked (bulletsEveryWhereWeapon))
						return true;
				if (isKeyUnlocked (annihilationWeapon))
						return true;
				return false;
		}

		/// <summary>
		/// Returns one three-number list for each unlocked super power-up. The order is fixed:
		/// missleDouble, then bulletsEveryWhere, then annihilation, so the outer list has between 0
		/// and 3 entries.
		/// </summary>
		public List<List<int>> unlockedSuperWeapons(){
				List<List<int>> totalUnlocks = new List<List<int>>();

				if(isKeyUnlocked(missleDoubleWeapon)) {
						//No Else's incase we need to remove these later;
						List<int> powerupInfo = new List<int>();
						powerupInfo.Add(9);
						powerupInfo.Add(13);
						powerupInfo.Add(9);
						totalUnlocks.Add(powerupInfo);
				}

				if(isKeyUnlocked(bulletsEveryWhereWeapon)) {
						List<int> powerupInfo = new List<int>();
						powerupInfo.Add(4);
						powerupInfo.Add(12);
						powerupInfo.Add(6);
						totalUnlocks.Add(powerupInfo);
				}

				if(isKeyUnlocked(annihilationWeapon)) {
						List<int> powerupInfo = new List<int>();
						powerupInfo.Add(10);
						powerupInfo.Add(11);
						powerupInfo.Add(3);
						totalUnlocks.Add(powerupInfo);
				}

				return totalUnlocks;
		}

		/// <summary>
		/// Score threshold per rank. Ranks without a case, including anything above 19, fall
		/// through to 20000000.
		/// </summary>
		public int unlockAmountForRank (int rank)
		{
				switch (rank) {
		
				case 0:
						return 150000;
			
				case 1:
						return 300000;
			
				case 2:
						return 500000;
			
				case 3:
						return 600000;
			
				case 4:
						return 700000;
			
				case 5:
						return 800000;
			
				case 6:
						return 1000000;
			
				case 7:
						return 1400000;
			
				case 8:
						return 1800000;
			
				case 9:
						return 2200000;
			
				case 10:
						return 2800000;
			
				case 11:
						return 3000000;
			
				case 12:
						return 4000000;
			
				case 13:
						return 5000000;
			
				case 14:
						return 6000000;
			
				case 15:
						return 7000000;
			
				case 16:
						return 9000000;
			
				case 18:
						return 10000000;
			
				case 19:
						return 13000000;
				}
				return 20000000;
		}

		/// <summary>
		/// Checks are ordered so fiveHearts overrides fourHearts. The result is 3 with neither
		/// unlocked, and 5 whenever fiveHearts is unlocked, even if fourHearts is not.
		/// </summary>
		public int numberOfStartingHearts ()
		{
				int numberOfHearts = 3;
		
				if (isKeyUnlocked (fourHearts))
						numberOfHearts = 4;
				if (isKeyUnlocked (fiveHearts))
						numberOfHearts = 5;
		
				return numberOfHearts;
		}

		/// <summary>
		/// One continue by default, two once secondContinue is unlocked.
		/// </summary>
		public int numberOfStartingContinues ()
		{
				int numberOfContinues = 1;
		
				if (isKeyUnlocked (secondContinue))
						numberOfContinues = 2;
		
				return numberOfContinues;
		}

		/// <summary>
		/// Special 1 is always present, and each unlocked special appends its number in a fixed
		/// order. With nothing else unlocked the result is [1].
		/// </summary>
		public List<int> unlockedPlayerSpecials ()
		{
				List<int> unlockedSpecials = new List<int> ();
				unlockedSpecials.Add (1);
		
				if (isKeyUnlocked (reversalSpecial))
						unlockedSpecials.Add (2);
		
				if (isKeyUnlocked (bombSpecial))
						unlockedSpecials.Add (3);
		
				if (isKeyUnlocked (helperSpecialLevel1))
						unlockedSpecials.Add (4);
		
				if (isKeyUnlocked (timeStopSpecialLevel1))
						unlockedSpecials.Add (5);
				
				if(isKeyUnlocked(deflectorSpecial))
						unlockedSpecials.Add(6);
				
				return unlockedSpecials;
		}

		/// <summary>
		/// Starts with three ids that are always present. Each unlocked weapon key then appends its
		/// own id, so the list can hold an id more than once.
		/// </summary>
		public List<int> unlockedPlayerWeaponTypes ()
		{
				List<int> unlockedTypes = new List<int> ();
				unlockedTypes.Add (11);
				unlockedTypes.Add (9);
				unlockedTypes.Add (4);
		
				if (isKeyUnlocked (rapidFireWeapon))
						unlockedTypes.Add (3);
		
				if (isKeyUnlocked (verticalShotWeapon))
						unlockedTypes.Add (6);
		
				if (isKeyUnlocked (homingMissleWeapon))
						unlockedTypes.Add (9);
		
				if (isKeyUnlocked (clusterBombWeapon))
						unlockedTypes.Add (10);
		
				if (isKeyUnlocked (starShooterweapon))
						unlockedTypes.Add (12);
		
				if (isKeyUnlocked (barrageWeapon))
						unlockedTypes.Add (13);
		
		
				if (isKeyUnlocked (bombSprayWeapon))
						unlockedTypes.Add (14);
		
		
				return unlockedTypes;
		}

		/// <summary>
		/// Level 1 by default. Level 3 overrides level 2 because it is checked last.
		/// </summary>
		public int unlockedShieldLevel ()
		{
				int level = 1;
		
				if (isKeyUnlocked (shieldSpecialLevel2))
						level = 2;
				if (isKeyUnlocked (shieldSpecialLevel3))
						level = 3;
		
				return level;
		}

		/// <summary>
		/// Same precedence as unlockedShieldLevel: level 3 if helperSpecialLevel3 is set, else 2 if
		/// level 2 is set, else 1.
		/// </summary>
		public int unlockedHelperLevel ()
		{
				int level = 1;
		
				if (isKeyUnlocked (helperSpecialLevel2))
						level = 2;
				if (isKeyUnlocked (helperSpecialLevel3))
						level = 3;
		
				return level;
		}

		/// <summary>
		/// Same pattern for the time-stop special, returning 1 to 3.
		/// </summary>
		public int unlockedTimeLevel ()
		{
				int level = 1;
		
				if (isKeyUnlocked (timeStopSpecialLevel2))
						level = 2;
				if (isKeyUnlocked (timeStopSpecialLevel3))
						level = 3;
		
				return level;
		}

		public bool isKeyUnlocked (string key)
		{
				// PlayerPrefs.GetInt gives 0 for a key never stored, so unknown or unset keys
				// count as locked, and any positive value counts as unlocked.
				int numberOfTime = PlayerPrefs.GetInt (key);
				if (numberOfTime > 0)
						return true;
				else
						return false;
		}

		/// <summary>
		/// Saves immediately and records the key in newlyUnlocked. Calling it on an already
		/// unlocked key adds it to newlyUnlocked again.
		/// </summary>
		public void unlockKey (string key)
		{
				PlayerPrefs.SetInt (key, 1);
				PlayerPrefs.Save ();
				newlyUnlocked.Add (key);
		}

		/// <summary>
		/// The order of this list is the order in which rank-ups hand out rewards, so reordering or
		/// inserting entries changes what existing players unlock next.
		/// </summary>
		public List<string> allUnlockables ()
		{
				List<string> allunlocks = new List<string> ();
				allunlocks.Add (threeShotWeapon);
				allunlocks.Add (shieldSpecialLevel1);
				allunlocks.Add (zigzagWeapon);
				allunlocks.Add (homingMissleWeapon);
				allunlocks.Add (verticalShotWeapon);
				allunlocks.Add (helperSpecialLevel1);
				allunlocks.Add (clusterBombWeapon);
				allunlocks.Add (reversalSpecial);
				allunlocks.Add (barrageWeapon);
				allunlocks.Add (shieldSpecialLevel2);
				allunlocks.Add (starShooterweapon);
				allunlocks.Add (timeStopSpecialLevel1);
				allunlocks.Add (rapidFireWeapon);
				allunlocks.Add (deflectorSpecial);
				allunlocks.Add (bombSprayWeapon);

				allunlocks.Add (fourHearts);
				allunlocks.Add (helperSpecialLevel2);

				allunlocks.Add (missleDoubleWeapon);
				allunlocks.Add (bombSpecial);
				allunlocks.Add (bulletsEveryWhereWeapon);
				allunlocks.Add (timeStopSpecialLevel2);
				allunlocks.Add (fiveHearts);
				allunlocks.Add (helperSpecialLevel3);

				allunlocks.Add (annihilationWeapon);
				allunlocks.Add (shieldSpecialLevel3);
				allunlocks.Add (timeStopSpecialLevel3);
				allunlocks.Add (secondContinue);

				return allunlocks;
		}

		/// <summary>
		/// Both entries also appear in allUnlockables, so they can be earned through rank-ups as
		/// well.
		/// </summary>
		public List<string> purchasableUnlockables ()
		{
				List<string> allunlocks = new List<string> ();
				allunlocks.Add (fiveHearts);
				allunlocks.Add (secondContinue);
				
				return allunlocks;
		}

		/// <summary>
		/// Works on a copy so items can be removed while the original is enumerated. Removing from
		/// the list being iterated would throw. Order is preserved, and the result is empty when
		/// everything is unlocked.
		/// </summary>
		public List<string> currentlylocked ()
		{
				List<string> all = allUnlockables ();
				List<string> currentlyLocked = new List<string> (all);
				foreach (string item in all) {
						if (isKeyUnlocked (item))
								currentlyLocked.Remove (item);
				}
		
				return currentlyLocked;
		}

		/// <summary>
		/// Loads one of three sprites by name from a Resources folder, grouped by item kind. Keys
		/// not listed get the "powerup" sprite.
		/// </summary>
		public Sprite imageForItem (string item)
		{
				switch (item) {
				case rapidFireWeapon:
				case threeShotWeapon:
				case verticalShotWeapon:
				case homingMissleWeapon:
				case clusterBombWeapon:
				case zigzagWeapon:
				case starShooterweapon:
				case bombSprayWeapon:
				case barrageWeapon:
				case missleDoubleWeapon:
				case bulletsEveryWhereWeapon:
				case annihilationWeapon:
						return Resources.Load<Sprite>("powerup");

				case shieldSpecialLevel1:
				case shieldSpecialLevel2:
				case shieldSpecialLevel3:
				case reversalSpecial:
				case helperSpecialLevel1:
				case helperSpecialLevel2:
				case helperSpecialLevel3:
				case bombSpecial:
				case timeStopSpecialLevel1:
				case timeStopSpecialLevel2:
				case timeStopSpecialLevel3:
				case deflectorSpecial:
						return Resources.Load<Sprite>("special");
		
				case fourHearts:
				case fiveHearts:
				case secondContinue:
						return Resources.Load<Sprite>("heart");
		
				}
				return Resources.Load<Sprite>("powerup");
		}

		/// <summary>
		/// Normal weapons fall through to the barrageWeapon case and share green. Super power-ups
		/// are yellow, specials blue, and heart/continue items red, and keys not listed also get
		/// green.
		/// </summary>
		public Color colorForItem (string item)
		{
				switch (item) {
				case rapidFireWeapon:
				case threeShotWeapon:
				case verticalShotWeapon:
				case homingMissleWeapon:
				case clusterBombWeapon:
				case zigzagWeapon:
				case starShooterweapon:
				case bombSprayWeapon:

				case barrageWeapon:
						return Color.green;
		
				case missleDoubleWeapon:
				case bulletsEveryWhereWeapon:
				case annihilationWeapon:
						return Color.yellow;
		
				case shieldSpecialLevel1:
				case shieldSpecialLevel2:
				case shieldSpecialLevel3:
				case reversalSpecial:
				case helperSpecialLevel1:
				case helperSpecialLevel2:
				case helperSpecialLevel3:
				case bombSpecial:
				case deflectorSpecial:
				case timeStopSpecialLevel1:
				case timeStopSpecialLevel2:
				case timeStopSpecialLevel3:
						return Color.blue;
		
				case fourHearts:
				case fiveHearts:
				case secondContinue:
						return Color.red;
		
				}
				return Color.green;
		}

		/// <summary>
		/// Short label for an unlock, such as one shown in a compact list. Keys not listed return
		/// an empty string.
		/// </summary>
		public string shortTextForItem (string item)
		{
				switch (item) {
				case rapidFireWeapon:
						return "rapidfire";
		
				case threeShotWeapon:
						return "spray";
		
				case verticalShotWeapon:
						return "vertical shot";
		
				case homingMissleWeapon:
						return "homing missles";
	
				case clusterBombWeapon:
						return "cluster bombs";

				case zigzagWeapon:
						return "ZigZag shot";
		
				case starShooterweapon:
						return "ball sprayer";
		
				case barrageWeapon:
						return "missle barrage";
			case bombSprayWeapon:
			 return "Bomb Spray";
		
				case missleDoubleWeapon:
						return "missles galore";
		
				case bulletsEveryWhereWeapon:
						return "bullets galore";
		
				case annihilationWeapon:
						return "annihilation";
		
				case shieldSpecialLevel1:
						return "shield lvl1";
		
				case shieldSpecialLevel2:
						return "shield lvl2";
		
				case shieldSpecialLevel3:
						return "shield lvl3";
		
				case reversalSpecial:
						return "reversal";
			case deflectorSpecial:
			    return "Deflector";
		
				case helperSpecialLevel1:
						return "helper lvl1";
		
				case helperSpecialLevel2:
						return "helper lvl2";
		
				case helperSpecialLevel3:
						return "helper lvl3";
		
				case bombSpecial:
						return "super bomb";
		
				case timeStopSpecialLevel1:
						return "timeslow lvl1";
		
				case timeStopSpecialLevel2:
						return "timeslow lvl2";
		
				case timeStopSpecialLevel3:
						return "timeslow lvl3";
		
				case fourHearts:
						return "+1 Heart";
		
				case fiveHearts:
						return "+2 Hearts";
		
				case secondContinue:
						return "+1 Continue";
		
				}
				return string.Empty;
		}

		/// <summary>
		/// Longer description for each unlock. Keys not listed return an empty string, like
		/// shortTextForItem.
		/// </summary>
		public string longTextForItem (string item)
		{
				switch (item) {
				case rapidFireWeapon:
						return "A fast restricted flow of bullets that annihilates foes.";
		
				case threeShotWeapon:
						return "A wide constant spray of bullets.";
		
				case verticalShotWeapon:
						return "Bullets that fire more bullets vertically to hit those hard to reach foes.";
		
				case homingMissleWeapon:
						return "Missles that seek out and explode on contact with your foes.";
			case bombSprayWeapon:
			 return "A wide spray of small exploding bombs";
				case clusterBombWeapon:
						return "Bombs that explode into bombs to destroy and split up foes.";

				case zigzagWeapon:
						return "Bullets zig zag out the front of your ship in devastating fashion.";
		
				case starShooterweapon:
						return "Shoot a bomb that sprays bullets before exploding.";
		
				case barrageWeapon:
						return "Fire a devastating group of exploding missiles.";
		
				case missleDoubleWeapon:
						return "A rare powerup which equips all missle weapons at once.";
		
				case bulletsEveryWhereWeapon:
						return "A rare powerup which equips all spraying bullets.";
		
				case annihilationWeapon:
						return "A rare powerup which equips weapons to destroy anything infront of you.";
		
				case shieldSpecialLevel1:
			return "A shield that protects and reflects bullets from you for a short amount of time. Powerup letter S";
		
				case shieldSpecialLevel2:
						return "Extends the shield by 1 second";
		
				case shieldSpecialLevel3:
						return "Extends the shield by 2 seconds";
		case deflectorSpecial:
		    return "A small wave that reflects all bullets and destroys enemies in its path";
				case reversalSpecial:
						return "A wave that reflects and converts all bullets in its path. Powerup letter R";
		
				case helperSpecialLevel1:
						return "A helper that follows you shooting homing missles. . Powerup letter H";
		
				case helperSpecialLevel2:
						return "Increases the helpers life and firing rate";
		
				case helperSpecialLevel3:
						return "Increases the helpers life and firing rate";
		
				case bombSpecial:
						return "Fire a bomb that blows up all foes. Very effective on bosses. Powerup letter B";
		
				case timeStopSpecialLevel1:
						return "Slows down time for a short period of time, Powerup letter T";
		
				case timeStopSpecialLevel2:
						return "Increases the time of the slow period";
		
				case timeStopSpecialLevel3:
						return "Increases the time of the slow period";
		
				case fourHearts:
						return "Start all games with an extra heart.";
		
				case fiveHearts:
						return "Start all games with 2 extra hearts.";
		
				case secondContinue:
						return "You can now continue twice in a row in all games.";
		
				}
				return string.Empty;
		}

		/// <summary>
		/// Unlocks every entry through unlockKey. Each item is saved one at a time and added to
		/// newlyUnlocked, whether or not it was already unlocked.
		/// </summary>
		public void unlockAll ()
		{
				List<string> allunlocks = allUnlockables ();
				foreach (string item in allunlocks) {
						unlockKey (item);
				}
		}
}
