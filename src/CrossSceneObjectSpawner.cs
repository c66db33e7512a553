/*
 * On Start, asks CrossSceneObjectManager to spawn this type at the spawner's position for its
 * chapter. When a zoom zone is set, the zone overload is used so the spawned shape is wired for
 * drawing.
 */
using UnityEngine;

public class CrossSceneObjectSpawner : MonoBehaviour {

    public CrossSceneObjectType objectType;
    public ChapterController chapterController;
    public ZoomZone zoomZone;

    void Start()
    {
        if(zoomZone != null)
        {
            CrossSceneObjectManager.instance.CheckForObjectsToLoad(chapterController.id, transform.position, objectType, zoomZone);
        }else
        {
            CrossSceneObjectManager.instance.CheckForObjectsToLoad(chapterController.id, transform.position, objectType);
        }
        
    }
}
