/*
 * Runs the pause panel. Opening it stops play by clearing Game_Manager.isGamePlaying and setting
 * Time.timeScale to zero, pauses the music, and matches the sound, music and control buttons to
 * PlayerPrefs. Closing plays the out animations, then after one second of real time restores play
 * and music and applies the control layout through NGUI_Manager.ChangeControl. The waits use
 * CoroutineUtilities.WaitForRealTime because scaled time is frozen while paused. Each toggle
 * button flips a PlayerPrefs value between 0 and 1 and then refreshes its icon.
 */
using UnityEngine;
using System.Collections;

public class PauseMenu : MonoBehaviour {

    public UIButton soundButton;
    public UIButton musicButton;
    public UIButton swipeButton;

    public Texture2D RightUpButton;
    public Texture2D LeftUpButton;

    public UILabel keysLabel;
    public UILabel swipeLabel;

    public NGUI_Manager _nguiManager;

    public GameObject _demoScene;
    public PlayAnimation animationPlay;
    public PlayAnimation animationPlayForHeader;

    void Start()
    {
    }

    public void ActiaveObject()
    {
        // The demo scene object is hidden on every call, even when the return below leaves the
        // menu closed.
        if(_demoScene)
        {
            _demoScene.SetActive(false);
        }

        // Returns when play is already stopped, so a second press does not run the opening steps
        // again.
        if (!Game_Manager.isGamePlaying)
            return;

        Game_Manager.isGamePlaying = false;
        Time.timeScale = 0f;


        gameObject.SetActive(true);

        if (animationPlay != null)
        {
            animationPlayForHeader.AnimationPlay(0);
        }

        BackgroundSound.PauseMusic();



        SetMusicButton();
        SetSoundButton();
        SetControlButton();


        // The box animation starts 0.2 s of real time after the header animation.
        StartCoroutine("BoxAnimationPlay");
    }

    public IEnumerator BoxAnimationPlay()
    {
        yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(0.2f));
        if (animationPlay != null)
        {
            animationPlay.AnimationPlay(0);
        }
    }


    public void DeactivateObject()
    {
        if (animationPlay != null)
        {
            animationPlay.AnimationPlay(1);
            animationPlayForHeader.AnimationPlay(1);
        }
        StartCoroutine("DisableObject");
    }

    public IEnumerator DisableObject()
    {

        // The wait runs in real time because timeScale is still 0 here; this gives the closing
        // animations time to finish.
        yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(1f));

        Game_Manager.isGamePlaying = true;
        Time.timeScale = 1f;

        gameObject.SetActive(false);


        BackgroundSound.PlayMusic();

        _nguiManager.ChangeControl();

        if (_demoScene)
        {
            _demoScene.SetActive(true);
        }
    }


    public void ResumeButton()
    {
        DeactivateObject();
    }

    public void RestartButton()
    {
        // DeactivateObject only starts a coroutine, so the scene reload below happens in this same
        // call, before that coroutine's one-second wait ends.
        DeactivateObject();
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void SoundButton()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            PlayerPrefs.SetInt("Sound", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 1);
        }

        SetSoundButton();

    }

    private void SetSoundButton()
    {
        // Child 0 of the button is hidden while sound is on and shown when it is 0; a missing key
        // counts as on.
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            soundButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            soundButton.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void MusicButton()
    {
        if (PlayerPrefs.GetInt("Music", 1) == 1)
        {
            PlayerPrefs.SetInt("Music", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Music", 1);
        }

        SetMusicButton();
    }

    private void SetMusicButton()
    {
        if (PlayerPrefs.GetInt("Music", 1) == 1)
        {
            musicButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            musicButton.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void ChanageControlButton()
    {
        if (PlayerPrefs.GetInt("Control", 0) == 0)
        {
            PlayerPrefs.SetInt("Control", 1);

        }
        else
        {
            PlayerPrefs.SetInt("Control", 0);
        }

        SetControlButton();
    }

    /// <summary>
    /// A value of 1 shows the RightUpButton texture and lifts keysLabel to y 10; any other value
    /// shows LeftUpButton and lifts swipeLabel instead. The x positions of both labels are kept.
    /// </summary>
    private void SetControlButton()
    {
        if (PlayerPrefs.GetInt("Control", 1) == 1)
        {
            swipeButton.GetComponent<UITexture>().mainTexture = RightUpButton;
            keysLabel.transform.localPosition = new Vector3(keysLabel.transform.localPosition.x, 10, 0);
            swipeLabel.transform.localPosition = new Vector3(swipeLabel.transform.localPosition.x, 0, 0);
        }
        else
        {
            swipeButton.GetComponent<UITexture>().mainTexture = LeftUpButton;
            keysLabel.transform.localPosition = new Vector3(keysLabel.transform.localPosition.x, 0, 0);
            swipeLabel.transform.localPosition = new Vector3(swipeLabel.transform.localPosition.x, 10, 0);
        }
    }

    public void MainMenuButton()
    {
        _nguiManager.ShowMenu();
    }

    public void BackButton()
    {
        DeactivateObject();
    }

    void Update()
    {
        // Update runs only while the panel is active, so Escape closes the menu through the same
        // path as the Back button.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackButton();
        }
    }
}
