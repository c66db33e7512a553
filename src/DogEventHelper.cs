/*
 * Gives public entry points that toggle the dog's follow logic, play its sounds through
 * BackgroundAmbienceController, and end the monster bark. Barks play only when the dog is within
 * 70 units of the player along x, panting within 50 at lower volume, and the poop sound at any
 * distance.
 */
using UnityEngine;

public class DogEventHelper : MonoBehaviour
{
    public void ActivateDog()
    {
        // canUpdate alone does not leave Restricted, so this only has an effect once the dog is
        // Idle or Following.
        DogController.instance.canUpdate = true;
    }

    public void DeactivateDog()
    {
        DogController.instance.canUpdate = false;
    }

    public void PlayBark1()
    {
        if (Mathf.Abs(DogController.instance.gameObject.transform.position.x - PlayerPosition.playerTransform.position.x) < 70)
        {
            BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.dogBark1, 1f);
        }
    }

    public void PlayBark2()
    {
        if (Mathf.Abs(DogController.instance.gameObject.transform.position.x - PlayerPosition.playerTransform.position.x) < 70)
        {
            BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.dogBark2, 1f);
        }
    }

    public void PlayBark3()
    {
        if (Mathf.Abs(DogController.instance.gameObject.transform.position.x - PlayerPosition.playerTransform.position.x) < 70)
        {
            BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.dogBark3, 1f);
        }
    }

    public void PlayPant()
    {
        if (Mathf.Abs(DogController.instance.gameObject.transform.position.x - PlayerPosition.playerTransform.position.x) < 50)
        {
            BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.dogPant, .3f);
        }
    }

    public void PlayPoop()
    {
        BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.dogPoop, 1f);
    }

    public void EndBark()
    {
        // Returns the dog from Restricted to Idle, ending the hold that ReactToMonsterPopup
        // started.
        DogController.instance.FinishBarkAtMonster();
    }
}
