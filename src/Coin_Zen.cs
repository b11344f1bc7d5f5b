/*
 * Runs one spinning coin on a grid cube. InitiateLerp parents the coin under cube "x,y" and places
 * it 1.3 units above that cube. It also adds a shadow and marks the cell 15 in
 * GridManager_Zen.EnemyVaules, so the spawners skip the cell. DestroyCoin removes the coin and its
 * shadow and resets the cell to 50. It runs on a player collision or from the blink timer.
 */
using UnityEngine;

public class Coin_Zen : MonoBehaviour
{
    public GameObject shadowPrefab;
    private GameObject _shadow;
    private Vector3 startPos;
    private Vector3 endPos;
    private float lerpTimer;

    private int xPos;
    private int yPos;

    private delegate void ThisUpdate();
    /// <summary>
    /// Per-frame hook that Update calls while it is non-null. LerpFunc clears it when its move is
    /// done.
    /// </summary>
    private ThisUpdate thisUpdate;
    private int blinkCounter;

    public GameObject coinParticlePrefab;

    void Start()
    {

    }

    public void InCollisionWithPlayer()
    {
        DestroyCoin();
        // Destroy on the coin is deferred to the end of the frame, so its position is still valid
        // here for placing the particle.
        GameObject _particle = Instantiate(coinParticlePrefab) as GameObject;
        _particle.transform.position = transform.position;
        Destroy(_particle, 2f);
    }

    public void InitiateLerp(int _xPos, int _yPos)
    {
        xPos = _xPos;
        yPos = _yPos;
        transform.parent = GridManager_Zen.GridObjects[xPos.ToString() + "," + yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild();
        startPos = new Vector3(0f, 20f, 0f);
        endPos = GridManager_Zen.GridObjects[xPos.ToString() + "," + yPos.ToString()].transform.position + new Vector3(0f, 1.3f, 0f);
        transform.position = endPos;

        _shadow = Instantiate(shadowPrefab) as GameObject;
        GridManager_Zen.GridObjects[xPos.ToString() + "," + yPos.ToString()].GetComponent<Cube_Zen>().setShadowPos(_shadow);

        if(xPos>=0 && yPos>=0)
        {
            GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = 15;
        }
    }

    void LerpFunc()
    {
        // The timer goes from 0 to 1 in one second, moving the coin from (0, 20, 0) down to
        // endPos.
        lerpTimer += Time.deltaTime * 1f;
        transform.position = Vector3.Lerp(startPos, endPos, lerpTimer);
        if (lerpTimer > 1f)
        {
            transform.position = endPos;
            thisUpdate = null;
        }
    }

    void BlinkEffect()
    {
        renderer.enabled = !renderer.enabled;
        Invoke("BlinkEffect", 0.15f);
        blinkCounter++;
        // Each call toggles the renderer and reschedules itself 0.15 s later. The 15th call, about
        // 2.1 s after the first, removes the coin.
        if (blinkCounter >= 15)
        {
            DestroyCoin();
        }
    }

    void DestroyCoin()
    {
        Destroy(gameObject);
        if (_shadow)
        {
            Destroy(_shadow);
        }

        if(xPos>=0 && yPos>=0)
        {
            GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = 50;
        }
    }

    void Update()
    {
        transform.eulerAngles += new Vector3(0f, 2f, 0f);
        if (thisUpdate != null)
        {
            thisUpdate();
        }
    }
}
