using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as a player does, from empty prefs on the title screen built by
/// host/, and drives it through host/'s commands. A script that throws fails the test.
/// </summary>
public class play : IDisposable
{
    public commands input = new commands();

    public play()
    {
        PlayerLoop.Reset();
        PlayerPrefs.DeleteAll();
        Store.paid = false;
        Social.achievements.Clear();
        Social.scores.Clear();
        UnityEngine.Random.InitState(7);
        scenes.install();
        SceneManager.LoadScene("titlescreen");
        PlayerLoop.RunFrame();
    }

    public void Dispose()
    {
        Assert.Empty(PlayerLoop.errors);
    }

    public void run(params string[] lines)
    {
        foreach (string line in lines)
        {
            input.run(line);
        }
    }

    public void frames(int count)
    {
        input.frames(count);
    }

    // A tap on the title, then the game scene loads and starts.
    public void startGame()
    {
        run("touch 0.5 0.5", "release");
        frames(80);
    }

    public static T find<T>(string tag) where T : class
    {
        return GameObject.FindGameObjectWithTag(tag).GetComponent<T>();
    }

    public playershipbehaviour ship { get { return find<playershipbehaviour>("player"); } }
    public enemySpawner spawner { get { return find<enemySpawner>("enemyspawner"); } }
    public int count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

    // Waits out the spawner's opening pause, then holds it, so only what a test places is on screen.
    public void holdSpawning()
    {
        while (spawner.pauseSpawning)
        {
            frames(1);
        }
        spawner.pauseSpawning = true;
    }

    public GameObject place(GameObject prefab, Vector3 position)
    {
        return UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
    }

    // Holds the spawners and clears the opening pickup, so only what a test places is on screen.
    public void calm()
    {
        holdSpawning();
        ship.powerUpSpawner.GetComponent<powerupspawner>().pausePowerupSpawning();
        foreach (GameObject go in PlayerLoop.objects)
        {
            if (go.GetComponent<weaponPowerup>() != null)
            {
                UnityEngine.Object.Destroy(go);
            }
        }
        frames(1);
    }

    // Places an enemy in front of the ship and waits until the main weapon has shot it down.
    public enemy shootEnemy()
    {
        GameObject target = place(spawner.normalEnemyPrefab, ship.transform.position + new Vector3(3, 0));
        enemy script = target.GetComponent<enemy>();
        for (int i = 0; i < 600 && target != null; i++)
        {
            frames(1);
        }
        Assert.True(target == null);
        return script;
    }

    // Rams an enemy into the ship until it dies.
    public void die()
    {
        while (!ship.dead)
        {
            if (!ship.invicible)
            {
                place(spawner.normalEnemyPrefab, ship.transform.position);
            }
            frames(5);
        }
    }

    // The first active object of that name (a copy's "(Clone)" left off) with that component.
    public static T named<T>(string name) where T : class
    {
        foreach (GameObject go in PlayerLoop.objects)
        {
            if ((go.name == name || go.name == name + "(Clone)") && go.activeInHierarchy && go.GetComponent<T>() != null)
            {
                return go.GetComponent<T>();
            }
        }
        return null;
    }

    // The text shown by the Text of that name, or null when there is none.
    public static string text(string name)
    {
        Text label = named<Text>(name);
        return label == null ? null : label.text;
    }
}
