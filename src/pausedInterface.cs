using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement; //Needed for scene manager.
using UnityEngine.EventSystems; //Needed for event system.

//Attach this script to the paused interface. This has settings for music, a touch slider, and a quit button.
public class pausedInterface : MonoBehaviour
{
    private enemySpawner spawner;
    public GameObject musicButton;
    public GameObject continueButton;
    public GameObject quitButton;
    public GameObject touchSlider;
    public GameObject resetSliderButton;
    private GameObject eventSystem;
    private playershipbehaviour shipScript;

    public List<GameObject> selectableButtons = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        eventSystem = GameObject.FindGameObjectWithTag("eventsystem");

        selectableButtons.Add(continueButton);
        selectableButtons.Add(musicButton);
        selectableButtons.Add(quitButton);
        selectableButtons.Add(resetSliderButton);

        shipScript = GameObject.FindGameObjectWithTag("player").GetComponent<playershipbehaviour>();
        // Shows the ship's current sensitivity. This may fire sliderValueChanged, which writes
        // back the same value.
        touchSlider.GetComponent<Slider>().value = shipScript.touchSensitivity;

        // Freezes gameplay. The coroutines here still advance because "yield return null" waits
        // for frames, not scaled time.
        Time.timeScale = 0.0f;
        spawner = GameObject.FindGameObjectWithTag("enemyspawner").GetComponent<enemySpawner>();
        spawner.pauseSpawning = true;

        //see if mute is on.
        int mute = PlayerPrefs.GetInt("mute");
        if (mute == 1)
        {
            musicButton.GetComponentInChildren<Text>().text = "MUSIC OFF";
        }
        else
        {
            musicButton.GetComponentInChildren<Text>().text = "MUSIC ON";
        }
    }

    private void Update()
    {
        processTvosControls();
    }

    /// <summary>
    /// This method changes the text color if we are currently selecting the
    /// button.
    /// </summary>
    private void processTvosControls()
    {
        //Get the current selection
        GameObject currentlySelected
             = eventSystem.GetComponent<EventSystem>().currentSelectedGameObject;

        // Only the selected button turns green. Null entries in selectableButtons are skipped.
        if (currentlySelected != null)
        {
            //Get the button text
            var text = currentlySelected.GetComponentInChildren<Text>();

            //Change color
            if (text != null)
            {
                text.color = Color.green;
            }

            //Restore unselected buttons
            foreach (GameObject wordObj in selectableButtons)
            {
                if (wordObj == null)
                {
                    continue;
                }

                //If this one is not selected, make sure is it tinted white
                if (wordObj != currentlySelected)
                {
                    wordObj.GetComponentInChildren<Text>().color = Color.white;
                }
            }
        }
    }

    //When the music button is pushed, turn mute on or off;
    public void musicButtonPushed()
    {
        // Unmuting plays only the track for the current mode, boss or normal. Muting stops only
        // that same track.
        StartCoroutine(buttonPushed(musicButton));
        int mute = PlayerPrefs.GetInt("mute");
        moveCamera cam = Camera.main.GetComponent<moveCamera>();
        if (mute == 1)
        {
            if (spawner.bossMode)
            {
                cam.bossSong.Play();
            }
            else
            {
                cam.driveSong.Play();
            }
            PlayerPrefs.SetInt("mute", 0);
            musicButton.GetComponentInChildren<Text>().text = "MUSIC ON";
        }
        else
        {
            if (spawner.bossMode)
            {
                cam.bossSong.Stop();
            }
            else
            {
                cam.driveSong.Stop();
            }
            PlayerPrefs.SetInt("mute", 1);
            musicButton.GetComponentInChildren<Text>().text = "MUSIC OFF";
        }
    }

    //when continue button is pushed, fade everything and resume.
    public void continueButtonPushed()
    {
        StartCoroutine(buttonPushed(continueButton));
        // Sensitivity is written to PlayerPrefs only on continue or quit. Moving the slider alone
        // changes just the live ship value.
        PlayerPrefs.SetFloat("touch", shipScript.touchSensitivity);
        StartCoroutine(fadeOut());
    }

    IEnumerator fadeOut()
    {
        CanvasGroup allItems = this.GetComponent<CanvasGroup>();

        // Alpha drops 0.1 per frame, so the fade takes about 10 frames even while timeScale is 0.
        while (allItems.alpha > 0.0f)
        {
            allItems.alpha -= 0.1f;
            yield return null;
        }

        // Gameplay and spawning resume only after the menu has fully faded.
        Time.timeScale = 1;
        spawner.pauseSpawning = false;
        Destroy(this.gameObject);
    }

    public void sliderValueChanged()
    {
        shipScript.touchSensitivity = touchSlider.GetComponent<Slider>().value;
    }

    public void resetSliderButtonPushed()
    {
        // 1.0 is the same default the ship uses when no sensitivity is stored.
        touchSlider.GetComponent<Slider>().value = 1.0f;
        shipScript.touchSensitivity = 1.0f;
    }

    //when Quit button is pushed, go back to title screen.
    public void quitButtonPushed()
    {
        StartCoroutine(buttonPushed(quitButton));
        PlayerPrefs.SetFloat("touch", shipScript.touchSensitivity);
        // timeScale must be restored before loading, otherwise the next scene would start frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene("titlescreen");
    }

    //This code is useful for all buttons.
    IEnumerator buttonPushed(GameObject button)
    {
        Text text = button.GetComponentInChildren<Text>();
        text.color = Color.green;
        bool gettingSmaller = true;

        Vector3 originalScale = text.transform.localScale;

        // Shrinks by 0.02 per frame for i = 0..5 (six frames), then grows for four frames. The net
        // change is -0.04, so the original scale is restored afterwards.
        for (int i = 0; i < 10; ++i)
        {
            if (gettingSmaller)
            {
                text.transform.localScale = new Vector3(text.transform.localScale.x - 0.02f, text.transform.localScale.y - 0.02f, text.transform.localScale.z);

                if (i == 5)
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
