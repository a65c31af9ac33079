/*
 * Drives the main camera: on start it finds the "player"-tagged object, stops the unlockmanager's
 * menu music, sorts its own AudioSources into driveSong and bossSong, and starts driveSong 14
 * seconds in unless the "mute" pref is 1. Each frame it eases its x toward the player's while that
 * player's life is above zero. It then applies any shake started by DoShake, which saves the
 * current pose and lets the intensity decay until the pose is restored.
 */
using UnityEngine;

//Attach this script to the main camera. It follows the player, shakes on explosions and plays the music.
public class moveCamera : MonoBehaviour
{
    private GameObject player;
    public bool Shaking;
    private float ShakeDecay;
    private float ShakeIntensity;
    private Vector3 OriginalPos;
    private Quaternion OriginalRot;
    public AudioSource driveSong;
    public AudioSource bossSong;
    private Vector3 cameraVelocity = Vector3.zero;
    private float dampTime = 0.3f;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("player");
        setupAudio();

        //only play music if mute is off.
        int mute = PlayerPrefs.GetInt("mute");
        if (mute == 1)
        {
            return;
        }

        driveSong.time = 14.0f;
        driveSong.Play();
    }

    void setupAudio()
    {
        //stop the menu music
        unlockmanager unlocker = GameObject.FindGameObjectWithTag("unlockmanager").GetComponent<unlockmanager>();
        unlocker.menuMusic.Stop();
        unlocker.menuMusic.time = 5.0f;

        //setup songs
        AudioSource[] srcs = GetComponents<AudioSource>();
        foreach (AudioSource audioSrc in srcs)
        {
            // Any source whose clip is not named "shadows" becomes bossSong, so with more than two
            // sources the last non-"shadows" one wins.
            if (audioSrc.clip.name == "shadows")
            {
                driveSong = audioSrc;
            }
            else
            {
                bossSong = audioSrc;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        //follow the player horizontally while alive.
        if (player != null && player.GetComponent<playershipbehaviour>().life > 0)
        {
            Vector3 delta = new Vector3(player.transform.position.x - this.transform.position.x, 0.0f, 0.0f);
            // Moving right is allowed only while x is under 6 and moving left only while x is over
            // -8, so following stops near those bounds. One SmoothDamp step may carry it slightly
            // past them.
            if ((delta.x > 0.0f && this.transform.position.x < 6.0f) || (delta.x < 0.0f && this.transform.position.x > -8.0f))
            {
                Vector3 destination = this.transform.position + delta;
                this.transform.position = Vector3.SmoothDamp(this.transform.position, destination, ref cameraVelocity, dampTime);
            }
        }

        //shake
        if (ShakeIntensity > 0.0f)
        {
            // Position is rebuilt from OriginalPos every frame, so any follow movement made above
            // is overwritten for the whole shake.
            this.transform.position = OriginalPos + Random.insideUnitSphere * ShakeIntensity;
            this.transform.rotation = new Quaternion(OriginalRot.x + Random.Range(-ShakeIntensity, ShakeIntensity) * 0.2f,
                                                     OriginalRot.y + Random.Range(-ShakeIntensity, ShakeIntensity) * 0.2f,
                                                     OriginalRot.z,
                                                     OriginalRot.w);
            // With the 0.005 decay set in DoShake, an intensity of 0.05 shakes for about 10 frames
            // before the else branch restores the saved pose.
            ShakeIntensity -= ShakeDecay;
        }
        else if (Shaking)
        {
            this.transform.position = OriginalPos;
            this.transform.rotation = OriginalRot;
            Shaking = false;
            ShakeIntensity = 0.0f;
        }
    }

    public void DoShake(float intensity)
    {
        // Calls made while a shake is running are ignored, so a stronger shake cannot replace a
        // weaker one.
        if (!Shaking)
        {
            OriginalPos = this.transform.position;
            OriginalRot = this.transform.rotation;
            ShakeIntensity = intensity;
            ShakeDecay = 0.005f;
            Shaking = true;
        }
    }
}
