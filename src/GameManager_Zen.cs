/*
 * Starts a run by creating the player and enabling the enemy, power and coin spawners. Ends it by
 * counting deaths for ads, then showing either a video-ad pop-up or the game-over menu two seconds
 * later.
 */
using UnityEngine;

public class GameManager_Zen : MonoBehaviour
{

    public GenerateSelectedCharacter_Zen _generateSelectedCharcater;
    public GameObject _player;
    public CameraManager_Zen _cameraManager;

    public static bool isGamePlaying;

    public CoinManager_Zen _coinManager;
    public Enemy_Generator_Zen _enemyGenerator;
    public Power_Generator_Zen _powerGenerator;
    public GameOver_Zen _gameOverMenu;
    public GameUI_Zen _gameUI;


    void Start()
    {

    }

    public void StartGame()
    {
        _player = _generateSelectedCharcater.IntiatiateSelectedCharacter();
        _player.GetComponent<Player_Zen>().Initialize();
        _cameraManager.target = _player.transform;
        _enemyGenerator.gameObject.SetActive(true);
        // The spawners wait one second before checking isGamePlaying, so setting it last, below,
        // is still in time.
        _enemyGenerator.StartGame();

        _powerGenerator.gameObject.SetActive(true);
        _powerGenerator.StartGame();

        _coinManager.gameObject.SetActive(true);
        _coinManager.StartGame();

        isGamePlaying = true;
    }

    public void GameOver()
    {
		AdManager.playerDeathCounter++;
		if(AdManager.playerDeathCounter>=4)
		{
			AdManager.instance.ShowInterstitial();
		}
		PlayerPrefs.SetInt("VideoAdCount", PlayerPrefs.GetInt("VideoAdCount", 0)+1);
		// VideoAdCount is saved and already incremented here. The pop-up is offered on game overs
		// 3, 6, 9 and so on, when a video ad is ready.
		if(PlayerPrefs.GetInt("VideoAdCount", 0)%3==0 && AdManager.instance.isVideoAdAvailable())
		{
        Invoke("ShowVideoAdPopUp", 2f);
		}
		else
		{
			 Invoke("ShowGameOver", 2f);
		}
    }

    void ShowVideoAdPopUp()
    {
		PopUp.instance.ActivateObject(string.Empty, 2);
	
    }
  public void ShowGameOver()
    {
        _gameOverMenu.ActivateObject();
    }
}
