/*
 * Builds and updates the in-game HUD on the canvas this component sits on: score, combo counter
 * and bar, special-item indicator, pause button, hearts and an optional boss health bar. Start
 * creates the fixed widgets in a set order, and the gameplay code then pushes values in through
 * the public setters. Combo milestones and the first few tutorial runs spawn short-lived objects
 * that coroutines animate and then destroy. On game end it builds the continue and restart
 * buttons, and Update keeps the selected one green for controller navigation. The continue flow
 * reads the "showAd" and "removeads" PlayerPrefs flags to decide between an immediate respawn and
 * a rewarded ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class uicontroller : MonoBehaviour {

	public GameObject pauseInterfacePrefab;
	public GameObject heartPrefab;
	public GameObject scoreLabelPrefab;
	public GameObject bossHealthBarPrefab;
	public GameObject comboBarPrefab;
	public GameObject comboLabelPrefab;
	public GameObject specialLabelPrefab;
	public GameObject continueTextPrefab;
	public GameObject continueButtonPrefab;
	public GameObject startButtonPrefab;
	public GameObject specialImagePrefab;
	public GameObject pauseButtonPrefab;

	public GameObject dragTutorial;
	public GameObject tapTutorial;

	public GameObject madeComboTextPrefab;

	GameObject bossHealthBar;
	GameObject scoreLabel;
	GameObject comboBar;
	GameObject comboLabel;
	GameObject specialLabel;
	GameObject specialImage;

	GameObject continueButton;
	GameObject startButton;
	public GameObject continueText;
	GameObject pauseButton;

	Canvas theCanvas;
	/// <summary>
	/// Anchored position of the first heart; later hearts are offset to the right of it by
	/// widthModifier each.
	/// </summary>
	Vector2 startingVector;
	float widthModifier;

	GameObject eventSystem;

	/// <summary>
	/// Stays null until the pause interface is opened; processTvosControls checks it so the Pause
	/// button cannot open a second copy.
	/// </summary>
	public GameObject pausedInterface;

	/// <summary>
	/// Kept in the order they were added, so removeHeart always takes the most recently added
	/// heart.
	/// </summary>
	List<GameObject> hearts = new List<GameObject>();
	/// <summary>
	/// Buttons whose labels processTvosControls recolours; destroyed entries stay in the list and
	/// are skipped.
	/// </summary>
	List<GameObject> selectableButtons = new List<GameObject>();

	// Use this for initialization
	void Start () {
		eventSystem = GameObject.FindGameObjectWithTag ("eventsystem");
		startingVector = new Vector2 (100, -20);
		widthModifier = 30;
		theCanvas = this.gameObject.GetComponent<Canvas> ();
		// Order matters: addSpecialLabel reads the combo bar's position and addSpecialImage reads
		// the special label's position, so both must be created before the one that depends on
		// them.
		setupScoreLabel ();
		setupComboLabel ();
		addComboBar ();
		addSpecialLabel ();
		addSpecialImage ();
		addPauseButton ();
		// GetInt returns 0 when the key is missing, so a fresh install shows the tutorial; the
		// counter is bumped each run, giving runs with stored values 0 through 4, five in all.
		int playerModeCount = PlayerPrefs.GetInt ("tutorial");
		if (playerModeCount < 5) {
			//this is the tutorial..
			int newModeCount = PlayerPrefs.GetInt ("tutorial");
			newModeCount++;
			PlayerPrefs.SetInt ("tutorial", newModeCount);
			PlayerPrefs.Save ();
			addTutorial ();
		}
	}

	public void addTutorial(){
		Vector3 dragLocation = Camera.main.ViewportToWorldPoint (new Vector3 (0.05f, 0.5f, 0));
		GameObject drag = Instantiate (dragTutorial, new Vector3 (dragLocation.x, 0), Quaternion.identity)
			as GameObject;
		Vector3 tapLocation = Camera.main.ViewportToWorldPoint (new Vector3 (0.75f, 0.5f, 0));
		GameObject tap = Instantiate (tapTutorial, new Vector3 (tapLocation.x, 0), Quaternion.identity)
			as GameObject;
		StartCoroutine(fadeTutorial(drag,tap));
	}
	/// <summary>
	/// Lowers alpha by 0.003 per frame on the drag sprite, the tap sprite and the tap's first
	/// child, which is about 334 frames from full opacity. Only the drag sprite's alpha ends the
	/// loop, and both objects are destroyed afterwards.
	/// </summary>
	IEnumerator fadeTutorial(GameObject drag,GameObject tap){
		SpriteRenderer dragSprite = drag.GetComponent<SpriteRenderer> ();
		SpriteRenderer tapSprite = tap.GetComponent<SpriteRenderer> ();
		SpriteRenderer specialSprite = tap.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ();
		while (dragSprite.color.a > 0) {
			dragSprite.color = new Color (dragSprite.color.r, dragSprite.color.g, dragSprite.color.b, dragSprite.color.a - 0.003f);
			tapSprite.color = new Color (tapSprite.color.r, tapSprite.color.g, tapSprite.color.b, tapSprite.color.a - 0.003f);
			specialSprite.color = new Color (specialSprite.color.r, specialSprite.color.g, specialSprite.color.b, specialSprite.color.a - 0.003f);
			yield return null;
		}
		Destroy (drag);
		Destroy (tap);
	}
	public void addPauseButton(){
		pauseButton = (GameObject)Instantiate (pauseButtonPrefab, Vector2.zero, Quaternion.identity);
		pauseButton.transform.SetParent (this.gameObject.transform, false);
		RectTransform scorerect = pauseButton.GetComponent<RectTransform> ();
		// Anchored positions here and in the other setup methods are relative to each prefab's own
		// anchors.
		scorerect.anchoredPosition = new Vector2 (35, -20);

		Button btn = pauseButton.GetComponent<Button> ();
		btn.onClick.AddListener (() => {
			pausePushed();
		});
	}

	/// <summary>
	/// Must be called before setBossHealthPercentage, which uses the bar this creates; the bar
	/// starts full.
	/// </summary>
	public void addBossHealthBar(){
		bossHealthBar = (GameObject)Instantiate (bossHealthBarPrefab, Vector2.zero, Quaternion.identity);
		bossHealthBar.transform.SetParent (this.gameObject.transform, false);
		RectTransform scorerect = bossHealthBar.GetComponent<RectTransform> ();
		scorerect.anchoredPosition = new Vector2 (0, 20);
		bossHealthBar.GetComponent<Image> ().fillAmount = 1;
	}

	/// <summary>
	/// Expects a 0–1 fraction, the range Image.fillAmount uses.
	/// </summary>
	public void setBossHealthPercentage(float percentage){
		bossHealthBar.GetComponent<Image> ().fillAmount = percentage;
	}

	public void setupScoreLabel(){
		scoreLabel = (GameObject)Instantiate (scoreLabelPrefab, Vector2.zero, Quaternion.identity);
		scoreLabel.transform.SetParent (this.gameObject.transform, false);
		RectTransform scorerect = scoreLabel.GetComponent<RectTransform> ();
		scorerect.anchoredPosition = new Vector2 (0, -37);
		scoreLabel.GetComponent<Text> ().text = "0";
	}

	public void setupComboLabel(){
		comboLabel = (GameObject)Instantiate (comboLabelPrefab, Vector2.zero, Quaternion.identity);
		comboLabel.transform.SetParent (this.gameObject.transform, false);
		RectTransform scorerect = comboLabel.GetComponent<RectTransform> ();
		scorerect.anchoredPosition = new Vector2 (-75, -37);
		comboLabel.GetComponent<Text> ().text = "x 1";
	}

	public void addComboBar(){
		comboBar = (GameObject)Instantiate (comboBarPrefab, Vector2.zero, Quaternion.identity);
		comboBar.transform.SetParent (this.gameObject.transform, false);
		RectTransform scorerect = comboBar.GetComponent<RectTransform> ();
		scorerect.anchoredPosition = new Vector2 (-225, -20);
		comboBar.GetComponent<Image> ().fillAmount = 0;
	}

	public void addSpecialLabel(){
		specialLabel = (GameObject)Instantiate (specialLabelPrefab, Vector2.zero, Quaternion.identity);
		specialLabel.transform.SetParent (this.gameObject.transform, false);
		RectTransform scorerect = specialLabel.GetComponent<RectTransform> ();
		// With the combo bar at x = -225 this lands at -325; the special image then goes 35
		// further left, at -360.
		scorerect.anchoredPosition = new Vector2 (comboBar.GetComponent<RectTransform>().anchoredPosition.x - 100, -37);
		specialLabel.GetComponent<Text> ().text = "S";
	}

	public void addSpecialImage(){
		specialImage = (GameObject)Instantiate (specialImagePrefab, Vector2.zero, Quaternion.identity);
		specialImage.transform.SetParent (this.gameObject.transform, false);
		RectTransform scorerect = specialImage.GetComponent<RectTransform> ();
		scorerect.anchoredPosition = new Vector2 (specialLabel.GetComponent<RectTransform>().anchoredPosition.x - 35, -20);
	}

	public void scoreChanged(int score){
		scoreLabel.GetComponent<Text> ().text = ""+score;
	}

	public void comboCountDown(float percentage){
		comboBar.GetComponent<Image> ().fillAmount = percentage;
	}
	/// <summary>
	/// Banners appear only when the combo equals an exact hundred from 100 to 1000; for example,
	/// 150 or 1100 just update the label.
	/// </summary>
	public void comboChanged(int combo){
		comboLabel.GetComponent<Text> ().text = "x " + combo;
		switch (combo) {
		case 100:
			madeComboLabel ("GOOD " + combo + "x COMBO");
			break;
		case 200:
			madeComboLabel ("GREAT " + combo + "x COMBO");
			break;
		case 300:
			madeComboLabel ("AMAZING " + combo + "x COMBO");
			break;
		case 400:
			madeComboLabel ("AWESOME " + combo + "x COMBO");
			break;
		case 500:
			madeComboLabel ("RADICAL " + combo + "x COMBO");
			break;
		case 600:
			madeComboLabel ("INSANE " + combo + "x COMBO");
			break;
		case 700:
			madeComboLabel ("HOLY MOLY " + combo + "x COMBO");
			break;
		case 800:
			madeComboLabel ("CRAZY " + combo + "x COMBO");
			break;
		case 900:
			madeComboLabel ("ALMOST " + combo + "x COMBO");
			break;
		case 1000:
			madeComboLabel ("YOU GOT IT " + combo + "x COMBO");
			break;
		}
	}

	/// <summary>
	/// Each call creates a separate label starting at zero scale, so overlapping milestones stack
	/// rather than replace one another.
	/// </summary>
	public void madeComboLabel(string text){
		GameObject madeComboLabel = (GameObject)Instantiate (madeComboTextPrefab,Vector2.zero, Quaternion.identity);
		madeComboLabel.transform.SetParent (this.gameObject.transform, false);
		RectTransform scorerect = madeComboLabel.GetComponent<RectTransform> ();
		scorerect.anchoredPosition = new Vector2 (0, -75);
		scorerect.localScale = new Vector3 (0, 0, 1);
		madeComboLabel.GetComponent<Text> ().text = text;

		StartCoroutine (madeComboRountine(madeComboLabel));
	}

	/// <summary>
	/// Grows the scale by 0.1 per frame until x reaches 0.8, which takes about eight frames, then
	/// holds for one second before destroying the label.
	/// </summary>
	IEnumerator madeComboRountine(GameObject label){
		
		RectTransform rect = label.GetComponent<RectTransform> ();
		while (rect.localScale.x < 0.8f) {
			rect.localScale = new Vector3 (rect.localScale.x + 0.1f,rect.localScale.y+0.1f,1);
			yield return null;
		}
		yield return new WaitForSeconds (1);
		Destroy (label);
	}

	public void pausePushed(){
		// The pause interface is created in world space and is not parented to this canvas.
		pausedInterface = Instantiate (pauseInterfacePrefab,new Vector3(0,1,0),Quaternion.identity) as GameObject;
	}
	/// <summary>
	/// Zero hides the image and clears the letter. Values 1–6 map to a letter, and any other
	/// nonzero value shows the image with an empty label.
	/// </summary>
	public void specialChanged(int special){
		Image t = specialImage.GetComponent<Image>();
		if (special == 0) {
			t.color = new Color (t.color.r, t.color.g, t.color.b, 0);
		} else {
			t.color = new Color (t.color.r, t.color.g, t.color.b, 1);
		}

		switch (special) {
		case 0:
			specialLabel.GetComponent<Text> ().text = "";
			break;
		case 1:
			specialLabel.GetComponent<Text> ().text = "S";
			break;
		case 2:
			specialLabel.GetComponent<Text> ().text = "R";
			break;
		case 3:
			specialLabel.GetComponent<Text> ().text = "B";
			break;
		case 4:
			specialLabel.GetComponent<Text> ().text = "H";
			break;
		case 5:
			specialLabel.GetComponent<Text> ().text = "T";
			break;
		case 6:
			specialLabel.GetComponent<Text> ().text = "D";
			break;
		default:
			specialLabel.GetComponent<Text> ().text = "";
			break;
		}
	}
	/// <summary>
	/// Requires an object tagged "player" with playershipbehaviour. With no continues left, only a
	/// centred green END button is shown; otherwise YES sits at x = -120 and the restart button at
	/// x = 120.
	/// </summary>
	public void gameEnded(){
		playershipbehaviour player = GameObject.FindGameObjectWithTag ("player").GetComponent<playershipbehaviour> ();
		continueText = (GameObject)Instantiate (continueTextPrefab,Vector2.zero, Quaternion.identity);
		continueText.transform.SetParent (this.gameObject.transform, false);
		RectTransform textRect = continueText.GetComponent<RectTransform> ();
		textRect.anchoredPosition = new Vector2 (0, 180);
		if (player.continues == 0) {
			continueText.GetComponent<Text> ().text = "NO CONTINUES";
		}
		if (player.continues > 0) {
			continueButton = (GameObject)Instantiate (continueButtonPrefab,Vector2.zero, Quaternion.identity);
			continueButton.transform.SetParent (this.gameObject.transform, false);
			RectTransform continuerect = continueButton.GetComponent<RectTransform> ();
			continuerect.anchoredPosition = new Vector2 (-120, 111);
			Button btn = continueButton.GetComponent<Button> ();
			btn.onClick.AddListener (() => {
				continuePushed();
			});

			selectableButtons.Add (continueButton);

			int adPopup = PlayerPrefs.GetInt ("showAd");
			int adRemove = PlayerPrefs.GetInt("removeads");
			// The "( AD )" hint appears only when an ad would actually be requested, which
			// continuePushed decides with the same two flags.
			if (adPopup > 0 && adRemove == 0) {
				continueButton.GetComponentInChildren<Text> ().text = "YES\n( AD )"; 
			} else {
				continueButton.GetComponentInChildren<Text> ().text = "YES"; 
			}
		}

		startButton = (GameObject)Instantiate (startButtonPrefab,Vector2.zero, Quaternion.identity);
		startButton.transform.SetParent (this.gameObject.transform, false);

		RectTransform restartrect = startButton.GetComponent<RectTransform> ();
		restartrect.anchoredPosition = new Vector2 (120, 111);

		Button btn2 = startButton.GetComponent<Button> ();
		btn2.onClick.AddListener (() => {
			restartPushed();
		});

		if (player.continues == 0) {
			restartrect.anchoredPosition = new Vector2 (0, 111);
			startButton.GetComponentInChildren<Text> ().text = "END";
			startButton.GetComponentInChildren<Text> ().color = Color.green;
		}
		selectableButtons .Add (startButton);

		// Preselecting the start button gives controller navigation a starting point;
		// processTvosControls then highlights it.
		eventSystem.GetComponent<EventSystem> ().SetSelectedGameObject (startButton);
	}

	/// <summary>
	/// Hearts are spaced by widthModifier times the current count, so the first three sit at x =
	/// 100, 130 and 160.
	/// </summary>
	public void addHeart(){
		GameObject heart = (GameObject)Instantiate (heartPrefab, Vector2.zero, Quaternion.identity);
		heart.transform.SetParent (this.gameObject.transform, false);
		RectTransform scorerect = heart.GetComponent<RectTransform> ();
		float spacing = widthModifier * hearts.Count;
		scorerect.anchoredPosition = new Vector2 (startingVector.x + spacing, -20);
		hearts.Add (heart);
	}

	/// <summary>
	/// Callers must ensure at least one heart exists.
	/// </summary>
	public void removeHeart(){
		GameObject heart = hearts [hearts.Count - 1];
		hearts.Remove (heart);
		Destroy (heart);
	}
	
	// Update is called once per frame
	void Update () {
		processTvosControls ();
	}
	/// <summary>
	/// Runs every frame. The selected object's label turns green, and every other tracked button
	/// resets to white, so only one appears highlighted.
	/// </summary>
	void processTvosControls(){
		if (Input.GetButtonDown ("Pause")) {
			if (pausedInterface == null) {
				pausePushed ();
			}
		}
		GameObject newSelect = eventSystem.GetComponent<EventSystem> ().currentSelectedGameObject;
		if (newSelect != null) {
			Text selectedText = newSelect.GetComponentInChildren<Text> ();
			if (selectedText != null) {
				selectedText.color = Color.green;
			}
			foreach (GameObject button in selectableButtons) {
				// Unity's null check is also true for destroyed objects, which is how buttons
				// removed by continuePushed are skipped.
				if (button == null) {
					continue;
				}
				if (button != newSelect) {
					button.GetComponentInChildren<Text> ().color = Color.white;
				}
			}
		}
	}

	/// <summary>
	/// Both end-game buttons are destroyed first so they cannot be pressed again while an ad or
	/// respawn is pending.
	/// </summary>
	public void continuePushed(){
		continueButton.GetComponentInChildren<Text> ().color = Color.green;
		Destroy (continueButton);
		Destroy (startButton);
		continueText.GetComponent<Text> ().text = "Waiting For AD..";
		int noAds = PlayerPrefs.GetInt ("removeads");
		// With ads removed the continue is granted at once.
		if (noAds == 1) {
			respawnWithContinue ();
			return;
		}
		int adPopup = PlayerPrefs.GetInt ("showAd");
		if (adPopup > 0) {
			// Passes this controller to the ad controller found under the "unlockmanager" tag.
			GameObject.FindGameObjectWithTag ("unlockmanager").GetComponent<adController> ().ShowRewardedAd (this);
		} else {
			// When the flag is still 0 the continue is free, and setting it to 1 sends a later
			// call reaching this point down the ad branch.
			PlayerPrefs.SetInt ("showAd",1);
			respawnWithContinue ();
		}
	}

	public void respawnWithContinue(){
		if (continueText != null) {
			Destroy (continueText);
		}
		playershipbehaviour player = GameObject.FindGameObjectWithTag ("player").GetComponent<playershipbehaviour> ();
		// Spends one continue before resuming the game.
		player.continues -= 1;
		player.continueGame();
	}
	public void restartPushed(){
		startButton.GetComponentInChildren<Text> ().color = Color.green;
		playershipbehaviour player = GameObject.FindGameObjectWithTag ("player").GetComponent<playershipbehaviour> ();
		// Stores the final score in PlayerPrefs before the "summary" scene loads.
		PlayerPrefs.SetInt ("score",player.score);
		SceneManager.LoadScene ("summary");
	}
}
