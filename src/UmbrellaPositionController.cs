/*
 * Keeps a drawn umbrella at the character's hand, running in LateUpdate after animation has moved
 * the hand. Once the shape is drawn and not being drawn, the character gets hasUmbrella, which
 * this script never clears.
 */
using UnityEngine;

public class UmbrellaPositionController : MonoBehaviour
{
    public ShapesObjectData attachedShape;
    public Vector2 offset;

    public bool drawing;


    private void LateUpdate()
    {
        if(attachedShape.alreadyDrawn && !drawing)
        {
            if(!ArtieMotorController.instance.hasUmbrella)
            {
                ArtieMotorController.instance.hasUmbrella = true;
            }
        }

        if(attachedShape.alreadyDrawn && ArtieMotorController.instance.hasUmbrella)
        {
            if(!drawing)
            {
                if(ArtieMotorController.instance.inUmbrellaZone)
                {
                    transform.position = new Vector3(ArtieMotorController.instance.umbrellaHandPosistion.position.x + offset.x, ArtieMotorController.instance.umbrellaHandPosistion.position.y + offset.y, transform.position.z);
                }
                else
                {
                    // Outside the umbrella zone, the umbrella follows the hand 1000 units higher
                    // instead of at offset.y.
                    transform.position = new Vector3(ArtieMotorController.instance.umbrellaHandPosistion.position.x + offset.x, ArtieMotorController.instance.umbrellaHandPosistion.position.y + 1000f, transform.position.z);

                }
            }
        }
    }
}
