/*
 * Runs the store screen's upgrade panel for six powers, keeping each power's level in PlayerPrefs.
 * A level starts at 1 when unset and caps at 5. OnEnable redraws every bar. Each buy button checks
 * the cap, charges the matching cost array entry indexed by the current level, raises the level by
 * one and then redraws its own bar. Every redraw also re-evaluates the two max-level achievements,
 * so they are reported repeatedly once earned. Too few coins opens the shared purchase pop-up
 * instead.
 */
using UnityEngine;

public class PowerUpgrade : MonoBehaviour
{
    public StoreScreen _storeScreen;

    /// <summary>
    /// Indexed by current level (1 to 4 while upgradable), so each cost array needs at least five
    /// entries; index 0 is only read if a stored level is 0.
    /// </summary>
    public int[] shiledPowerCoins;
    public UITexture shiledPowerBar;
    public UILabel shieldCoinsLabel;

    public int[] frostBlastPowerCoins;
    public UITexture frostBlastPowerBar;
    public UILabel frostBlastCoinsLabel;

    public int[] seedsPowerCoins;
    public UITexture seedsPowerBar;
    public UILabel seedsCoinsLabel;
    
    public int[] teleportPowerCoins;
    public UITexture teleportPowerBar;
    public UILabel teleportCoinsLabel;

    public int[] watchPowerCoins;
    public UITexture watchPowerBar;
    public UILabel watchCoinsLabel;

    public int[] rocketPowerCoins;
    public UITexture rocketPowerBar;
    public UILabel rocketCoinsLabel;

    /// <summary>
    /// Refreshes all six bars on every enable, which also runs CheckForAchievement six times.
    /// </summary>
    void OnEnable()
    {
		setShieldBar ();
		setFrostBlastBar ();
		setSeedsBar ();
		setTeleportBar ();
		setWatchBar ();
		setRocketBar ();
    }
	public void setShieldBar()
	{
        // At level 5 or above the label reads "Full"; below that it shows the cost of the next
        // step, taken from the array at the current level.
        if (PlayerPrefs.GetInt("ShieldPower", 1) >= 5)
        {
            shieldCoinsLabel.text = "Full";
        }
        else
        {
            shieldCoinsLabel.text = shiledPowerCoins[PlayerPrefs.GetInt("ShieldPower", 1)].ToString() + " Coins";
        }

        // Fill is level / 5, so the default level 1 shows 0.2 and level 3 shows 0.6.
        shiledPowerBar.fillAmount = PlayerPrefs.GetInt("ShieldPower", 1) / 5F;
        CheckForAchievement();
	}
	public void ShiledBuyButton()
	{
        // A maxed power does nothing; no coins are taken and no pop-up appears.
        if (PlayerPrefs.GetInt("ShieldPower", 1) >= 5)
        {
            return;
        }
        // The coin balance defaults to 10000 when never saved, and every buy button here uses that
        // same default.
        if (PlayerPrefs.GetInt("Coins", 10000) < shiledPowerCoins[PlayerPrefs.GetInt("ShieldPower", 1)])
        {
            ShowBuyScreen();
			return;
        }
        else
        {
            // Example: with 300 coins and a cost of 250 at level 2, Coins becomes 50 and
            // ShieldPower becomes 3. The coin label is refreshed before the bar.
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 10000) - shiledPowerCoins[PlayerPrefs.GetInt("ShieldPower", 1)]);
            PlayerPrefs.SetInt("ShieldPower", PlayerPrefs.GetInt("ShieldPower", 1) + 1);
            _storeScreen.UpdateCoinLabel();
			setShieldBar();
        }
      
    }

	public void setFrostBlastBar()
	{
        if (PlayerPrefs.GetInt("FrostBlastPower", 1) >= 5)
        {
            frostBlastCoinsLabel.text = "Full";
        }
        else
        {
            frostBlastCoinsLabel.text = frostBlastPowerCoins[PlayerPrefs.GetInt("FrostBlastPower", 1)].ToString() + " Coins";
        }

        frostBlastPowerBar.fillAmount = PlayerPrefs.GetInt("FrostBlastPower", 1) / 5F;
        CheckForAchievement();
	}
	public void FrostBlastBuyButton()
	{
        if (PlayerPrefs.GetInt("FrostBlastPower", 1) >= 5)
        {
            return;
        }
        // Same cap, afford and charge sequence as the shield button, using FrostBlastPower and its
        // own cost array.
        if (PlayerPrefs.GetInt("Coins", 10000) < frostBlastPowerCoins[PlayerPrefs.GetInt("FrostBlastPower", 1)])
        {
            ShowBuyScreen();
			return;
        }
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 10000) - frostBlastPowerCoins[PlayerPrefs.GetInt("FrostBlastPower", 1)]);
        PlayerPrefs.SetInt("FrostBlastPower", PlayerPrefs.GetInt("FrostBlastPower", 1) + 1);
        _storeScreen.UpdateCoinLabel();
		setFrostBlastBar();
    }

	public void setSeedsBar()
	{
        if (PlayerPrefs.GetInt("SeedsPower", 1) >= 5)
        {
            seedsCoinsLabel.text = "Full";
        }
        else
        {
            seedsCoinsLabel.text = seedsPowerCoins[PlayerPrefs.GetInt("SeedsPower", 1)].ToString() + " Coins";
        }

        seedsPowerBar.fillAmount = PlayerPrefs.GetInt("SeedsPower", 1) / 5F;
        CheckForAchievement();
	}
	public void SeedsBuyButton()
	{
        if (PlayerPrefs.GetInt("SeedsPower", 1) >= 5)
        {
            return;
        }
        // Same check as the other buttons, applied to SeedsPower.
        if (PlayerPrefs.GetInt("Coins", 10000) < seedsPowerCoins[PlayerPrefs.GetInt("SeedsPower", 1)])
        {
            ShowBuyScreen();
			return;
        }
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 10000) - seedsPowerCoins[PlayerPrefs.GetInt("SeedsPower", 1)]);
        PlayerPrefs.SetInt("SeedsPower", PlayerPrefs.GetInt("SeedsPower", 1) + 1);
        _storeScreen.UpdateCoinLabel();
		setSeedsBar();
    }

	public void setTeleportBar()
	{
        if (PlayerPrefs.GetInt("TeleportPower", 1) >= 5)
        {
            teleportCoinsLabel.text = "Full";
        }
        else
        {
            teleportCoinsLabel.text = teleportPowerCoins[PlayerPrefs.GetInt("TeleportPower", 1)].ToString() + " Coins";
        }

        teleportPowerBar.fillAmount = PlayerPrefs.GetInt("TeleportPower", 1) / 5F;
        CheckForAchievement();
	}
	public void TeleportBuyButton()
	{
        if (PlayerPrefs.GetInt("TeleportPower", 1) >= 5)
        {
            return;
        }
        // Same check as the other buttons, applied to TeleportPower.
        if (PlayerPrefs.GetInt("Coins", 10000) < teleportPowerCoins[PlayerPrefs.GetInt("TeleportPower", 1)])
        {
            ShowBuyScreen();
			return;
        }
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 10000) - teleportPowerCoins[PlayerPrefs.GetInt("TeleportPower", 1)]);
        PlayerPrefs.SetInt("TeleportPower", PlayerPrefs.GetInt("TeleportPower", 1) + 1);
        _storeScreen.UpdateCoinLabel();
		setTeleportBar();
    }
	
	public void setWatchBar()
	{
        if (PlayerPrefs.GetInt("WatchPower", 1) >= 5)
        {
            watchCoinsLabel.text = "Full";
        }
        else
        {
            watchCoinsLabel.text = watchPowerCoins[PlayerPrefs.GetInt("WatchPower", 1)].ToString() + " Coins";
        }

        watchPowerBar.fillAmount = PlayerPrefs.GetInt("WatchPower", 1) / 5F;
        CheckForAchievement();
	}
	public void WatchBuyButton()
	{
        if (PlayerPrefs.GetInt("WatchPower", 1) >= 5)
        {
            return;
        }
        // Same check as the other buttons, applied to WatchPower.
        if (PlayerPrefs.GetInt("Coins", 10000) < watchPowerCoins[PlayerPrefs.GetInt("WatchPower", 1)])
        {
            ShowBuyScreen();
			return;
        }
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 10000) - watchPowerCoins[PlayerPrefs.GetInt("WatchPower", 1)]);
        PlayerPrefs.SetInt("WatchPower", PlayerPrefs.GetInt("WatchPower", 1) + 1);
        _storeScreen.UpdateCoinLabel();
		setWatchBar();
    }

	public void setRocketBar()
	{
        if (PlayerPrefs.GetInt("RocketPower", 1) >= 5)
        {
            rocketCoinsLabel.text = "Full";
        }
        else
        {
            rocketCoinsLabel.text = rocketPowerCoins[PlayerPrefs.GetInt("RocketPower", 1)].ToString() + " Coins";
        }

        rocketPowerBar.fillAmount = PlayerPrefs.GetInt("RocketPower", 1) / 5F;
        CheckForAchievement();
	}
	public void RocketBuyButton()
	{
        if (PlayerPrefs.GetInt("RocketPower", 1) >= 5)
        {
            return;
        }
        // Same check as the other buttons, applied to RocketPower.
        if (PlayerPrefs.GetInt("Coins", 10000) < rocketPowerCoins[PlayerPrefs.GetInt("RocketPower", 1)])
        {
            ShowBuyScreen();
			return;
        }
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 10000) - rocketPowerCoins[PlayerPrefs.GetInt("RocketPower", 1)]);
        PlayerPrefs.SetInt("RocketPower", PlayerPrefs.GetInt("RocketPower", 1) + 1);
        _storeScreen.UpdateCoinLabel();
		setRocketBar();
    }

    public void ShowBuyScreen()
    {
        // The second argument is passed to PopUp as 0; what it selects lives in PopUp.
        PopUp.instance.ActivateObject("Sorry you don’t have enough coins. Would you like to purchase more?", 0);
    }
	/// <summary>
	/// Reads all six levels straight from PlayerPrefs rather than from the bars, so the result does
	/// not depend on which bar was just redrawn.
	/// </summary>
	void CheckForAchievement()
	{
		bool rocketMax = false;      bool watchMax = false;       bool seedsMax = false;
		bool frostBlastMax = false;	  bool shiledMax = false;	   bool teleportMax = false;

		if (PlayerPrefs.GetInt("RocketPower", 1) >= 5)
			rocketMax = true;
		if (PlayerPrefs.GetInt("WatchPower", 1) >= 5)
			watchMax = true;
		if (PlayerPrefs.GetInt("SeedsPower", 1) >= 5)
			seedsMax = true;
		if (PlayerPrefs.GetInt("FrostBlastPower", 1) >= 5)
			frostBlastMax = true;
		if (PlayerPrefs.GetInt("ShieldPower", 1) >= 5)
			shiledMax = true;
		if (PlayerPrefs.GetInt("TeleportPower", 1) >= 5)
			teleportMax = true;

		// One maxed power reports "max_any_power"; all six maxed reports "upgrade_all_powers" as
		// well.
		if(rocketMax || watchMax || seedsMax || frostBlastMax || shiledMax || teleportMax)
			Leaderboard.ReportAchievement("max_any_power");
		if(rocketMax && watchMax && seedsMax  && frostBlastMax  && shiledMax && teleportMax)
			Leaderboard.ReportAchievement("upgrade_all_powers");

	}

}
