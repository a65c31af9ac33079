using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Overlay for the purchase screens: shows a loading text, or a message for a few seconds, and on
/// hide() fades out and destroys itself, so the screens' loading field is null again.
/// </summary>
public class loadingui : MonoBehaviour
{
    public GameObject loadingText;
    public CanvasGroup groupControl;

    public void showAsLoading()
    {
        groupControl.alpha = 1;
        loadingText.GetComponent<Text>().text = "Loading..";
    }

    public void hide()
    {
        StartCoroutine(hidePanel());
    }

    public void changeToText(string text, int seconds)
    {
        StartCoroutine(showText(text, seconds));
    }

    private IEnumerator showText(string text, int seconds)
    {
        groupControl.alpha = 1;
        loadingText.GetComponent<Text>().text = text;
        yield return new WaitForSeconds(seconds);
        hide();
    }

    private IEnumerator hidePanel()
    {
        // Same fade as unlockpanel: 0.03 per frame, then the overlay is removed.
        while (groupControl.alpha > 0)
        {
            groupControl.alpha -= 0.03f;
            yield return null;
        }
        Destroy(gameObject);
    }
}
