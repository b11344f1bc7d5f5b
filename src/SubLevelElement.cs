/*
 * Drives one level tile in the sub-level grid. SubLevelSelection assigns its scene name and
 * appearance; a click loads the scene only if that level is unlocked.
 */
using UnityEngine;

public class SubLevelElement : MonoBehaviour {
	[HideInInspector]public string levelName;
    Transform starParent;
    UITexture numberTexture;
	// Use this for initialization
	void Start () {
        // Caches the star container and number texture; setElements calls this again if it runs
        // before Start.
        starParent = transform.FindChild("StarParent");
        numberTexture = transform.FindChild("Number").GetComponent<UITexture>();
	}
	public void setLevelName(string _levelName)
	{
		// Until the demo has been played, the first Space level is swapped for the demo scene.
		if (PlayerPrefs.GetInt("DemoLevelDone", 0) == 0)
		{
			if (_levelName == "Space_1")
			{
				_levelName = "Space_Demo";
			}
		}

        levelName = _levelName;
	}

	public void setElements(int _starCount, Texture2D _ownTexure, Texture2D _numberTexure,Color32 _levelNumberColor,bool isLocked)
	{
        // setElements can be called while the tile is still inactive and before Start has run, so
        // the children are looked up on demand.
        if (!starParent)
        {
            Start();
        }

        GetComponent<UITexture>().mainTexture = _ownTexure;
        numberTexture.mainTexture = _numberTexure;
        numberTexture.width = 24;
        numberTexture.color = _levelNumberColor;
        for (int i = 0; i < 3; i++)
        {
            if (i < _starCount)
            {
                Transform currentStar = starParent.FindChild("Star" + (i + 1).ToString());
                currentStar.gameObject.SetActive(true);
                // Recentres the stars for their count: y = count * 6 - 18, giving 0 for three
                // stars and -12 for one. With zero stars this line is never reached, so the last
                // position is kept.
                starParent.localPosition = new Vector3(starParent.localPosition.x, _starCount * 6 - 18, starParent.localPosition.z);
            }
            else
            {
                starParent.FindChild("Star" + (i + 1).ToString()).gameObject.SetActive(false);
            }
        }

		// Locked tiles put the number at 32.5. Unlocked tiles raise it per star count from 49 to
		// 70, and counts outside 0 to 3 leave it where it was.
		if(isLocked == true) 
		{
			numberTexture.transform.localPosition = new Vector3(0f,32.5f,0f);
		}
		else 
		{
			switch (_starCount)
			{
			case 0: numberTexture.transform.localPosition = new Vector3(0f,49f,0f);
				break;

			case 1: numberTexture.transform.localPosition = new Vector3(0f,56f,0f);
				break;
			case 2: numberTexture.transform.localPosition = new Vector3(0f,63.5f,0f);
				break;

			case 3: numberTexture.transform.localPosition = new Vector3(0f,70f,0f);
				break;

			}
		}
	}

    void OnClick()
    {
        // Each level's unlock flag is stored as "<levelName>_unlock"; locked tiles ignore clicks.
        if (PlayerPrefs.GetInt(levelName + "_unlock", 0) == 1)
        {
            // Playing the demo once sets DemoLevelDone, so later calls to setLevelName keep
            // "Space_1".
            if (levelName == "Space_Demo")
                PlayerPrefs.SetInt("DemoLevelDone", 1);
            PlayerPrefs.SetString("CurrentLevelName", levelName);
            Application.LoadLevel(levelName);
        }
    }
}
