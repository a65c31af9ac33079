/*
 * Drives a bomb that flies right and triggers once it passes three quarters of the screen width.
 * It first implodes, waits a second, then explodes, killing and pushing away nearby enemies and
 * boss pieces. Update detects the trigger point and explode stops the body. The performExplosion
 * coroutine then runs both effects, the damage pass and the final destroy of the bomb.
 */
using UnityEngine;
using System.Collections;

public class bombspecial : MonoBehaviour {

    public GameObject implosion;
    public GameObject explosion;

    /// <summary>
    /// Set before the explosion starts, so Update triggers it only once even while the coroutine is
    /// still waiting.
    /// </summary>
    private bool exploded = false;

    /// <summary>
    /// Radius of the damage circle in world units; power is the force at its centre, scaled down
    /// with distance.
    /// </summary>
    private float radius = 10.0F;
    private float power = 600.0F;

    // Use this for initialization
    void Start()
    {
        GetComponent<Rigidbody2D>().AddForce(transform.right * 250);
        var camera = Camera.main.GetComponent<moveCamera>();
        camera.DoShake(0.04f);

    }

    // Update is called once per frame
    void Update()
    {
        if (exploded)
        {
            return;
        }
        // World x of the point 75% of the way across the camera view; the bomb triggers once its x
        // passes this value.
        Vector3 screenPos = Camera.main.ViewportToWorldPoint(new Vector3(0.75f, 0, 0));
        if (gameObject.transform.position.x > screenPos.x)
        {
            exploded = true;
            explode();
        }
    }

    void explode()
    {
        // Zeroing velocity keeps the bomb at the trigger point through the one-second implosion,
        // so both effects and the damage circle share the same spot.
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        StartCoroutine(performExplosion());
    }

    IEnumerator performExplosion()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        GameObject implode = (GameObject)Instantiate(implosion, gameObject.transform.position, Quaternion.identity);
        implode.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "ships";
        implode.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 3;
        implode.GetComponent<ParticleSystem>().startColor = Color.green;
        // The sprite is already hidden, so only the implosion effect is visible during this pause.
        yield return new WaitForSeconds(1f);

        var camera = Camera.main.GetComponent<moveCamera>();
        camera.DoShake(0.09f);
        GameObject explode = (GameObject)Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
        explode.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "ships";
        explode.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 3;
        explode.GetComponent<ParticleSystem>().startColor = Color.green;

        Vector3 explosionPos = transform.position;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(explosionPos, radius);
        foreach (Collider2D hit in colliders)
        {
            if (hit && hit.GetComponent<Rigidbody2D>())
            {
                // Each matched object has its life set to 0 on whichever of the four health
                // scripts it carries; bosspiece then handles the death in its own life check.
                if (hit.gameObject.tag == "enemy" || hit.gameObject.tag == "bosspiece")
                {
                    Vector3 dir = hit.transform.position - explosionPos;
                    enemy enemyScript = hit.gameObject.GetComponent<enemy>();
                    bosspiece pieceScript = hit.gameObject.GetComponent<bosspiece>();
                    spiderbosspiece pieceScript2 = hit.gameObject.GetComponent<spiderbosspiece>();
                    hecticbosspiece pieceScript3 = hit.gameObject.GetComponent<hecticbosspiece>();
                    if (enemyScript != null)
                    {
                        enemyScript.life = 0;
                    }
                    if (pieceScript != null)
                    {
                        pieceScript.life = 0;
                    }
                    if (pieceScript2 != null)
                    {
                        pieceScript2.life = 0;
                    }
                    if (pieceScript3 != null)
                    {
                        pieceScript3.life = 0;
                    }
                    // Force falls off linearly with distance: a hit 5 units away gets 1 - 5/10 =
                    // 0.5, so a push of 600 × 0.5 = 300 along the direction away from the blast.
                    float wearoff = 1 - (dir.magnitude / radius);
                    hit.GetComponent<Rigidbody2D>().AddForce(dir.normalized * power * wearoff);
                }
            }
        }
        GameObject.FindGameObjectWithTag("player").GetComponent<playershipbehaviour>().explodeAudio.Play();
        Destroy(gameObject);
    }
}
