/*
 * Drives the remove-ads purchase screen, which shows a loading overlay and dimmed buttons until
 * the in-app controller reports the store ready, then shows the product price. Buy and restore
 * presses start coroutines that call the controller, poll its purchaseInProgress flag every frame,
 * and then swap the overlay's content for a success or error message depending on its error field.
 * A successful buy removes the buy button and tells the summary interface. Each frame the selected
 * button's text turns green and the other listed buttons' text turns white.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class removeadsinterface : MonoBehaviour {

	public GameObject priceLabel;
	public GameObject buyButton;
	public GameObject restoreButton;
	public GameObject backButton;
	
	public GameObject loadingPrefab;
	private GameObject loading;
	
	private List<GameObject> selectableButtons = new List<GameObject>();
	
	private GameObject eventSystem;
	
	private summaryinterface summaryui;
	
	public inappcontroller purchaser;
	
	private void Start() {
		
		purchaser = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<inappcontroller>();
		eventSystem = GameObject.FindGameObjectWithTag("eventsystem");
		
		summaryui = GameObject.FindGameObjectWithTag("summaryinterface").GetComponent<summaryinterface>();
		
		// Destroy takes effect at the end of the frame, so the setButtonsUp call made inside this
		// Start still sees the restore button and adds it to selectableButtons.
		Destroy(restoreButton);
		
		StartCoroutine(waitingForPurchaser());
	}
	
	/// <summary>
	/// Sets interactability and dims the text to half alpha when disabled or full alpha when
	/// enabled, adding each existing button to the highlight list once; each step checks for null
	/// because either button may already be destroyed.
	/// </summary>
	private void setButtonsUp(bool enabled) {
		
		if(buyButton != null)
		{
			buyButton.GetComponent<Button>().interactable = enabled;
		}
		if(restoreButton != null)
		{
			restoreButton.GetComponent<Button>().interactable = enabled;
		}
		
		if(buyButton != null && !selectableButtons.Contains(buyButton))
		{
			selectableButtons.Add(buyButton);
		}
		if(restoreButton != null && !selectableButtons.Contains(restoreButton))
		{
			selectableButtons.Add(restoreButton);
		}
		
		if(enabled)
		{
			if(buyButton != null)
			{
				setTextAlpha(buyButton, 1);
			}
			if(restoreButton != null)
			{
				setTextAlpha(restoreButton, 1);
			}
		}
		else
		{
			if(buyButton != null)
			{
				setTextAlpha(buyButton, 0.5f);
			}
			if(restoreButton != null)
			{
				setTextAlpha(restoreButton, 0.5f);
			}
		}
		
		
	}
	
	private void setTextAlpha(GameObject button, float alpha)
	{
		Text text = button.GetComponentInChildren<Text>();
		text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
	}
	
	private IEnumerator waitingForPurchaser()
	{
		priceLabel.GetComponent<Text>().text = string.Empty;
		
		showLoading();
		
		setButtonsUp(false);
		
		// Polls once per frame, keeping the overlay up and the price blank until storeReady
		// becomes true.
		while(purchaser.storeReady == false)
		{
			yield return null;
		}
		
		priceLabel.GetComponent<Text>().text = purchaser.getPriceForProduct("removeads");
		
		hideLoading();
		
		setButtonsUp(true);
	}
	
	private void showLoading()
	{
		// A new overlay is created each time; while one is on screen the non-null loading field
		// blocks further buy or restore presses, until hide() fades it out and destroys it.
		loading = Instantiate(loadingPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		loading.transform.SetParent(transform.gameObject.transform,false);
		loading.GetComponent<loadingui>().showAsLoading();
	}
	
	private void hideLoading()
	{
		loading.GetComponent<loadingui>().hide();
	}
	
	private void Update() {
		processTvosControls();
	}
	
	private void processTvosControls()
	{
		GameObject selected = eventSystem.GetComponent<EventSystem>().currentSelectedGameObject;
		if(selected != null)
		{
			Text selectedText = selected.GetComponentInChildren<Text>();
			if(selectedText != null)
			{
				selectedText.color = Color.green;
			}
			foreach(GameObject button in selectableButtons)
			{
				
				// Buttons destroyed at start or after a purchase stay in the list and compare
				// equal to null, so they are skipped.
				if(button == null)
				{
					continue;
				}
				
				if(button != selected)
				{
					button.GetComponentInChildren<Text>().color = Color.white;
				}
				
			}
		}
	}
	
	// Clicking back button
	public void backButtonPushed() {
		
		StartCoroutine(buttonPushed(backButton));
		// The summary interface is told at once, without waiting for the button animation
		// coroutine to finish.
		summaryui.backPushedFromObject(gameObject);
	}
	
	public void buyButtonPushed()
	{
		
		// An overlay still on screen makes this return; once it has faded out and been destroyed,
		// the next purchase goes through.
		if(loading != null)
		{
			return;
		}
		
		StartCoroutine(buyRemoveAds());
		
		
	}
	
	public void restoreButtonPushed()
	{
		if(loading != null)
		{
			return;
		}
		
		StartCoroutine(triggerRestore());
	}
	
	private IEnumerator buyRemoveAds()
	{
		// The purchase is requested before the overlay appears; the loop then waits frame by frame
		// for purchaseInProgress to clear, and a null error afterwards counts as success.
		purchaser.buyProduct("removeads");
		
		showLoading();
		setButtonsUp(false);
		
		while(purchaser.purchaseInProgress)
		{
			
			yield return null;
		}
		
		setButtonsUp(true);
		
		if(purchaser.error == null)
		{
			// The buy button is removed so it can no longer be pressed, and the message goes onto
			// the overlay that is still on screen.
			Destroy(buyButton);
			loading.GetComponent<loadingui>().changeToText("Purchase Successful\nAds will no longer appear.",3);
			
			summaryui.removeAdsHasBeenBought();
		}
		else
		{
			loading.GetComponent<loadingui>().changeToText("Purchase Error\n" + purchaser.error,3);
		}
	}
	
	private IEnumerator triggerRestore()
	{
		purchaser.restorePurchases();
		
		showLoading();
		setButtonsUp(false);
		
		while(purchaser.purchaseInProgress)
		{
			
			yield return null;
		}
		
		setButtonsUp(true);
		
		if(purchaser.error == null)
		{
			// A successful restore removes the buy button, just as a successful purchase does.
			Destroy(buyButton);
			
			loading.GetComponent<loadingui>().changeToText("In app purchases have\nbeen restored",3);
		}
		else
		{
			loading.GetComponent<loadingui>().changeToText("Restore Error\n" + purchaser.error,3);
		}
	}
	
	private IEnumerator buttonPushed(GameObject button) {
		//Animate & change colour of text button
		
		Text text = button.GetComponentInChildren<Text>();
		text.color = Color.green;
		bool gettingSmaller = true;
		
		Vector3 originalScale = text.transform.localScale;
		
		// Runs for ten frames: the text shrinks by 0.02 per frame for progress 0 to 5, since the
		// flag flips only after the sixth shrink, then grows for 6 to 9. From 1.0 it goes down to
		// 0.88 and back up only to 0.96, so originalScale is restored afterwards.
		for(int progress = 0; progress < 10; progress++)
		{
			if(gettingSmaller)
			{
				text.transform.localScale = new Vector3(text.transform.localScale.x - 0.02f, text.transform.localScale.y - 0.02f, text.transform.localScale.z);
				if(progress == 5)
				{
					gettingSmaller = false;
				}
			}
			else
			{
				text.transform.localScale = new Vector3(text.transform.localScale.x + 0.02f, text.transform.localScale.y + 0.02f, text.transform.localScale.z);
			}
			yield return null;
			
		}
		
		text.transform.localScale = originalScale;
		
		text.color = Color.white;
		
	}
	
}
