/*
 * Registers this object's colliders with ArtieInputController while it is enabled, and removes
 * them when it is disabled or destroyed. When ShapesObjectData is present, its colliders array is
 * used, and only once the shape is already drawn. Otherwise the game object itself is registered.
 */
using UnityEngine;

public class EnvironmentColliderRegister : MonoBehaviour {

    /// <summary>
    /// Guards against adding twice. RemoveCollider clears it whether or not anything was added.
    /// </summary>
    private bool colliderAdded;

    void OnEnable()
    {
        AddCollider();
    }

    void OnDisable()
    {
        RemoveCollider();
    }

    void OnDestroy()
    {
        RemoveCollider();
    }

    public void AddCollider()
    {
        if (!colliderAdded)
        {
            if (GetComponent<ShapesObjectData>())
            {
                // An undrawn shape is skipped and the flag stays false, so a later AddCollider
                // call can still register it.
                if (GetComponent<ShapesObjectData>().alreadyDrawn)
                {
                    ShapesObjectData sod = GetComponent<ShapesObjectData>();
                    for (int i = 0; i < sod.colliders.Length; i++)
                    {
                        ArtieInputController.instance.AddColliders(sod.colliders[i]);
                    }
                    colliderAdded = true;
                }
            }
            else
            {
                ArtieInputController.instance.AddColliders(gameObject);
                colliderAdded = true;
            }
        }
    }

    public void RemoveCollider()
    {
        if (GetComponent<ShapesObjectData>())
        {
            ShapesObjectData sod = GetComponent<ShapesObjectData>();
            for (int i = 0; i < sod.colliders.Length; i++)
            {
                ArtieInputController.instance.RemoveColliders(sod.colliders[i]);
            }
        }
        else
        {
            ArtieInputController.instance.RemoveColliders(gameObject);
        }
        colliderAdded = false;
    }
}
