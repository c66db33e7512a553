/*
 * Trigger at a chapter edge that ends car mode and records which chapter the car or the dog is in.
 * When the car enters, or stays while heading outward, during car mode, Artie leaves the car
 * beside the trigger on the side given by objectDirection, and the parked position is stored.
 * While a car or dog overlaps, CrossSceneObjectManager gets attachedChapter's id as both the
 * object's current chapter and its saved chapter. A dog that enters gets this trigger as its limit
 * and direction.
 */
using UnityEngine;

public class CrossSceneObjectLimiter : MonoBehaviour {
    public CrossSceneObjectType objectType;
    public MoveDirection objectDirection;
    public ChapterController attachedChapter;

    /// <summary>
    /// Per-frame dispatch by object type; only the Car case calls a method.
    /// </summary>
    void Update()
    {
        switch(objectType)
        {
            case CrossSceneObjectType.Bus:
                {
                    break;
                }
            case CrossSceneObjectType.ButterFly:
                {
                    break;
                }

            case CrossSceneObjectType.Car:
                {
                    UpdateCar();
                    break;
                }

            case CrossSceneObjectType.Dog:
                {
                    break;
                }
            case CrossSceneObjectType.Tractor:
                {
                    break;
                }
        }
    }

    void UpdateCar()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("car") && ArtieMotorController.instance.setCarMode)
        {
            if(objectDirection == MoveDirection.Right)
            {
                // Example: a trigger at (10,0,0) facing Right puts Artie at (14,1.5,0).
                ArtieMotorController.instance.DisableCarMode(transform.position+new Vector3(4f,1.5f,0f));
            }else if(objectDirection == MoveDirection.Left)
            {
                // Subtracting (4,-1.5,0) moves left but still up. Example: a trigger at (10,0,0)
                // gives (6,1.5,0).
                ArtieMotorController.instance.DisableCarMode(transform.position-new Vector3(4f,-1.5f,0f));
            }
            // The parked position takes the trigger's x but keeps the car's own y and z.
            CarController.instance.lastParkedPos = new Vector3(transform.position.x,CarController.instance.gameObject.transform.position.y,CarController.instance.gameObject.transform.position.z);
            
        }

        if (other.CompareTag("dog"))
        {
            other.GetComponent<DogController>().limit = this.transform;
            other.GetComponent<DogController>().limitDirection = objectDirection;
        }
    }
    /// <summary>
    /// The stay check also requires the car to be moving in the trigger's direction (dir &gt; 0 for
    /// Right, dir &lt; 0 for Left), so a car driving back away from the edge stays in car mode. The
    /// enter check has no such test.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("car"))
        {
            if (ArtieMotorController.instance.setCarMode)
            {
                if (objectDirection == MoveDirection.Right && CarController.instance.dir > 0)
                {
                    ArtieMotorController.instance.DisableCarMode(transform.position + new Vector3(4f, 1.5f, 0f));
                    CarController.instance.lastParkedPos = new Vector3(transform.position.x, CarController.instance.gameObject.transform.position.y, CarController.instance.gameObject.transform.position.z);
                }
                else if (objectDirection == MoveDirection.Left && CarController.instance.dir < 0)
                {
                    ArtieMotorController.instance.DisableCarMode(transform.position - new Vector3(4f, -1.5f, 0f));
                    CarController.instance.lastParkedPos = new Vector3(transform.position.x, CarController.instance.gameObject.transform.position.y, CarController.instance.gameObject.transform.position.z);
                }

            }

            // The collider sits on a child, so the parent is passed; the manager matches it
            // against its spawned instances by reference. This runs every frame the car overlaps,
            // whether or not car mode is on.
            CrossSceneObjectManager.instance.UpdateObjectPositionToSpawn(attachedChapter.id, other.transform.parent.gameObject);
            CrossSceneObjectManager.instance.UpdateObjectPosition(attachedChapter.id, other.transform.parent.gameObject);
        }

        // Unlike the car branch, this one checks that both singletons exist before using the
        // manager.
        if (other.CompareTag("dog") && CrossSceneObjectManager.instance != null && ChapterManager.instance != null)
        {
            CrossSceneObjectManager.instance.UpdateObjectPosition(attachedChapter.id, other.transform.parent.gameObject);
            CrossSceneObjectManager.instance.UpdateObjectPositionToSpawn(attachedChapter.id, other.transform.parent.gameObject);
        }
    }
}
