/*
 * Shows the level grid for one world. It replays the intro tweens, and names each tile
 * "<world>_<n>" with n counted from 1. Each tile is then styled from that level's saved unlock
 * flag and star count. Back, including the Escape key, hides the grid and reopens WorldMenu.
 */
using UnityEngine;

public class SubLevelSelection : MonoBehaviour {
	public TweenPosition[] allTweenPositions;
	public WorldMenu _worldMenu;
	public Texture2D[] levelOpenImages;
	public Texture2D levelCloseImage;
    public Texture2D[] numberImages;
    public SubLevelElement[] _levelHolder;
    [HideInInspector]public string worldName;
    public Color32 levelNumberUnlockColor;
    public Color32 levelNumberLockColor;
	// Use this for initialization
	void Start () {
  
        
	}
    void OnEnable()
    {
    }
    /// <summary>
    /// Requires numberImages to have at least as many entries as _levelHolder, and levelOpenImages
    /// to cover every saved star count. With stars from 0 to 3, that means four images.
    /// </summary>
    public void ActiaveObject(string _worldName)
    {
		MainMenu.ScreenName = _worldName;
		for (int i = 0; i < allTweenPositions.Length; i++) {
			// Resetting the tween factor to 0 and re-enabling replays each tween from its start.
			allTweenPositions[i].tweenFactor = 0f;
			allTweenPositions[i].enabled = true;
		}
        worldName = _worldName;
        for (int i = 1; i <= _levelHolder.Length; i++)
        {
            _levelHolder[i - 1].setLevelName(_worldName + "_" + i.ToString());
            if (PlayerPrefs.GetInt(_worldName + "_" + i.ToString() + "_unlock", 0) == 1)
            {
                // The star count is read from the "_starts" key, the same key WorldMenu sums.
                int starCount = PlayerPrefs.GetInt(_worldName + "_" + i.ToString() + "_starts", 0);
                _levelHolder[i - 1].setElements(starCount, levelOpenImages[starCount], numberImages[i - 1], levelNumberUnlockColor, false);
            }
            else
            {
                _levelHolder[i - 1].setElements(0, levelCloseImage, numberImages[i - 1], levelNumberLockColor, true);
            }
        }
		this.gameObject.SetActive(true);

    }
	public void DeactivateObject()
	{
		for (int i = 0; i < allTweenPositions.Length; i++) {
			// Snaps each tweened object back to its start position so the next open animates from
			// the same place.
			allTweenPositions[i].transform.localPosition = allTweenPositions[i].from;		
		}
		this.gameObject.SetActive(false);
	}
	public void BackButton()
	{
		DeactivateObject();
		_worldMenu.ActiaveObject();
	}
	void Update()
	{
		// Update only runs while this screen is active, so Escape only goes back from the visible
		// screen.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			BackButton();
		}
	}
}
