/*
 * Runs a pickup that falls onto a cube, marks that grid cell with 15, and spins each frame. If not
 * collected, it starts blinking after 4 seconds and then removes itself, setting the cell back to
 * 50.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    private Vector3 startPos;
    private Vector3 endPos;
    private float lerpTimer;
    private delegate void ThisUpdate();
    private ThisUpdate thisUpdate;
    public GameObject shadowPrefab;
    private GameObject _shadow;
    private int xPos;
    private int yPos;
    private int blinkCounter;

    public GameObject coinParticlePrefab;

    void Start()
    {

    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the coin's position is still readable for
    /// the particle placed after it.
    /// </summary>
    public void InCollisionWithPlayer()
    {
        DestroyCoin();
        GameObject coinParticle = Instantiate(coinParticlePrefab) as GameObject;
        coinParticle.transform.position = this.transform.position;
        Destroy(coinParticle, 2);
    }

    public void InitiateLerp(int _xPos, int _yPos)
    {
        this.xPos = _xPos;
        this.yPos = _yPos;

        this.transform.parent = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild();

        // The fall starts from world point (0, 20, 0), not above the cube, and lasts one second of
        // real frame time.
        startPos = new Vector3(0, 20, 0);
        endPos = Level_Generation.Cube_ObjectArray[xPos, yPos].transform.position + new Vector3(0, 1.3f, 0);
        lerpTimer = 0;
        thisUpdate = LerpFunc;
        _shadow = Instantiate(shadowPrefab) as GameObject;
        Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().setShadowPos(_shadow);

        if (xPos >= 0 && yPos >= 0)
        {
            Level_Generation.EnemyGridArray[xPos, yPos] = 15;
        }

        // Blinking starts after 4 seconds. Each call toggles the renderer and reschedules itself
        // 0.15 s later, and the 15th call, at about 6.1 s, destroys the coin.
        Invoke("BlinkEffect", 4);
    }

    private void LerpFunc()
    {
        lerpTimer += Time.deltaTime * 1;
        this.transform.position = Vector3.Lerp(startPos, endPos, lerpTimer);

        if (lerpTimer > 1)
        {
            this.transform.position = endPos;
            thisUpdate = null;
        }
    }

    private void BlinkEffect()
    {
        this.renderer.enabled = !this.renderer.enabled;
        Invoke("BlinkEffect", 0.15f);
        blinkCounter++;
        if (blinkCounter >= 15)
        {
            DestroyCoin();
        }
    }

    private void DestroyCoin()
    {
        Destroy(this.gameObject);
        if (_shadow)
        {
            Destroy(_shadow);
        }

        if (xPos >= 0 && yPos >= 0)
        {
            Level_Generation.EnemyGridArray[xPos, yPos] = 50;
        }
    }

    void Update()
    {
        // Spins 2 degrees per frame whether or not the fall has finished.
        this.transform.eulerAngles += new Vector3(0, 2, 0);

        if (thisUpdate != null)
        {
            thisUpdate();
        }
    }//Update()
}
