/*
 * Shares one static transform as the current player position. The object marked initiallyActive
 * claims it in Awake, and SetAsActivePlayerPosition switches it, as car mode does.
 */
using UnityEngine;

public class PlayerPosition : MonoBehaviour
{
    public static Transform playerTransform;

    public bool initiallyActive;

    private void Awake()
    {
        if(initiallyActive)
        {
            playerTransform = this.transform;
        }
    }

    public void SetAsActivePlayerPosition()
    {
        playerTransform = this.transform;
    }
}
