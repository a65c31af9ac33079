using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Brings a boss in from the spawner's prefab and fights it: a piece's life set to 0, as the bomb
/// and the shield do, and the piece's own check does the rest.
/// </summary>
public static class bossfight
{
    public static GameObject start(play game, GameObject prefab)
    {
        Vector3 at = Camera.main.ViewportToWorldPoint(new Vector3(0.8f, 0.5f, 0));
        GameObject boss = game.place(prefab, new Vector3(at.x, at.y, 0));
        game.frames(2);
        return boss;
    }

    public static void killPiece(play game)
    {
        foreach (GameObject piece in GameObject.FindGameObjectsWithTag("bosspiece"))
        {
            dynamic script = piece.GetComponents<MonoBehaviour>()[0];
            if (!script.dead)
            {
                script.life = 0;
                break;
            }
        }
        game.frames(2);
    }

    // Down to its last life, then one more piece.
    public static void beat(play game, GameObject prefab)
    {
        GameObject boss = start(game, prefab);
        dynamic script = boss.GetComponents<MonoBehaviour>()[0];
        script.life = 1;
        killPiece(game);
        Assert.True(boss == null);
    }

    public static float healthBar()
    {
        return play.named<Image>("bosshealth").fillAmount;
    }
}
