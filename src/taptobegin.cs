/*
 * Title screen controller. On start it makes sure an unlock manager exists, creating one from a
 * prefab if none is tagged in the scene, and plays its menu music from 5 seconds in unless muted.
 * The first new touch slides the three titles off the top and this object off the bottom, then
 * after 1.2 seconds spawns the loading prefab and loads the game scene.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System.Collections;

public class taptobegin : MonoBehaviour {

    public GameObject title1;
    public GameObject title2;
    public GameObject title3;
    public GameObject loadingPrefab;
    public GameObject unlockPrefab;

    private bool loading = false;

    void Start() {
        GameObject unlockManager = GameObject.FindGameObjectWithTag("unlockmanager");
        if (unlockManager == null) {
            unlockManager = Instantiate(unlockPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        }
        unlockmanager manager = unlockManager.GetComponent<unlockmanager>();
        // The start offset is set even when muted, before the mute check returns.
        manager.menuMusic.time = 5.0f;
        int muteCheck = PlayerPrefs.GetInt("mute");
        if (muteCheck == 1) {
            return;
        }
        manager.menuMusic.Play();
    }
    
    // Update is called once per frame
    void Update () {
        // loading is set in the coroutine's first synchronous step, so touches in later frames
        // can't start a second fade.
        if (Input.touchCount > 0 && !loading) {
        foreach (Touch touch in Input.touches) {
            if (touch.phase == TouchPhase.Began) {
                StartCoroutine(fadeOut());
                break;
            }
          }
        }
    }

    IEnumerator fadeOut() {
        loading = true;
        StartCoroutine(fadeOutGameObject(title1, true));
        StartCoroutine(fadeOutGameObject(title2, true));
        StartCoroutine(fadeOutGameObject(title3, true));
        StartCoroutine(fadeOutGameObject(gameObject, false));
        yield return new WaitForSeconds(1.2f);
        Instantiate(loadingPrefab, Vector3.zero, Quaternion.identity);
        SceneManager.LoadScene("gamescene");
    }

    /// <summary>
    /// Moves toward the horizontal centre at viewport y 1.2 (up) or −0.2 (down), 0.5 world units
    /// per frame, stopping once the object's y passes the target.
    /// </summary>
    IEnumerator fadeOutGameObject(GameObject titleObject, bool up) {
        float pos = 1.2f;
        if (!up) {
            pos = -0.2f;
        }
        Vector3 newPosition = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, pos, 0.0f));
        if (up) {
            while (titleObject.transform.position.y < newPosition.y) {
                yield return null;
                titleObject.transform.position = Vector3.MoveTowards(titleObject.transform.position, newPosition, 0.5f);
            }
        } else {
            while (titleObject.transform.position.y > newPosition.y) {
                yield return null;
                titleObject.transform.position = Vector3.MoveTowards(titleObject.transform.position, newPosition, 0.5f);
            }
        }
    }

}
