/*
 * Stops the player once at a marked x, once per saved id. The fired flag is restored from
 * SaveLoadManager in Awake and saved again when the stop happens or Disable is called.
 */
using UnityEngine;

public class ArtieWaitHelper : MonoBehaviour
{
    public bool fired;

    public int id;

    private void Awake()
    {
        ArtieWaitHelper loadedWaitHelper = SaveLoadManager.instance.LoadArtieWaitHelper(id);
        if (loadedWaitHelper != null)
        {
            fired = loadedWaitHelper.fired;
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if(!fired)
        {
            if(other.CompareTag("Player"))
            {
                // Fires when the player's x reaches or passes this trigger, snapping the player
                // there and marking arrival so walking ends.
                if(other.transform.position.x >= transform.position.x)
                {
                    ArtieInputController.instance.CancelInput();
                    ArtieMotorController.instance.ZeroMovement();
                    other.transform.position = new Vector3(transform.position.x, other.transform.position.y, other.transform.position.z);
                    fired = true;

                    ArtieMotorController.instance.reachedDestination = true;

                    SaveLoadManager.instance.SaveArtieWaitHelper(this);
                }
            }
        }
    }

    public void Disable()
    {
        if (!fired)
        {
            fired = true;

            SaveLoadManager.instance.SaveArtieWaitHelper(this);
        }
    }
}
