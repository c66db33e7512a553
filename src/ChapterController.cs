/*
 * A per-chapter component that registers itself with ChapterManager on Start and collects the
 * ChapterEvent components found under eventParent. It also tracks whether every entry in its
 * shapes list has been drawn. Each frame it rechecks the shapes, and on the frame they first all
 * count as drawn it runs the startup helper. SetChapterState stores a state and switches
 * ArtieMotorController between restricted and free movement to match. ChapterControllerConfig is
 * the saved form of a chapter (state, id and event configs), and LoadChapterState writes one back
 * onto the controller.
 */
using System.Collections.Generic;
using UnityEngine;
using ChapterEvents;

public class ChapterController : MonoBehaviour
{
    public int id = 0;
    public ChapterState currentState;

    /// <summary>
    /// Start appends one entry per child of eventParent, so the list must already exist; a child
    /// without a ChapterEvent adds a null entry.
    /// </summary>
    public List<ChapterEvents.ChapterEvent> chapterEvents;
    public Transform eventParent;

    /// <summary>
    /// Width and height of the red outline that OnDrawGizmos draws from the chapter's position.
    /// </summary>
    public float chapterWidth = 10f;
    public float chapterHeight = 5f;

    public bool outlineActive = true;

    public Color backgroundColour = Color.white; //The colour of the 'zoomed out' background object

    public Transform leftLimit;
    public Transform rightLimit;

    public Transform artieMarker;

    public List<ShapesObjectData> shapes;

    public ZoomZone zoomZone;

    public bool reDrawable = false;

    public SceneStartupHelper sceneStartupHelper;

    /// <summary>
    /// Becomes true at the end of Start, after registration and the first shape check.
    /// </summary>
    public bool woken = false;

    public AudioTrackType chapterAudioType;
    public AudioTrackType chapterAudioTypeAmbient;

    /// <summary>
    /// Latches once every shape is drawn; CheckShapesDrawn never sets it back to false.
    /// </summary>
    public bool allShapesDrawn = false;
    /// <summary>
    /// Scratch counter, rebuilt from zero on each check.
    /// </summary>
    int shapeCount = 0;

    void Awake()
    {
    }

    void Start()
    {
        // A null eventParent skips event collection, leaving chapterEvents as assigned.
        if (eventParent != null)
        {
            foreach (Transform child in eventParent)
            {
                chapterEvents.Add(child.GetComponent<ChapterEvents.ChapterEvent>());
            }
        }

        // ChapterManager.instance is set in that manager's Awake, so it exists by this Start.
        // AddChapter may place this chapter in a previous, current or next slot and may apply a
        // saved config through LoadChapterState.
        ChapterManager.instance.AddChapter(GetComponent<ChapterController>());

        // The check runs after AddChapter, so shapes already restored as drawn make RunStartLogic
        // act straight away.
        CheckShapesDrawn();

        RunStartLogic();

        woken = true;
    }

    /// <summary>
    /// Acts only when all shapes are drawn and a helper is assigned. The order is: load animations,
    /// disable objects, then enable objects. ChapterManager.LoadingScenesComplete also calls it, so
    /// it can run more than once for a chapter.
    /// </summary>
    public void RunStartLogic()
    {
        if (allShapesDrawn && sceneStartupHelper != null)
        {
            sceneStartupHelper.LoadStartUpAnimations();
            sceneStartupHelper.DisableGameObjects();
            sceneStartupHelper.EnableGameObjects();
        }
    }

    void Update()
    {
        // Comparing the flag before and after the check means RunStartLogic fires only on the
        // frame the last shape becomes drawn, not on every later frame.
        bool wasDrawn = allShapesDrawn;
        CheckShapesDrawn();
        if (!wasDrawn && allShapesDrawn)
        {
            RunStartLogic();
        }
    }



    /// <summary>
    /// Counts drawn shapes afresh on each call. Example: with 3 shapes of which 2 are drawn,
    /// shapeCount is 2, which is not 3, so the flag stays false. A null or empty list never sets
    /// the flag.
    /// </summary>
    void CheckShapesDrawn() //Checks shapes to see if drawn 
    {
        if (!allShapesDrawn)
        {
            shapeCount = 0;
            if (shapes != null && shapes.Count > 0)
            {
                for (int i = 0; i < shapes.Count; i++)
                {
                    if (shapes[i].alreadyDrawn)
                    {
                        shapeCount++;
                    }
                }

                if (shapeCount == shapes.Count)
                {
                    allShapesDrawn = true;

                    // Keeps an AI-controlled state. This is a direct field write, so
                    // ArtieMotorController's movement restriction is not changed here.
                    if (currentState != ChapterState.AIControlledPlayer)
                    {
                        currentState = ChapterState.StandardFreeMovement;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Movement is restricted for AIControlledPlayer, DrawingItem, DrivingMode, PlayerRestricted
    /// and PlayingCutScene, and freed for the other four listed states. The state is stored
    /// whichever case runs, and a value not listed leaves movement unchanged.
    /// </summary>
    public void SetChapterState(ChapterState newState) //Sets state and runs logic for specific state
    {
        switch (newState)
        {
            case ChapterState.AIControlledPlayer:
                {
                    ArtieMotorController.instance.SetRestrictedMovementState(true);
                    break;
                }
            case ChapterState.ClampedZoneFreeMovement:
                {
                    ArtieMotorController.instance.SetRestrictedMovementState(false);
                    break;
                }
            case ChapterState.DrawingItem:
                {
                    ArtieMotorController.instance.SetRestrictedMovementState(true);
                    break;
                }

            case ChapterState.DrivingMode:
                {
                    ArtieMotorController.instance.SetRestrictedMovementState(true);
                    break;
                }

            case ChapterState.PlayerRestricted:
                {
                    ArtieMotorController.instance.SetRestrictedMovementState(true);
                    break;
                }

            case ChapterState.PlayingCutScene:
                {
                    ArtieMotorController.instance.SetRestrictedMovementState(true);
                    break;
                }
            case ChapterState.ReDrawItem:
                {
                    ArtieMotorController.instance.SetRestrictedMovementState(false);
                    break;
                }
            case ChapterState.SadMoodMode:
                {
                    ArtieMotorController.instance.SetRestrictedMovementState(false);
                    break;
                }
            case ChapterState.StandardFreeMovement:
                {
                    ArtieMotorController.instance.SetRestrictedMovementState(false);
                    break;
                }
        }
        currentState = newState;
    }

    public void ResetChapter()
    {

    }

    /// <summary>
    /// RemoveChapter snapshots this chapter into its saved config before dropping it from the list.
    /// </summary>
    void OnDestroy() //When chapter destroyed, remove it from manager.
    {
        ChapterManager.instance.RemoveChapter(GetComponent<ChapterController>());
    }

    void SaveChapterState()
    {

    }

    /// <summary>
    /// A null config returns with nothing changed. Each saved event config goes to the first event
    /// with the same id, and configs with no matching event are skipped. The chapterEventConfigs
    /// list must not be null. SetCurrentObject then runs on every shape, so shapes refresh after
    /// the state is applied.
    /// </summary>
    public void LoadChapterState(ChapterControllerConfig ccc) //Loads chapter using ChapterControllerConfig
    {
        if (ccc == null)
        {
            return;
        }

        currentState = ccc.currentState;

        id = ccc.id;

        foreach (ChapterEvents.ChapterEventConfig cec in ccc.chapterEventConfigs)
        {
            for (int j = 0; j < chapterEvents.Count; j++)
            {
                if (cec.id == chapterEvents[j].id)
                {
                    chapterEvents[j].LoadEvent(cec);
                    break;
                }
            }
        }

        foreach (ShapesObjectData sod in shapes)
        {
            sod.SetCurrentObject();
        }
    }

    /// <summary>
    /// Draws a closed rectangle from the corners bottom-left, top-left, top-right and bottom-right.
    /// Example: position (0,0) with size 10×5 gives (0,0), (0,5), (10,5), (10,0), and the last
    /// segment joins back to (0,0).
    /// </summary>
    void OnDrawGizmos()
    {
        Vector3 pos = transform.position;

        Vector3[] points =
            {new Vector3(pos.x, pos.y, pos.z),
            new Vector3(pos.x, pos.y + chapterHeight, pos.z),
            new Vector3(pos.x + chapterWidth, pos.y + chapterHeight, pos.z),
            new Vector3(pos.x + chapterWidth, pos.y, pos.z)};
        Gizmos.color = Color.red;
        for (int i = 0; i < points.Length; i++)
        {
            if (i < (points.Length - 1))
            {
                Gizmos.DrawLine(points[i], points[i + 1]);
            }
            else
            {
                Gizmos.DrawLine(points[i], points[0]);
            }

        }
    }
}

/// <summary>
/// Serializable snapshot that ChapterManager keeps per chapter id in chapterConfigs.
/// </summary>
[System.Serializable]
public class ChapterControllerConfig //The saved version of the chapter taken from chapter load
{
    public ChapterState currentState;

    public int id;

    public List<ChapterEvents.ChapterEventConfig> chapterEventConfigs = new List<ChapterEvents.ChapterEventConfig>();

    public ChapterControllerConfig() { }

    /// <summary>
    /// The list is new, but it holds the same ChapterEventConfig objects as the source, because
    /// they are reference types.
    /// </summary>
    public ChapterControllerConfig(ChapterControllerConfig ccc)
    {
        currentState = ccc.currentState;
        id = ccc.id;
        foreach (ChapterEvents.ChapterEventConfig cec in ccc.chapterEventConfigs)
        {
            chapterEventConfigs.Add(cec);
        }
    }

    public ChapterControllerConfig(ChapterController cc)
    {
        // AIControlledPlayer is saved as ClampedZoneFreeMovement, so a restored chapter never
        // starts in the AI-controlled state.
        if (cc.currentState == ChapterState.AIControlledPlayer)
        {
            currentState = ChapterState.ClampedZoneFreeMovement;
        }
        else
        {
            currentState = cc.currentState;
        }
        id = cc.id;

        foreach (ChapterEvents.ChapterEvent ce in cc.chapterEvents)
        {
            chapterEventConfigs.Add(new ChapterEvents.ChapterEventConfig(ce));
        }
    }


}
