/*
 * Keeps a pool of cloud sprites spread over a wide band around the camera and scrolls them each
 * frame for parallax. Start creates 35 clouds with random scale, works out the vertical band from
 * the camera's maximum size, and scatters them with InitialiseClouds. LateUpdate shifts each cloud
 * by a share of the camera's x movement plus a drift, and wraps any that leave the band to the
 * other side at a new height. DisableClouds starts a fade timer applied to clouds marked inactive,
 * and endSceneMode swaps the small drift for each cloud's own much faster leftward speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudController : MonoBehaviour
{
    public static CloudController instance;

    private List<Cloud> clouds;
    public GameObject cloudPrefab1;
    public GameObject cloudPrefab2;
    private float cloudParallaxRate;
    public bool repositioning;

    private float totalDiff;
    private float leftLimit, rightLimit;
    private float maxLimit = 1.5f;

    private Vector2 playerLast, playerChange;
    public bool endSceneMode;

    private float minHeight = 1.5f, maxHeight = 4.2f;
    private float minY, maxY;

    private int maxClouds = 35;

    private float parralaxStrength = .95f;
    public float cloudSpeed = .1f;
    private float camLast, camDiff;
    private float camLasty, camDiffy;

    private Vector3 playerCamDiff = Vector3.zero, playerCamChange = Vector3.zero;
    /// <summary>
    /// The fade runs from white at alpha 120/255 to fully clear.
    /// </summary>
    Color start = new Color(1f, 1f, 1f, 120 / 255f);
    Color end = new Color(1, 1, 1, 0);
    private float timer;
    public bool paused;

    private bool cloudsActive = true;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        camLast = Camera.main.transform.position.x;
        camLasty = Camera.main.transform.position.y;
        clouds = new List<Cloud>();
        for (int i = 0; i < maxClouds; ++i)
        {
            Cloud newCloud;
            // maxClouds / 2 is integer division giving 17, so cloudPrefab1 supplies indices 0 to
            // 16 and cloudPrefab2 the other 18.
            if (i < maxClouds / 2)
            {
                newCloud = new Cloud(Instantiate(cloudPrefab1), 1);
            }
            else
            {
                newCloud = new Cloud(Instantiate(cloudPrefab2), 1);
            }
            clouds.Add(newCloud);
            float scaleSize = Random.Range(1f, 2f);
            newCloud.cloud.transform.localScale = new Vector3(scaleSize, scaleSize, scaleSize);
        }

        // Cloud heights lie in a band from 1.5 to 4.2 times the camera's maximum size.
        minY = ArtieCameraController.instance.GetMaxCameraSize() * minHeight;
        maxY = ArtieCameraController.instance.GetMaxCameraSize() * maxHeight;

        playerLast.x = PlayerPosition.playerTransform.position.x;
        playerLast.y = PlayerPosition.playerTransform.position.y;
        // Band width around the camera, so clouds live within 100 units either side of its x.
        totalDiff = 200;
        playerCamDiff = Camera.main.transform.position - PlayerPosition.playerTransform.position;

        InitialiseClouds();
    }

    private void LateUpdate()
    {
        // Per-frame camera deltas; camDiff drives the parallax shift below.
        camDiff = Camera.main.transform.position.x - camLast;
        camLast = Camera.main.transform.position.x;
        camDiffy = Camera.main.transform.position.y - camLasty;
        camLasty = Camera.main.transform.position.y;

        playerChange = new Vector2(PlayerPosition.playerTransform.position.x, PlayerPosition.playerTransform.position.y) - playerLast;
        playerLast.x = PlayerPosition.playerTransform.position.x;
        playerLast.y = PlayerPosition.playerTransform.position.y;

        leftLimit = Camera.main.transform.position.x - totalDiff / 2;
        rightLimit = Camera.main.transform.position.x + totalDiff / 2;

        // timer counts seconds since the clouds were disabled and stays 0 while they are enabled;
        // Color.Lerp clamps it, so the fade finishes after one second.
        if (cloudsActive)
        {
            timer = 0;
        }
        else
        {
            timer += Time.deltaTime;
        }

        if (!repositioning)
        {
            if (!paused)
            {
                for (int i = 0; i < clouds.Count; ++i)
                {
                    if (!clouds[i].active)
                    {
                        clouds[i].sr.color = Color.Lerp(start, end, timer);
                    }
                    if (!endSceneMode)
                    {
                        // For example, if the camera moves 2 units, a cloud at rate 0.45 shifts
                        // 0.9 and one at 0.55 shifts 1.1, each plus cloudSpeed times deltaTime.
                        clouds[i].cloud.transform.position = new Vector3(clouds[i].cloud.transform.position.x +
                            (camDiff * clouds[i].parallaxRate) + (cloudSpeed * Time.deltaTime), clouds[i].cloud.transform.position.y, clouds[i].cloud.transform.position.z);
                    }
                    else
                    {
                        clouds[i].cloud.transform.position = new Vector3(clouds[i].cloud.transform.position.x +
                            (camDiff * clouds[i].parallaxRate) + (clouds[i].endSceneSpeed * Time.deltaTime), clouds[i].cloud.transform.position.y, clouds[i].cloud.transform.position.z);
                    }

                    // Wrapping uses a 1-unit margin outside the band and re-enters 5 units inside
                    // the opposite edge, so a wrapped cloud is not wrapped straight back.
                    if (clouds[i].cloud.transform.position.x < leftLimit - 1)
                    {
                        ResetCloud(clouds[i].cloud, rightLimit - 5);
                    }
                    else if (clouds[i].cloud.transform.position.x > rightLimit + 1)
                    {
                        ResetCloud(clouds[i].cloud, leftLimit + 5);
                    }
                }
            }
        }
        else
        {
            // Setting repositioning from outside makes the next LateUpdate rescatter every cloud
            // instead of moving them.
            InitialiseClouds();
            repositioning = false;
        }
    }

    public void InitialiseClouds()
    {
        repositioning = true;
        // These locals shadow the fields, so scattering works before LateUpdate has ever set the
        // limits.
        float leftLimit = Camera.main.transform.position.x - totalDiff / 2;
        float rightLimit = Camera.main.transform.position.x + totalDiff / 2;
        for (int i = 0; i < clouds.Count; ++i)
        {
            float xPos = Random.Range(leftLimit, rightLimit);
            float yPos = Random.Range(minY, maxY);
            clouds[i].cloud.transform.position = new Vector3(xPos, yPos, 0);

            // Random.Range(0, 100) yields 0 to 99, so values 51 to 99, 49 out of 100, choose the
            // front layer with the slower parallax and faster end-scene speed.
            int coin = Random.Range(0, 100);
            if (coin > 50)
            {
                clouds[i].cloud.GetComponent<SpriteRenderer>().sortingLayerName = "clouds front";
                clouds[i].parallaxRate = .45f;
                clouds[i].endSceneSpeed = -40;
            }
            else
            {
                clouds[i].cloud.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
                clouds[i].parallaxRate = .55f;
                clouds[i].endSceneSpeed = -30;
            }
        }
        repositioning = false;
    }

    private void ResetCloud(GameObject cloud, float xPos)
    {
        // Keeps the given x, picks a new random height within the band and sets z to 0.
        cloud.transform.position = new Vector3(xPos, Random.Range(minY, maxY), 0);
    }

    public void DeActivateClouds()
    {
        // This only hides the GameObjects; LateUpdate still moves them.
        foreach (Cloud c in clouds)
        {
            c.cloud.SetActive(false);
        }
    }

    /// <summary>
    /// Marks every cloud inactive so LateUpdate applies the fading colour to each one, and starts
    /// the timer running.
    /// </summary>
    public void DisableClouds()
    {
        for (int i = 0; i < clouds.Count; ++i)
        {
            clouds[i].active = false;
        }
        cloudsActive = false;
    }

    /// <summary>
    /// Each cloud's colour returns to the start colour, and the fade timer drops back to 0 on the
    /// next LateUpdate.
    /// </summary>
    public void EnableClouds()
    {
        for (int i = 0; i < clouds.Count; ++i)
        {
            clouds[i].active = false;
            clouds[i].sr.color = start;
        }
        cloudsActive = true;
    }
}

/// <summary>
/// Pairs a cloud GameObject with its SpriteRenderer and its per-cloud motion values;
/// InitialiseClouds replaces the rate passed to the constructor.
/// </summary>
public class Cloud
{
    public GameObject cloud;
    public float parallaxRate;
    public float endSceneSpeed;
    public SpriteRenderer sr;
    public bool active = true;

    public Cloud(GameObject cloudObject, float rate)
    {
        cloud = cloudObject;
        parallaxRate = rate;
        sr = cloud.GetComponent<SpriteRenderer>();
    }
}
