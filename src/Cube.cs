/*
 * Controls one grid cube. It picks materials from the loaded scene's name, and when pressed it
 * lowers and recolours its top child while counting presses toward zero. It moves the whole cube
 * with a TweenPosition for its entrance, descent or move to a camera point. Each press-state
 * change re-places any shadow stored by setShadowPos so it follows the top child. getCubeChild
 * exposes that top child, index 1, on which enemies and coins are placed and parented.
 */
using UnityEngine;

public class Cube : MonoBehaviour
{
    private enum CubeStatus
    {
        Intial, InGame, LevelClear, NearCamera
    }

    /// <summary>
    /// Both arrays are indexed by theme, so they need at least as many entries as the theme checked
    /// in Start.
    /// </summary>
    public Material[] defaultCubeMaterialSelection;
    public Material[] pressedCubeMaterialSelection;
    private Material defaultCubeMaterial, pressedCubeMaterial;

    private Vector3 childDefaultPos;
    public Vector3 cubeFinalPos;

    public TweenPosition _tweenPosition;
    public TweenScale _tweenScale;
    public bool isPressed;

    public AudioClip CubeAnimationOverSound;

    private GameObject shadowObject;

    private CubeStatus _cubeStatus = CubeStatus.Intial;

    public int cubePressDefault;
    private int cubePressCount;

    void Start()
    {
        // The first name fragment found wins; if none matches, both materials stay unset.
        if (Application.loadedLevelName.Contains("Space"))
        {
            defaultCubeMaterial = defaultCubeMaterialSelection[0];
            pressedCubeMaterial = pressedCubeMaterialSelection[0];
        }
        else if (Application.loadedLevelName.Contains("Villege"))
        {
            defaultCubeMaterial = defaultCubeMaterialSelection[1];
            pressedCubeMaterial = pressedCubeMaterialSelection[1];
        }
        else if (Application.loadedLevelName.Contains("Beach"))
        {
            defaultCubeMaterial = defaultCubeMaterialSelection[2];
            pressedCubeMaterial = pressedCubeMaterialSelection[2];
        }
        else if (Application.loadedLevelName.Contains("Snow"))
        {
            defaultCubeMaterial = defaultCubeMaterialSelection[3];
            pressedCubeMaterial = pressedCubeMaterialSelection[3];
        }
        else if (Application.loadedLevelName.Contains("Jungle"))
        {
            defaultCubeMaterial = defaultCubeMaterialSelection[4];
            pressedCubeMaterial = pressedCubeMaterialSelection[4];
        }
        else if (Application.loadedLevelName.Contains("Desert"))
        {
            defaultCubeMaterial = defaultCubeMaterialSelection[5];
            pressedCubeMaterial = pressedCubeMaterialSelection[5];
        }
        else if (Application.loadedLevelName.Contains("Cemetery"))
        {
            defaultCubeMaterial = defaultCubeMaterialSelection[6];
            pressedCubeMaterial = pressedCubeMaterialSelection[6];
        }
        else if (Application.loadedLevelName.Contains("Volcano"))
        {
            defaultCubeMaterial = defaultCubeMaterialSelection[7];
            pressedCubeMaterial = pressedCubeMaterialSelection[7];
        }

        this.transform.GetChild(0).renderer.material = defaultCubeMaterial;
        this.transform.GetChild(1).renderer.material = defaultCubeMaterial;

        // Presses left before the cube counts as exhausted.
        cubePressCount = cubePressDefault;

        _cubeStatus = CubeStatus.Intial;
        childDefaultPos = this.transform.GetChild(1).transform.localPosition;
    }//Start()

    /// <summary>
    /// Returns true once presses run out. With cubePressDefault 2, the first press leaves 1 and
    /// returns false, and the second leaves 0 and returns true. A power press subtracts 101 in
    /// total, so any default up to 101 is exhausted at once.
    /// </summary>
    public bool selectCube(bool isPower)
    {
        cubePressCount--;

        if (isPower)
        {
            cubePressCount -= 100;
        }

        this.transform.GetChild(0).renderer.material = pressedCubeMaterial;
        this.transform.GetChild(1).renderer.material = pressedCubeMaterial;
        this.transform.GetChild(1).transform.localPosition = new Vector3(childDefaultPos.x, -0.432f, childDefaultPos.z);
        isPressed = true;

        if (shadowObject)
        {
            setShadowPos(shadowObject);
        }

        if (cubePressCount <= 0)
        {
            return true;
        }

        return false;
    }//selectCube()

    public void CheckForPressCount()
    {
        // An exhausted cube stays pressed, and only one with presses left returns to its default
        // look.
        if (cubePressCount <= 0)
        {
            return;
        }

        this.transform.GetChild(0).renderer.material = defaultCubeMaterial;
        this.transform.GetChild(1).renderer.material = defaultCubeMaterial;
        this.transform.GetChild(1).transform.localPosition = childDefaultPos;
        isPressed = false;

        if (shadowObject)
        {
            setShadowPos(shadowObject);
        }
    }//CheckForPressCount()

    public void unSelectCube()
    {
        // Each unselect costs 5 points, clamped at 0, and restores the full press count.
        Player.score -= 5;
        if (Player.score <= 0)
        {
            Player.score = 0;
        }
        NGUI_Manager.UpdateScoreText(Player.score);
        cubePressCount = cubePressDefault;

        this.transform.GetChild(0).renderer.material = defaultCubeMaterial;
        this.transform.GetChild(1).renderer.material = defaultCubeMaterial;
        this.transform.GetChild(1).transform.localPosition = childDefaultPos;
        isPressed = false;

        if (shadowObject)
        {
            setShadowPos(shadowObject);
        }
    }//unSelectCube()

    public void StartAnimation(Transform[] borderTransforms)
    {
        // The entrance tween drops from height 9 at z 0 to cubeFinalPos.
        Vector3 _from = new Vector3(cubeFinalPos.x, 9, 0);
        EnableTween(_from, cubeFinalPos);
    }//StartAnimation()

    public void GoDown()
    {
        EnableTween(this.transform.position, this.transform.position - new Vector3(0, 30, 0));
    }//GoDown()

    public void GotoNearCamera(Transform _positionObject)
    {
        // Setting NearCamera first means tweenOver ignores the end of this tween.
        _cubeStatus = CubeStatus.NearCamera;
        EnableTween(this.transform.position, _positionObject.position);
    }//GotoNearCamera()

    private void EnableTween(Vector3 _from, Vector3 _to)
    {
        _tweenPosition.from = _from;
        _tweenPosition.to = _to;
        _tweenPosition.tweenFactor = 0;
        _tweenPosition.enabled = true;
    }//EnableTween()

    private void EnableTweenScale(Vector3 _from, Vector3 _to)
    {
        _tweenScale.from = _from;
        _tweenScale.to = _to;
        _tweenScale.tweenFactor = 0;
        _tweenScale.enabled = true;
    }//EnableTweenScale()

    /// <summary>
    /// Only two transitions: the first call plays the landing sound and enters InGame, the next
    /// destroys the cube, and NearCamera and LevelClear do nothing.
    /// </summary>
    public void tweenOver()
    {
        switch (_cubeStatus)
        {
            case CubeStatus.Intial:
                if (PlayerPrefs.GetInt("Sound", 1) == 1 && CubeAnimationOverSound)
                {
                    audio.PlayOneShot(CubeAnimationOverSound);
                }
                _cubeStatus = CubeStatus.InGame;
                break;
            case CubeStatus.InGame:
                _cubeStatus = CubeStatus.LevelClear;
                Destroy(this.gameObject);
                break;
        }
    }//tweenOver()

    public void setShadowPos(GameObject _shadow)
    {
        shadowObject = _shadow;
        shadowObject.transform.parent = this.transform;
        // The shadow is parented to the cube, 0.87 above the top child's local position, so it
        // must be re-placed whenever that child moves.
        shadowObject.transform.localPosition = getCubeChild().localPosition + new Vector3(0, 0.87f, 0);
    }//setShadowPos()

    public Transform getCubeChild()
    {
        return this.transform.GetChild(1).transform;
    }//getCubeChild()
}//class
