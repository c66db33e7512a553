/*
 * On Start, if the linked shape was already drawn, turns a respawned object's behaviours back on.
 * A dog gets its AI, image controller and animator enabled, and a car gets its image controller
 * enabled. Undrawn shapes leave everything as it is.
 */
using UnityEngine;

public class CrossSceneShapeReloadHelper : MonoBehaviour
{
    public ShapesObjectData sod;
    public CrossSceneObjectType type;
    public CarImageController cic;
    public DogController dc;
    public ArtieImageController aic;
    public Animator animator;
    // Use this for initialization
    void Start()
    {
        if (sod.alreadyDrawn)
        {
            if (type == CrossSceneObjectType.Dog)
            {

                dc.SetAIActive(true);
                aic.enabled = true;
                animator.enabled = true;

            }
            if (type == CrossSceneObjectType.Car)
            {
                cic.enabled = true;
            }
        }

    }

}
