/*
 * Spawns batches of tinted bubbles at spawnTransform once shapesObjectData reports it has been
 * drawn. Update turns on actived and the Animator at that point, and until then SpawnBubbles
 * returns at once. Each bubble gets its own direction, random color, speed and depth offset, and
 * reads the remaining tuning fields back from this component.
 */
using UnityEngine;

public class BubbleMachineController : MonoBehaviour
{
    [Header("Precofing")]
    public GameObject bubblePrefab;

    public Color[] possibleColors;

    public int countBubblesPwerSpawn = 4;

    public float initialSpeed = 5;

    public float initialSpeedVariation = 10;

    public float finalSpeed = 1.5f;

    public float deceleration = 5;

    public float lifeDuration = 8;

    public float variationTrajectory = 1.0f;

    public float rotationEularSpeed = 2;

    public float initialScale = 0.25f;

    public float initialScaleVariation = 0.5f;

    public float speedScale = 0.5f;

    public Transform spawnTransform;

    public ShapesObjectData shapesObjectData;
    private bool actived = false;

    void Start()
    {
    }	

    // Update is called once per frame
    void Update()
    {
        if (shapesObjectData.alreadyDrawn)
        {
            actived = true;
            GetComponent<Animator>().enabled = true;
        }
    }

    public void SpawnBubbles()
    {
        if (!actived) return;

        for (int i = 0; i < countBubblesPwerSpawn; i++)
        {
            GameObject bubbleClone = Instantiate(bubblePrefab, spawnTransform.position, Quaternion.identity);

            Vector3 dir;

            // The first four bubbles fan up and to the right in fixed bands; any beyond four get a
            // random up-right direction.
            switch (i)
            {
                case 0:
                    dir = Vector3.up * 0.75f + Vector3.right * Random.value * 0.5f;
                    break;
                case 1:
                    dir = Vector3.up + Vector3.right * (Random.value * 0.5f + 0.5f);
                    break;
                case 2:
                    dir = Vector3.up + Vector3.right * (Random.value * 0.5f + 0.5f);
                    break;
                case 3:
                    dir = Vector3.up * 0.5f + Vector3.right * Random.value * 0.5f;
                    break;
                default:
                    dir = Vector3.up * Random.value + Vector3.right * Random.value;
                    break;
            }

            // The starting speed spans initialSpeed to initialSpeed plus the variation, 5 to 15 by
            // default, and bubble i sits i times 0.1 further along z.
            bubbleClone.GetComponent<BubbleController>().Initialize(this, dir, GetRandomColor(), initialSpeed + Random.value * initialSpeedVariation, finalSpeed, deceleration, lifeDuration, variationTrajectory, i * 0.1f);
        }

    }

    private Color GetRandomColor()
    {
        // possibleColors needs at least one entry.
        return possibleColors[Random.Range(0, possibleColors.Length)];
    }
}
