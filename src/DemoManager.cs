/*
 * Runs the tutorial as a chain of Invoke-timed steps that each hide one hint object and show the
 * next: intro, power selection, four guided swipes, coin collection, level clear, lives, an
 * optional power hint, then a good-luck message. The intro, power-selection and swipe stages
 * advance only when outside code calls the public methods. The later stages run on timers, and
 * DisableInvokes cancels whichever step is pending.
 */
using UnityEngine;

public class DemoManager : MonoBehaviour 
{
	public GameObject IntroObject,selectPowerDemo,swipeControl,collectCoin,clearLevel,life,power,goodLuck,powerButton;
    public static DemoManager _instance;
	void Start () 
	{
        _instance = this;
	
	}

    /// <summary>
    /// Hint objects paired four apart: entries index and index + 4 are hidden together on a correct
    /// swipe, and the next pair is then shown.
    /// </summary>
    public GameObject[] swipeController;
    public string[] tutorialCompareTag;
    public GenerateSelectedCharacter selectCharacter;
    public Enemy_Generator enemyGenerator;
    /// <summary>
    /// Count of correct swipes so far, reset when the swipe stage opens.
    /// </summary>
    int index;

    public void DisableInvokes()
    {
        CancelInvoke();
    }
    public void IntroObjectDone()
    {
        IntroObject.SetActive(false);
        selectPowerDemo.SetActive(true);
    }

    public void SelectPowerDone()
    {
        selectPowerDemo.SetActive(false);
        Invoke("MakeSwipeControlEnable", 6);
    }

    void MakeSwipeControlEnable()
    {
        index = 0;
        swipeControl.SetActive(true);
    }

    void OffSwipeControl()
    {
        swipeControl.SetActive(false);
        Invoke("CollectCoinEnable", 1);
    }


    void CollectCoinEnable()
    {
        collectCoin.SetActive(true);
        Invoke("CollectCoinDone", 4);
    }

    void CollectCoinDone()
    {
        // Enemy spawning starts only once the coin hint closes, four seconds after it appeared.
        enemyGenerator.enabled = true;
        collectCoin.SetActive(false);
        Invoke("ClearLevelEnable", 1);
        
    }

    void ClearLevelEnable()
    {
        clearLevel.SetActive(true);
        Invoke("ClearLevelDone", 4);
    }
    void ClearLevelDone()
    {
        clearLevel.SetActive(false);
        Invoke("ActiavateLife", 2);
    }
    void ActiavateLife()
    {
        // Pausing play here lets Update listen for the double tap; PowerDeactivate resumes play.
        Game_Manager.isGamePlaying = false; 
        life.SetActive(true);
        Invoke("LifeDone", 4);
        
    }

    void LifeDone()
    {
        life.SetActive(false);
        // Without a visible power button the power hint is skipped and play resumes straight into
        // the good-luck message.
        if (powerButton.activeSelf)
            Invoke("ActivatePower", 0.35f);
        else
        {
            PowerDeactivate();
        }
    }
    void ActivatePower()
    {
        power.SetActive(true);
    }

    public void PowerDeactivate()
    {
        Game_Manager.isGamePlaying = true;
        power.SetActive(false);
        goodLuck.SetActive(true);
        Invoke("GoodLuckDone", 2);
    }

    void GoodLuckDone()
    {
        goodLuck.SetActive(false);
    }


    public void SwipePosition(string positionInput)
    {
        if (tutorialCompareTag[index] == positionInput)
        {
            swipeController[index].SetActive(false);
            swipeController[index + 4].SetActive(false);
            index++;
             // After the fourth match, e.g. index 3 becoming 4, no further pair is shown and the
             // swipe hints close two seconds later.
             if (index == 4)
            {
                selectCharacter.hero.GetComponent<Player>().TutorialValueChange();
                Invoke("OffSwipeControl", 2);
            }
           
            else
            {
                swipeController[index].SetActive(true);
                swipeController[index + 4].SetActive(true);
            }
        }
    }

    float lastClickTime;
    float catchTime = 0.35f;
    public void Update()
    {
        if (Game_Manager.isGamePlaying)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            // Two clicks within 0.35 seconds while the power hint shows count as a double tap that
            // resumes play and fires the power-up.
            if ((Time.time - lastClickTime) < catchTime && power.activeSelf)
            {
                PowerDeactivate();
                PowerUpManager._instance.PowerButtonPressed();
            }

            lastClickTime = Time.time;
        }
    }
}
