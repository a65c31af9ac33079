/*
 * Drives the end-of-run summary screen. On start it reads the run's score and best from
 * PlayerPrefs, stores any new best, submits the score and fills the labels. It then animates the
 * unlock progress bar from the unlock manager's saved progress toward that progress plus the
 * score. Each time the bar passes the rank's target, the rank rises and the bar restarts from
 * zero, and if locked items remain, one is announced in a timed panel first. Buttons start the
 * next run, slide in the unlocks or remove-ads views, or return to the title screen. Update
 * highlights the selected button and handles Pause.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class summaryinterface : MonoBehaviour {

    private GameObject eventSystem;
    public GameObject prefabLoading;
    public GameObject bestScore;
    public GameObject currentScore;
    public GameObject unlockProgressText;
    public GameObject unlockRankText;
    public GameObject progressImage;
    public GameObject restartButton;
    public GameObject unlockButton;
    public GameObject removeAdButton;
    public GameObject quitButton;
    public GameObject newTextObject;
    public GameObject leaderboardButton;

    public GameObject prefabUnlockPanel;
    public GameObject prefabUnlockExplosion;
    public GameObject ViewUnlocksPrefab;
    public GameObject removeAdsPrefab;
    private unlockmanager unlocker;
    private int best;
    private int score;
    private int scoreProgress;
    private int currentProgress;
    private int currentUnlockAmount;
    private int currentRank;
    /// <summary>
    /// Items still locked, read once from the unlock manager; each announced rank-up removes the
    /// front entry, so they are consumed in order.
    /// </summary>
    private List<string> locked;
    /// <summary>
    /// Buttons whose label colours and interactable state this script manages; entries can later be
    /// destroyed, so every loop over it skips null-equal objects.
    /// </summary>
    private List<GameObject> selectableButtons = new List<GameObject>();
    private Text newText;
    private Coroutine runningScoreAnimation;

    void Start() {
        unlocker = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<unlockmanager>();
        newText = newTextObject.GetComponent<Text>();
        // The "new" label shows only when the unlock manager already holds newly unlocked items;
        // its alpha is switched between 1 and 0 rather than disabling the object.
        if (unlocker.newlyUnlocked.Count > 0) {
            newText.color = new Color(newText.color.r, newText.color.g, newText.color.b, 1.0f);
        } else {
            newText.color = new Color(newText.color.r, newText.color.g, newText.color.b, 0.0f);
        }

        selectableButtons.Add(restartButton);
        selectableButtons.Add(unlockButton);
        // When ads were removed earlier, the remove-ads button is destroyed and kept out of the
        // list, so focus colouring and locking never touch it.
        int adsRemoved = PlayerPrefs.GetInt("removeads");
        if (adsRemoved == 1) {
            Destroy(removeAdButton);
        } else {
            selectableButtons.Add(removeAdButton);
        }
        selectableButtons.Add(quitButton);
        // The leaderboard button is added and then removed again before it is destroyed, so it
        // ends up neither shown nor in the list.
        selectableButtons.Add(leaderboardButton);
        selectableButtons.Remove(leaderboardButton);
        Destroy(leaderboardButton);

        int muteCheck = PlayerPrefs.GetInt("mute");
        if (muteCheck == 0) {
            unlocker.menuMusic.Play();
        }
        eventSystem = GameObject.FindGameObjectWithTag("eventsystem");
        eventSystem.GetComponent<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(restartButton);
        best = PlayerPrefs.GetInt("best");
        score = PlayerPrefs.GetInt("score");
        // A score above the stored best replaces it both for the label and in PlayerPrefs.
        if (score > best) {
            best = score;
            PlayerPrefs.SetInt("best", score);
        }
        unlocker.GetComponent<GameCenterContoller>().submitScore(score);
        bestScore.GetComponent<Text>().text = "BEST : " + best;
        currentScore.GetComponent<Text>().text = "SCORE : " + score;
        // Runs before setNewScore, so the progress, rank and locked list are read from the unlock
        // manager before it is given this score; the coroutine's first frame also runs
        // synchronously here.
        startProgressAnimation();
        unlocker.setNewScore(score);
    }

    void setProgressVariables() {
        currentProgress = unlocker.getCurrentUnlockProgress();
        currentRank = unlocker.currentRank();
        currentUnlockAmount = unlocker.getCurrentUnlockAmount();
        scoreProgress = score;
        locked = unlocker.currentlylocked();
    }

    void startProgressAnimation() {
        setProgressVariables();
        unlockRankText.GetComponent<Text>().text = "unlock progress - Rank " + currentRank;
        setLabels(currentProgress);
        runningScoreAnimation = StartCoroutine(animateProgress());
    }

    /// <summary>
    /// Takes a float so the animation can pass fractional progress: 33.7 of 100 fills 0.337 of the
    /// bar while the text shows the truncated "33/100".
    /// </summary>
    void setLabels(float progressFloat) {
        float progressPercentage = progressFloat / currentUnlockAmount;
        progressImage.GetComponent<Image>().fillAmount = progressPercentage;
        int progressInt = (int)progressFloat;
        unlockProgressText.GetComponent<Text>().text = "" + progressInt + "/" + currentUnlockAmount;
    }

    /// <summary>
    /// Moves the bar from currentProgress toward currentProgress plus the remaining score in steps
    /// sized to take about 60 frames; a rank-up ends this pass and starts a new one for the score
    /// left over.
    /// </summary>
    IEnumerator animateProgress() {
        int newProgress = currentProgress + scoreProgress;
        float changingCurrentProgress = currentProgress;
        float addAmount = scoreProgress / 60.0f;
        // If the score overflows the current rank, the step is sized to fill only the rest of this
        // rank in 60 frames. Example: progress 80 of 100 with score 50 gives 20/60 ≈ 0.33 per
        // frame instead of 50/60.
        if (scoreProgress + currentProgress > currentUnlockAmount) {
            addAmount = currentUnlockAmount - changingCurrentProgress;
            addAmount /= 60.0f;
        }

        bool shouldRunAgain = false;
        // With a score of 0 the target equals the start, so the loop never runs and the bar stays
        // where setLabels put it.
        while (changingCurrentProgress < newProgress) {
            changingCurrentProgress += addAmount;
            setLabels(changingCurrentProgress);
            yield return null;

            // Once the bar passes the rank's target, the part used to finish this rank is
            // subtracted from the remaining score: in the example above, 50 − (100 − 80) leaves
            // 30, which the next pass animates from zero against the next rank's target.
            if (changingCurrentProgress > currentUnlockAmount) {
                scoreProgress = scoreProgress - (currentUnlockAmount - currentProgress);
                currentRank++;
                unlockRankText.GetComponent<Text>().text = "unlock progress - Rank " + currentRank;
                currentUnlockAmount = unlocker.unlockAmountForRank(currentRank);
                currentProgress = 0;
                shouldRunAgain = true;
                break;
            }
        }
        if (shouldRunAgain) {
            // A locked item is announced only while the list still has entries, and the next pass
            // waits for that notification coroutine to finish.
            if (locked.Count > 0) {
                yield return StartCoroutine(unlockNotification());
            }
            runningScoreAnimation = StartCoroutine(animateProgress());
        }
    }

    /// <summary>
    /// Shows the next locked item in a panel under this canvas and hides the progress bar for about
    /// 2.25 seconds, then asks the panel to hide, restores the bar and destroys the panel 0.3
    /// seconds later.
    /// </summary>
    IEnumerator unlockNotification() {
        string newItem = locked[0];
        locked.RemoveAt(0);
        GameObject panel = Instantiate(prefabUnlockPanel, Vector3.zero, Quaternion.identity) as GameObject;
        // Passing false keeps the prefab's local layout instead of preserving its world position
        // under the new parent.
        panel.transform.SetParent(gameObject.transform, false);
        newText.color = new Color(newText.color.r, newText.color.g, newText.color.b, 1.0f);
        unlockpanel panelScript = panel.GetComponent<unlockpanel>();
        panelScript.unlockText.GetComponent<Text>().text = unlocker.shortTextForItem(newItem);
        panelScript.unlockImage.GetComponent<Image>().sprite = unlocker.imageForItem(newItem);
        panelScript.unlockImage.GetComponent<Image>().color = unlocker.colorForItem(newItem);
        panelScript.particleObject.GetComponent<ParticleSystem>().startColor = unlocker.colorForItem(newItem);
        Image progressImageComponent = progressImage.GetComponent<Image>();
        progressImageComponent.color = new Color(progressImageComponent.color.r, 
                                                 progressImageComponent.color.g, 
                                                 progressImageComponent.color.b, 0.0f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(2);
        panel.GetComponent<unlockpanel>().hide();
        progressImageComponent.color = new Color(progressImageComponent.color.r, 
                                                 progressImageComponent.color.g, 
                                                 progressImageComponent.color.b, 1.0f);
        yield return new WaitForSeconds(0.3f);
        Destroy(panel);
    }

    void Update() {
        processTvosControls();
    }

    /// <summary>
    /// Runs every frame: the Pause button quits, and the selected button's label turns green while
    /// every other listed button's label returns to white.
    /// </summary>
    void processTvosControls() {
      if(Input.GetButtonDown("Pause")){
        quitPushed();
      }
      GameObject selected = eventSystem.GetComponent<UnityEngine.EventSystems.EventSystem>().currentSelectedGameObject;
        if (selected != null) {
            Text text = selected.GetComponentInChildren<Text>();
            if (text != null) {
                text.color = Color.green;
            }
            foreach(GameObject obj in selectableButtons){
                // Destroyed buttons, such as the remove-ads button after a purchase, stay in the
                // list but compare equal to null in Unity, so they are skipped.
                if (obj == null) {
                    continue;
                }
                if(obj != selected){
                    obj.GetComponentInChildren<Text>().color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Disables or re-enables every remaining listed button while another view is slid over this
    /// one.
    /// </summary>
    void lockInterface(bool shouldLock) {
        foreach(GameObject obj in selectableButtons){
            if (obj == null) {
                continue;
            }
            if(shouldLock){
                obj.GetComponent<Button>().interactable = false;
            } else {
                obj.GetComponent<Button>().interactable = true;
            }
        }
    }

    /// <summary>
    /// The destroyed button stays in selectableButtons; the null checks in the loops above handle
    /// it.
    /// </summary>
    public void removeAdsHasBeenBought() {
        if (removeAdButton != null) {
            Destroy(removeAdButton);
        }
        
    }


   //button pressed methods
  public void restartPushed() {
     StartCoroutine(buttonPushed(restartButton));
     StartCoroutine(moveCanvasUp());
  }
  /// <summary>
  /// Creates the unlocks view half a screen beyond the right edge (viewport x 1.5) and slides both
  /// panels left; backPushedFromObject reverses this and re-enables the buttons.
  /// </summary>
  public void unlocksPushed() {
    StartCoroutine(buttonPushed(unlockButton));
    lockInterface(true);
    //unlocks viewer
    Vector3 screenPos = Camera.main.ViewportToWorldPoint(new Vector3(1.5f, 0.0f, 0.0f));
    GameObject unlockView = Instantiate(ViewUnlocksPrefab, new Vector3(screenPos.x, 1, 0), Quaternion.identity) as GameObject;
    // Opening the unlocks view hides the "new" label for the rest of this screen.
    newText.color = new Color(newText.color.r, newText.color.g, newText.color.b, 0.0f);
    scrollObjectsLeft(gameObject, unlockView);
  }

  public void backPushedFromObject(GameObject otherView) {
    lockInterface(false);
    scrollObjectsRight(gameObject, otherView);
  }

  public void leaderBoardPushed() {
    StartCoroutine(buttonPushed(leaderboardButton));
    unlocker.GetComponent<GameCenterContoller>().showLeaderBoard();
    
  }

  /// <summary>
  /// Sends this panel to viewport x −0.5, off the left edge, and brings the other view to world x
  /// 0.
  /// </summary>
  void scrollObjectsLeft(GameObject first, GameObject second) {
    Vector3 endPos = Camera.main.ViewportToWorldPoint(new Vector3(-0.5f, 0.0f, 0.0f));
    StartCoroutine(moveObjectToX(first, endPos, 2.4f, false));
    StartCoroutine(moveObjectToX(second, Vector3.zero, 0.6f, false));
    
  }

  /// <summary>
  /// Interpolates x from the starting position to endPos.x over 0.5 seconds, fixing y at 1 and z at
  /// 0; Lerp clamps at 1, so the loop ends on the exact end value, then destroys the object only
  /// when asked.
  /// </summary>
  IEnumerator moveObjectToX(GameObject theObject, Vector3 endPos, float speed, bool destroy) {
    float finishTime = 0.5f;
    float elapsedTime = 0.0f;
    Vector3 firstPosition = theObject.transform.position;
    while (theObject.transform.position.x != endPos.x) {
        yield return null;
        elapsedTime += Time.deltaTime;
        theObject.transform.position = Vector3.Lerp(firstPosition, new Vector3(endPos.x, 1.0f, 0.0f), elapsedTime / finishTime);
    }
    if (destroy) {
      Destroy(theObject);
    }
  }

  /// <summary>
  /// Reverses scrollObjectsLeft: this panel returns to world x 0 while the other view leaves to
  /// viewport x 1.5 and is destroyed.
  /// </summary>
  void scrollObjectsRight(GameObject first, GameObject second) {
    Vector3 endPos = Camera.main.ViewportToWorldPoint(new Vector3(1.5f, 0.0f, 0.0f));
    StartCoroutine(moveObjectToX(first, Vector3.zero, 2.4f, false));
    StartCoroutine(moveObjectToX(second, endPos, 0.6f, true));
    
  }

  /// <summary>
  /// Unlike unlocksPushed, this leaves the buttons interactable while the remove-ads view is shown.
  /// </summary>
  public void removeAdsPushed() {
    StartCoroutine(buttonPushed(removeAdButton));
    Vector3 screenPos = Camera.main.ViewportToWorldPoint(new Vector3(1.5f, 0.0f, 0.0f));
    GameObject unlockView = Instantiate(removeAdsPrefab, new Vector3(screenPos.x, 1, 0), Quaternion.identity) as GameObject;
    scrollObjectsLeft(gameObject, unlockView);
  }

  public void quitPushed() {
      Text text = quitButton.GetComponentInChildren<Text>();
      text.color = Color.green;
      SceneManager.LoadScene("titlescreen");
  }

  /// <summary>
  /// Moves the canvas up 0.5 world units per frame until its y reaches 15, then spawns the loading
  /// prefab and loads the game scene.
  /// </summary>
  IEnumerator moveCanvasUp() {
     while (gameObject.transform.position.y < 15.0f) {
        yield return null;
        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, 
          new Vector3(gameObject.transform.position.x, 15, gameObject.transform.position.z), 0.5f);
     }
    Instantiate(prefabLoading, Vector3.zero, Quaternion.identity);
    SceneManager.LoadScene("gamescene");
  }

  /// <summary>
  /// Pulses the button label over 10 frames: frames 0 to 5 shrink it by 0.02 each (−0.12) and
  /// frames 6 to 9 grow it by 0.02 each (+0.08), after which the saved scale and white colour are
  /// restored.
  /// </summary>
  IEnumerator buttonPushed(GameObject button) {

    Text text = button.GetComponentInChildren<Text>();
    text.color = Color.green;
    bool gettingSmaller = true;
    Vector3 originalScale = text.transform.localScale;
    for (int i = 0; i < 10; i++) {
      if (gettingSmaller) {
          text.transform.localScale = new Vector3(text.transform.localScale.x - 0.02f, text.transform.localScale.y - 0.02f, text.transform.localScale.z);
          if (i == 5) {
            gettingSmaller = false;
          }
      } else {

        text.transform.localScale = new Vector3(text.transform.localScale.x + 0.02f, text.transform.localScale.y + 0.02f, text.transform.localScale.z);
      }
      yield return null;
    }
    text.transform.localScale = originalScale;
    text.color = Color.white;
  }

}
