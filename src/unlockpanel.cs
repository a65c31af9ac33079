/*
 * Fades a panel in through its CanvasGroup as soon as it starts. When hide is called, it fades the
 * panel back out and then destroys its GameObject. The fade-in coroutine is kept in showing so
 * that hide can stop it first.
 */
using UnityEngine;
using System.Collections;


public class unlockpanel : MonoBehaviour
{
    public GameObject unlockText;
    public GameObject unlockImage;
    public GameObject particleObject;
    public CanvasGroup groupControl;
    private Coroutine showing;
    // Use this for initialization
    void Start()
    {
        groupControl.alpha = 0;
        showing = StartCoroutine(show());
    }

    private IEnumerator show()
    {
        while (groupControl.alpha < 1.0f)
        {
            // Each frame adds 0.03, so a fade from 0 takes about 34 frames.
            groupControl.alpha += 0.03f;
            yield return null;
        }
    }

    public void hide()
    {
        if (showing != null)
        {
            StopCoroutine(showing);
        }

        StartCoroutine(hidePanel());
    }

    private IEnumerator hidePanel()
    {
        while (groupControl.alpha > 0)
        {
            groupControl.alpha -= 0.03f;
            yield return null;
        }


        Destroy(gameObject);
    }



    // Update is called once per frame
    void Update()
    {
        
    }
}
