/*
 * Builds one row per unlockable in a scrolling content view. Once the in-app purchase controller
 * reports its store ready, it writes prices onto rows that are still locked and purchasable. Buy
 * and restore requests go to the purchase controller. A coroutine then shows a loading overlay,
 * polls purchaseInProgress, and turns the overlay into a success or error message. The restore
 * button is added to the selectable list, removed again and destroyed during Start. Update
 * highlights whichever button the event system has selected and treats the Pause button as back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class unlockprogressinterface : MonoBehaviour {

    public GameObject prefabUnlockItem;
    public GameObject loadingPrefab;
    private summaryinterface summaryView;
    private unlockmanager unlocker;
    public GameObject contentView;
    public GameObject restoreButton;
    public GameObject backButton;
    private GameObject loading;
    public inappcontroller purchaser;
    /// <summary>
    /// One entry per unlockable, in the order allUnlockables returned them; waitingForPurchaser
    /// walks this list to fill in prices.
    /// </summary>
    private List<unlockItemPanel> panels = new List<unlockItemPanel>();
    public List<GameObject> selectableButtons = new List<GameObject>();
    private GameObject eventSystem;
    // Use this for initialization
    void Start () {
        purchaser = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<inappcontroller>();
        eventSystem = GameObject.FindGameObjectWithTag("eventsystem");
        selectableButtons.Add(backButton);
        selectableButtons.Add(restoreButton);

        selectableButtons.Remove(restoreButton);
        Destroy(restoreButton);
        summaryView = GameObject.FindGameObjectWithTag("summaryinterface").GetComponent<summaryinterface>();
        unlocker = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<unlockmanager>();
        loadAllItems();
        StartCoroutine(waitingForPurchaser());
    }

    /// <summary>
    /// Dims the restore button's label to half alpha while it is disabled. Once the Destroy from
    /// Start has taken effect, Unity's equality reports the button as null and this returns early.
    /// </summary>
    private void setButtonsUp(bool enabled)
    {
        if (restoreButton == null)
            return;

        restoreButton.GetComponent<Button>().interactable = enabled;
        if(enabled)
        {
            setTextAlpha(restoreButton, 1);
        }
        else
        {
            setTextAlpha(restoreButton, 0.5f);
        }
    }

    private void setTextAlpha(GameObject button, float alpha)
    {
        Text text = button.GetComponentInChildren<Text>();
        text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
    }

    /// <summary>
    /// Polls every frame until storeReady, then waits a further half second. It skips rows that are
    /// already unlocked or absent from purchasableUnlockables and labels every other row with its
    /// price.
    /// </summary>
    IEnumerator waitingForPurchaser()
    {
        showLoading();
        setButtonsUp(false);
        while(!purchaser.storeReady)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        hideLoading();

        List<string> purchasables = unlocker.purchasableUnlockables();
        foreach (unlockItemPanel panel in panels)
        {
            if (unlocker.isKeyUnlocked(panel.item))
                continue;

            if (!purchasables.Contains(panel.item))
                continue;

            string price = purchaser.getPriceForProduct(panel.item);
            panel.unlockButton.GetComponentInChildren<Text>().text = "unlock now\n" + price;

        }

        setButtonsUp(true);
    }

    void showLoading()
    {
        loading = Instantiate(loadingPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        // Passing false keeps the overlay's local layout instead of preserving its world position
        // under the new parent.
        loading.transform.SetParent(gameObject.transform, false);
        loading.GetComponent<loadingui>().showAsLoading();
    }

    void hideLoading()
    {
        loading.GetComponent<loadingui>().hide();
    }

    void loadAllItems()
    {
        List<string> items = unlocker.allUnlockables();

        RectTransform transform = contentView.GetComponent<RectTransform>();
        // Each row gets 70 units of height, so 12 unlockables make the content 840 units tall for
        // scrolling.
        transform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, items.Count * 70);
        foreach (string item in items)
        {
            GameObject button = Instantiate (prefabUnlockItem, Vector3.zero, Quaternion.identity) as GameObject;
            button.transform.SetParent (contentView.transform, false);
            button.GetComponent<unlockItemPanel>().item = item;
            // Each row holds a reference back to this interface so its button can call
            // buyButtonPushedForItem.
            button.GetComponent<unlockItemPanel>().unlockInterface = this;
            panels.Add( button.GetComponent<unlockItemPanel>());
            
        }
    }

    public void buyButtonPushedForItem(unlockItemPanel itemPanel)
    {
        // A press is ignored while loading still refers to a live overlay. Because Unity reports
        // destroyed objects as null, presses are accepted again only after that overlay has been
        // destroyed.
        if (loading != null)
            return;

        StartCoroutine(buyProductFromPanel (itemPanel));
    }

    IEnumerator buyProductFromPanel(unlockItemPanel itemPanel)
    {
        // The purchase is started before polling, and the loop waits for purchaseInProgress to
        // fall back to false. After that, a null error means success.
        purchaser.buyProduct(itemPanel.item);
        showLoading();
        setButtonsUp(false);
        while (purchaser.purchaseInProgress)
        {
            yield return null;
        }
        setButtonsUp(true);
        // Moves controller focus to the back button so navigation has a valid target after the
        // purchase finishes.
        eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(backButton);
        if (purchaser.error == null)
        {
            string itemTitle = unlocker.shortTextForItem (itemPanel.item);
            loading.GetComponent<loadingui>().changeToText("Purchase Successful \n" + itemTitle + " is now unlocked", 3);
            // Lets the row update itself as unlocked.
            itemPanel.itemUnlocked();
        }
        else
        {
            loading.GetComponent<loadingui>().changeToText("Purchase Error \n" + purchaser.error, 3);
        }
    }

    public void restoreButtonPushed()
    {
        if (loading != null)
            return;

        StartCoroutine(triggerRestore());
    }

    /// <summary>
    /// Follows the same start, show overlay, poll and report sequence as buyProductFromPanel, but
    /// for restoring earlier purchases.
    /// </summary>
    IEnumerator triggerRestore()
    {
        purchaser.restorePurchases();
        showLoading();
        setButtonsUp(false);
        while (purchaser.purchaseInProgress)
        {
            yield return null;
        }
        setButtonsUp(true);
        if (purchaser.error == null)
        {
            loading.GetComponent<loadingui>().changeToText("In app purchases have\nbeen restored", 3);
        }
        else
        {
            loading.GetComponent<loadingui>().changeToText("Restore Error\n" + purchaser.error, 3);
        }
    }

	// Update is called once per frame
	void Update () {
        processTvosControls();
    }

    /// <summary>
    /// Each frame paints the selected object's label green and every other listed button's label
    /// white. Null entries, such as the destroyed restore button, are skipped.
    /// </summary>
    void processTvosControls()
    {
        if (Input.GetButtonDown("Pause"))
        {
            backPushed();
        }
        GameObject selected = eventSystem.GetComponent<EventSystem>().currentSelectedGameObject;
        if (selected != null)
        {
            Text selectedText = selected.GetComponentInChildren<Text>();
            if (selectedText != null)
            {
                selectedText.color = Color.green;
            }


            foreach (GameObject button in selectableButtons)
            {
                if (button == null)
                    continue;

                if (button == selected)
                    continue;

                Text text = button.GetComponentInChildren<Text>();
                text.color = Color.white;
            }
        }
    }

    public void backPushed()
    {
        StartCoroutine(buttonPushed(backButton));
        // newlyUnlocked is cleared before control is handed back to the summary view.
        unlocker.newlyUnlocked = new List<string>();
        summaryView.backPushedFromObject(gameObject);
    }

    /// <summary>
    /// Plays a short press animation on the button's label and always finishes by restoring its
    /// original scale and a white color.
    /// </summary>
    IEnumerator buttonPushed(GameObject button)
    {
        Text text = button.GetComponentInChildren<Text>();
        text.color = Color.green;
        bool gettingSmaller = true;
        Vector3 originalScale = text.transform.localScale;
        // The label shrinks by 0.02 on passes 0 through 5 and grows on passes 6 through 9. From a
        // scale of 1 it dips to 0.88, ends near 0.96, and the line after the loop resets it
        // exactly.
        for (int i = 0; i < 10; i++)
        {
            if (gettingSmaller)
            {
                text.transform.localScale = new Vector3(text.transform.localScale.x - 0.02f, text.transform.localScale.y - 0.02f, text.transform.localScale.z);
                if (i == 5)
                    gettingSmaller = false;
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
