/*
 * Places the tap marker on the ground and shows it briefly. FindGroundHeight casts 50 units along
 * the marker's own down axis, falls back to 50 units up, and snaps to the highest ground-tagged
 * hit. Update hides the marker once its animation finishes, and Reset hides it at once.
 */
using UnityEngine;

public class DestinationMarkerController : MonoBehaviour
{
    RaycastHit2D[] hits;

    public float destinationMarkerOffsetY;

    private GameObject marker;

    private Vector2 start;
    private Vector2 end;

    public Animator animator;

    private void Awake()
    {
        marker = transform.GetChild(0).gameObject;
    }

    public void FindGroundHeight()
    {
        marker.SetActive(false);

        bool foundGround = false;

        // Hits are checked in array order: the first ground hit sets y, and later ones replace it
        // only if higher. The result is the highest ground point along the ray.
        hits = Physics2D.RaycastAll(transform.position, transform.up * -1, 50f);

        start = transform.position;
        end = transform.position + transform.up * -50f;

        foreach(RaycastHit2D hit in hits)
        {
            if(hit.transform.CompareTag("ground"))
            {
                if(!foundGround)
                {
                    Debug.DrawLine(transform.position, hit.point);
                    foundGround = true;
                    transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
                }
                else
                {
                    if(hit.point.y > transform.position.y)
                    {
                        transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
                    }
                }
            }
        }

        // If no ground is found in either direction, the marker keeps its current height, still
        // raised by the offset.
        if(!foundGround)
        {
            hits = Physics2D.RaycastAll(transform.position, transform.up, 50f);

            foreach(RaycastHit2D hit in hits)
            {
                if(hit.transform.CompareTag("ground"))
                {
                    if(!foundGround)
                    {
                        Debug.DrawLine(transform.position, hit.point);
                        foundGround = true;
                        transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
                    }
                    else
                    {
                        if(hit.point.y > transform.position.y)
                        {
                            transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
                        }
                    }
                }
            }
        }

        // The offset is added after the snap, so it is measured from the ground point.
        transform.position += new Vector3(0, destinationMarkerOffsetY, 0);


        //Put the marker on
        marker.SetActive(true);

        // Plays the touch sound on every call, whether or not ground was found.
        BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.touchSound, 1f);
        
    }

    private void Update()
    {
        if(marker.activeSelf)
        {
            // Hides the marker once its layer-0 animation reaches a normalized time of 1.
            if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                marker.SetActive(false);
            }
        }
    }

    public void Reset()
    {
        marker.SetActive(false);
    }
}
