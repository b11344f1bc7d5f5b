/*
 * Shows the power-up shop before a level. On enable it shows the saved coin count and the price of
 * each power. A purchase takes the price from the "Coins" PlayerPrefs value and passes the icon
 * and index to PowerUpManager.AssingPower, while skip or back hands over no power. Either choice
 * plays the closing animations; one second later it hides the shop, shows the level name and has
 * Level_Generation read the level file. When coins are short, a popup offers more coins instead.
 */
using UnityEngine;
using System.Collections;

public class PowerUpSelection : MonoBehaviour
{
    public PowerUpManager _powerUpManager;
    public UILabel coinsLabel;

    public Texture2D[] powerUpSmallIcons;
    public UILabel[] powerUpPriceLabel;
    public int[] powerUpPrice;

    public Level_Generation _levelGeneration;

    public UILabel LevelName;
    public PlayAnimation animationPlay;
    public PlayAnimation animationPlayForHeader;
    bool isClosing;
    void Start()
    {
    }

    void OnEnable()
    {
        // In the Space_Demo scene an empty wallet is refilled to 10 coins; a missing key reads as
        // 1, so it is not refilled.
        if(Application.loadedLevelName == "Space_Demo")
        {
            if(PlayerPrefs.GetInt("Coins",1) == 0)
            {
                PlayerPrefs.SetInt("Coins", 10);
            }

        }

        coinsLabel.text = PlayerPrefs.GetInt("Coins", 1).ToString();

        // powerUpPriceLabel needs at least as many entries as powerUpPrice.
        for (int i = 0; i < powerUpPrice.Length; i++)
        {
            powerUpPriceLabel[i].text = powerUpPrice[i].ToString();
        }


     }

    IEnumerator DeactivateObject()
    {
        isClosing = true;
        // This wait uses scaled time, unlike the real-time waits of the pause menu.
        yield return new WaitForSeconds(1);
        LevelName.gameObject.SetActive(true);
        gameObject.SetActive(false);
        _levelGeneration.ReadAndParseTextFile();
    }

    bool CutTheCoins(int amount)
    {
        // With 30 coins and a price of 25, 5 coins are saved and true is returned; with 20 coins
        // nothing changes and the result is false.
        if(PlayerPrefs.GetInt("Coins",1) >= amount)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins",1) - amount);
            coinsLabel.text = PlayerPrefs.GetInt("Coins",1).ToString();
            return true;
        }
        return false;
    }


    void ActiavatePower(int _powerNumber)
    {
        // After a choice the shop is closing: further buttons and Escape do nothing.
        if (isClosing)
            return;
        // 10 stands for skip or back. AssingPower then gets no texture and index 0, and its skip
        // branch ignores both.
        if(_powerNumber == 10)
        {
            _powerUpManager.AssingPower(true, null ,0);
            if(animationPlay != null)
            {
                animationPlay.AnimationPlay(1);
                animationPlayForHeader.AnimationPlay(1);
            }
            StartCoroutine("DeactivateObject");
        }
        else if (CutTheCoins(powerUpPrice[_powerNumber]))
        {
            _powerUpManager.AssingPower(false, powerUpSmallIcons[_powerNumber], _powerNumber);
            if (animationPlay != null)
            {
                animationPlay.AnimationPlay(1);
                animationPlayForHeader.AnimationPlay(1);
            }
            StartCoroutine("DeactivateObject");
            
        }
        else
        {
           PopUp.instance.ActivateObject("Sorry you don’t have enough coins. Would you like to purchase more?", 0);
           // Resetting tweenFactor to 0 restarts the coin label's scale tween from the beginning
           // on each failed purchase.
           coinsLabel.GetComponent<TweenScale>().tweenFactor = 0;
           coinsLabel.GetComponent<TweenScale>().enabled = true;
        }
    }

    public void ShieldPower()
    {
       ActiavatePower(0);
    }

    public void FrostBlastPower()
    {
        ActiavatePower(1);
    }

    public void SeedsPower()
    {
        ActiavatePower(2);
    }

    public void TeleportPower()
    {
        ActiavatePower(3);
    }

    public void WatchPower()
    {
        ActiavatePower(4);
    }

    public void RocketPower()
    {
        ActiavatePower(5);
    }

    public void SkipButton()
    {
        ActiavatePower(10);

    }

    public void BackButton()
    {
        ActiavatePower(10);
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackButton();
        }
    }
}
