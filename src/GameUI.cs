/*
 * Public methods switch the GameObject carrying this component between active and inactive.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
    private void Start()
    {
    }

    public void ActiaveObject()
    {
        this.gameObject.SetActive(true);
    }


    public void DeactivateObject()
    {
        this.gameObject.SetActive(false);
    }
}
