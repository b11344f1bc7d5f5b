/*
 * Holds the single power-up the player bought for the run and fires it when NGUI_Manager reports a
 * double click. AssingPower stores the shop's choice and sets the button texture. When a power is
 * used, the held value resets to -1 and the button shows the noPowerUp texture. The watch power
 * slows enemies through the static enemyPowerSpeed and restores it after normalSpeedTime seconds.
 * The other powers go to the Player reached through NGUI_Manager.
 */
using UnityEngine;

public class PowerUpManager : MonoBehaviour
{

    public UIButton _powerUpButton;
    public int normalSpeedTime;
    public NGUI_Manager _nguiManager;
    public Texture2D noPowerUp;
    public static PowerUpManager _instance;

    public PlayAnimation noPowerUpsAnimation;

    /// <summary>
    /// -1 means no power is held; 0 to 5 select a case in PowerButtonPressed.
    /// </summary>
    int powerNumber = -1;


    /// <summary>
    /// Start resets this to 1 because a static field keeps its value when a scene is reloaded.
    /// </summary>
    public static float enemyPowerSpeed = 1f;


    void Start()
    {
        _instance = this;
        powerNumber = -1;
        enemyPowerSpeed = 1f;
        // A saved WatchPower of 2 gives (2 + 1) * 5 = 15 seconds of slowdown; the default of 0
        // gives 5.
        normalSpeedTime = (PlayerPrefs.GetInt("WatchPower", 0) + 1) * 5;
    }

    public void AssingPower(bool isSkip, Texture2D _tex, int _powerNumber)
    {
        // The skip path leaves powerNumber unchanged and turns off the button collider so the
        // button cannot be pressed.
        if (isSkip)
        {
            _powerUpButton.GetComponent<UITexture>().mainTexture = noPowerUp;
            if (noPowerUpsAnimation)
            {
                noPowerUpsAnimation.AnimationPlay(0);
            }
            _powerUpButton.collider.enabled = false;
        }
        else
        {
            _powerUpButton.gameObject.SetActive(true);
            _powerUpButton.collider.enabled = true;
            _powerUpButton.GetComponent<UITexture>().mainTexture = _tex;
            powerNumber = _powerNumber;
        }

    }

    public void PowerButtonPressed()
    {
        // With nothing held, a double click does nothing.
        if (powerNumber == -1) return;

        // Cases 0 and 4 always use up the power. For cases 1, 2, 3 and 5 it is used up only when
        // the player method returns true (the power started), so a refused press keeps it held.
        switch (powerNumber)
        {
            case 0:
                _nguiManager._player.ActiavateShield();
                if (noPowerUpsAnimation)
                {
                    noPowerUpsAnimation.AnimationPlay(0);
                }
                _powerUpButton.GetComponent<UITexture>().mainTexture = noPowerUp;
                powerNumber = -1;
                break;
            case 1:

                bool freezeBlastStarted = _nguiManager._player.ActivateFreezeBlastPowerUp();

                if (freezeBlastStarted)
                {
                    if (noPowerUpsAnimation)
                    {
                        noPowerUpsAnimation.AnimationPlay(0);
                    }
                    _powerUpButton.GetComponent<UITexture>().mainTexture = noPowerUp;
                    powerNumber = -1;
                }
                break;
            case 2:
                bool seedStarted = _nguiManager._player.ActivateSeedPower();

                if (seedStarted)
                {
                    if (noPowerUpsAnimation)
                    {
                        noPowerUpsAnimation.AnimationPlay(0);
                    }
                    _powerUpButton.GetComponent<UITexture>().mainTexture = noPowerUp;
                    powerNumber = -1;
                }
                break;
            case 3:

                bool teleportStarted = _nguiManager._player.ActivateTeleportPower();

                if (teleportStarted)
                {
                    if (noPowerUpsAnimation)
                    {
                        noPowerUpsAnimation.AnimationPlay(0);
                    }
                    _powerUpButton.GetComponent<UITexture>().mainTexture = noPowerUp;
                    powerNumber = -1;
                }
                break;
            case 4:
                // Enemies move at 0.35 of their normal speed until BackToNormalSpeed runs. Invoke
                // counts scaled time, so a pause stretches the slowdown.
                enemyPowerSpeed = 0.35f;
                Invoke("BackToNormalSpeed", normalSpeedTime);
                _nguiManager._player.PlayWatchSound();
                if (noPowerUpsAnimation)
                {
                    noPowerUpsAnimation.AnimationPlay(0);
                }
                _powerUpButton.GetComponent<UITexture>().mainTexture = noPowerUp;
                powerNumber = -1;
                break;
            case 5:
                bool rocketStarted = _nguiManager._player.RocketPowerUp();

                if (rocketStarted)
                {
                    if (noPowerUpsAnimation)
                    {
                        noPowerUpsAnimation.AnimationPlay(0);
                    }
                    _powerUpButton.GetComponent<UITexture>().mainTexture = noPowerUp;
                    powerNumber = -1;
                }
                break;
        }
    }

    void BackToNormalSpeed()
    {
        enemyPowerSpeed = 1f;
    }
}
