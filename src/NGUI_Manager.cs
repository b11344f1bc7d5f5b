/*
 * Drives the in-game HUD. It shows or hides the on-screen arrow keys from the saved "Control"
 * setting, writes score and coin counts through a static instance, and forwards the arrow and
 * pause buttons to the player and the pause menu. While enabled it listens for the start event of
 * Level_Generation to show the game UI. During play, two mouse presses within catchTime seconds
 * fire the held power-up through PowerUpManager.
 */
using UnityEngine;

public class NGUI_Manager : MonoBehaviour
{

    public UILabel ControlLabel;
    public GameObject Keys;

    public UITexture[] healthHearts;
    public Player _player;
    public PauseMenu _pauseMenu;
    public GameUI _gameUI;
    public GameOverMenu _gameOverMenu;
    public GameObject mainGameObject;
    public UILabel scoreText;
    public UILabel coinText;
    public static NGUI_Manager instance;


    private float lastClickTime;
    private float catchTime = 0.25f;
    public bool isTutorialScene;

    void Start()
    {
        // UpdateScoreText and UpdateCoinText go through this static reference, so they cannot work
        // before Start has set it.
        instance = this;
        // A Control value of 0, which is the default, shows the on-screen keys; any other value
        // hides them.
        if (PlayerPrefs.GetInt("Control", 0) == 0)
        {
            Keys.SetActive(true);
        }
        else
        {
            Keys.SetActive(false);
        }
        scoreText.effectStyle = UILabel.Effect.Outline;
        coinText.effectStyle = UILabel.Effect.Outline;

        scoreText.effectColor = Color.black;
        coinText.effectColor = Color.black;
    }

    void OnEnable()
    {
        Level_Generation._startGame += StartGame;
    }

    void OnDisable()
    {
        Level_Generation._startGame -= StartGame;
    }


    void StartGame()
    {
        _gameUI.gameObject.SetActive(true);
    }

    public void setPlayerRef(Player _p)
    {
        _player = _p;
    }
    public static void UpdateScoreText(int score)
    {
        instance.scoreText.text = score.ToString();
    }

    public static void UpdateCoinText(int coins)
    {
        instance.coinText.text = coins.ToString();
    }

    /// <summary>
    /// The pause menu calls this after closing, so the key visibility and the player's update mode
    /// follow a Control value that may have changed there.
    /// </summary>
    public void ChangeControl()
    {
        if (PlayerPrefs.GetInt("Control", 0) == 0)
        {
            Keys.SetActive(true);
        }
        else
        {
            Keys.SetActive(false);
        }
        _player.AssignPlayerUpdate();

    }

    public void LeftKey()
    {
        _player.OnScreen_KeyBoard("left");
    }
    public void RightKey()
    {
        _player.OnScreen_KeyBoard("right");
    }
    public void UpKey()
    {
        _player.OnScreen_KeyBoard("up");
    }
    public void DownKey()
    {
        _player.OnScreen_KeyBoard("down");
    }
    public void PauseButton()
    {
        _pauseMenu.ActiaveObject();
    }
    public void ShowGameOverScreen(bool isWin)
    {
        _gameOverMenu.ActiaveObject(isWin);
    }
    public void ShowMenu()
    {
        // The time scale is reset before loading because the pause menu sets it to zero.
        Time.timeScale = 1;
        Application.LoadLevel("Menu");
    }


    public void Update()
    {
        // Double clicks do nothing while play is stopped or in the tutorial scene.
        if (!Game_Manager.isGamePlaying || isTutorialScene)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            // With catchTime 0.25, clicks at 3.00 s and 3.20 s are 0.20 s apart and fire the
            // power, while clicks 0.30 s apart do not; lastClickTime is updated on every click.
            if (Time.time - lastClickTime < catchTime)
            {
                PowerUpManager._instance.PowerButtonPressed();
            }
            lastClickTime = Time.time;
        }
    }

}
