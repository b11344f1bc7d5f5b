/*
 * Runs the world selection screen. On activation it replays its tweens, adds up stars from every
 * saved level and passes that total to each world tile, which decides its own lock state. Choosing
 * a world hides this screen and opens that world's level grid. Back or Escape returns to MainMenu.
 */
using UnityEngine;

public class WorldMenu : MonoBehaviour {
    public MainMenu _mainMenu;
    public ModeMenu _modeMenu;
	public TweenPosition[] allTweenPositions;
    public string[] worldNames;
    public WorldElements[] _worldElements;
    public SubLevelSelection[] _subLevelSelection;
	// Use this for initialization
	void Start () {
	}
	public void ActiaveObject()
	{
		MainMenu.ScreenName ="WorldMenu";
		for (int i = 0; i < allTweenPositions.Length; i++) {
			allTweenPositions[i].tweenFactor = 0f;
			allTweenPositions[i].enabled = true;
		}

		int totalStars = 0;
		// Counts exactly eight worlds with levels 1 to 5 each, so worldNames and _worldElements
		// must hold at least eight entries.
		for (int i = 0; i <8; i++) {
			for (int j = 1; j < 6; j ++) 
			{
				totalStars += PlayerPrefs.GetInt(worldNames[i] + "_" + j.ToString() + "_starts", 0);
			}
		}
		for (int i = 0; i <8; i++) {
			// Every tile gets the same grand total and compares it with its own threshold.
			_worldElements[i].SetValues(totalStars,this,worldNames[i]);
		}

		this.gameObject.SetActive(true);
	}
	public void DeactivateObject()
	{
		for (int i = 0; i < allTweenPositions.Length; i++) {

			allTweenPositions[i].transform.localPosition = allTweenPositions[i].from;		
		}
		this.gameObject.SetActive(false);
	}
	public void WorldSelected(int worldNumber)
	{
		DeactivateObject();
		// The same index selects both the grid object and the world name passed to it.
		_subLevelSelection[worldNumber].ActiaveObject(worldNames[worldNumber]);

	}
	public void BackButton()
	{
		DeactivateObject();
		_mainMenu.ActiaveObject();
	}
	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			BackButton();
		}
	}
}
