/*
 * Singleton with one record per object that can move between chapters: its prefab, saved chapter,
 * current chapter, fixed flag, live instance and type. Spawners ask it to instantiate matching
 * objects when a chapter starts, and limiters update the chapter ids as objects cross.
 * CheckForObjectsToUnload destroys the instances in a chapter being unloaded, clearing them so
 * they can spawn again. LoadCrossSceneObjects restores the saved chapter ids by matching prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrossSceneObjectManager : MonoBehaviour {
    public static CrossSceneObjectManager instance;

    public List<CrossSceneObject> crossSceneObjects = new List<CrossSceneObject>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Spawns each record of this type that has no live instance, when it was saved in this chapter
    /// or is not fixed in place. Example: a dog saved in chapter 3 and not fixed spawns at a
    /// chapter 5 spawner; if fixed, it does not spawn. Every matching record's current chapter
    /// becomes chapterID, even when nothing spawns. Several matching records all spawn at the same
    /// position.
    /// </summary>
    public void CheckForObjectsToLoad(int chapterID, Vector3 position, CrossSceneObjectType objectType)
    {
        for (int i = 0; i < crossSceneObjects.Count; i++)
        {
            if(crossSceneObjects[i].objectType == objectType && crossSceneObjects[i].activeGameObject == null)
            {
                if (crossSceneObjects[i].savedScenePosition == chapterID)
                {
                    crossSceneObjects[i].activeGameObject = Instantiate(crossSceneObjects[i].objectPrefab, position, Quaternion.identity);
                    
                }
                else if(!crossSceneObjects[i].fixedInPlace)
                {
                    crossSceneObjects[i].activeGameObject = Instantiate(crossSceneObjects[i].objectPrefab, position, Quaternion.identity);
                  
                }
                crossSceneObjects[i].curentScenePosition = chapterID;
            }
        }
    }

    /// <summary>
    /// Same as the first overload, but it also wires the spawned shape into the zoom zone and into
    /// the chapter's shapes list. It assumes that the zone's parent holds the ChapterController.
    /// </summary>
    public void CheckForObjectsToLoad(int chapterID, Vector3 position, CrossSceneObjectType objectType, ZoomZone spawningZoneZoom)
    {
        for (int i = 0; i < crossSceneObjects.Count; i++)
        {
            if (crossSceneObjects[i].objectType == objectType && crossSceneObjects[i].activeGameObject == null)
            {
                if (crossSceneObjects[i].savedScenePosition == chapterID)
                {
                    crossSceneObjects[i].activeGameObject = Instantiate(crossSceneObjects[i].objectPrefab, position, Quaternion.identity);
                    
                }
                else if (!crossSceneObjects[i].fixedInPlace)
                {
                    crossSceneObjects[i].activeGameObject = Instantiate(crossSceneObjects[i].objectPrefab, position, Quaternion.identity);
                   
                }
                crossSceneObjects[i].curentScenePosition = chapterID;
                // A fixed object saved in another chapter was not spawned, so there is nothing to wire.
                if (crossSceneObjects[i].activeGameObject == null)
                {
                    continue;
                }
                // The zone's shape data becomes the spawned object's first ShapesObjectData in its
                // children, and clicking the zone then starts draw mode on it.
                spawningZoneZoom.shapeObjectdata = crossSceneObjects[i].activeGameObject.GetComponentInChildren<ShapesObjectData>();
                spawningZoneZoom.onClick.AddListener(spawningZoneZoom.shapeObjectdata.StartDrawMode);
               
                // Adding the shape to the chapter's list makes that chapter's all-drawn check wait
                // for this object too.
                spawningZoneZoom.gameObject.transform.parent.GetComponent<ChapterController>().shapes.Add(crossSceneObjects[i].activeGameObject.GetComponentInChildren<ShapesObjectData>());

            }
        }
    }

    /// <summary>
    /// Each record currently in the chapter loses its instance. Clearing the reference lets the
    /// next CheckForObjectsToLoad spawn it again.
    /// </summary>
    public void CheckForObjectsToUnload(int chapterID)
    {
        for (int i = 0; i < crossSceneObjects.Count; i++)
        {
            if (crossSceneObjects[i].curentScenePosition == chapterID)
            {
                Destroy(crossSceneObjects[i].activeGameObject);
                crossSceneObjects[i].activeGameObject = null;
            }
        }
    }

    /// <summary>
    /// Matches by instance reference and updates the first hit only; an object that is not found
    /// changes nothing.
    /// </summary>
    public void UpdateObjectPosition(int chapterID, GameObject objectToUpdate)
    {
        for (int i = 0; i < crossSceneObjects.Count; i++)
        {
            if(crossSceneObjects[i].activeGameObject == objectToUpdate)
            {
                crossSceneObjects[i].curentScenePosition = chapterID;
                return;
            }
        }
    }

    /// <summary>
    /// Same lookup as UpdateObjectPosition, but it sets the saved chapter that decides where a
    /// fixed object may respawn.
    /// </summary>
    public void UpdateObjectPositionToSpawn(int chapterID, GameObject objectToUpdate )
    {
        for (int i = 0; i < crossSceneObjects.Count; i++)
        {
            if (crossSceneObjects[i].activeGameObject == objectToUpdate)
            {
                crossSceneObjects[i].savedScenePosition = chapterID;
                return;
            }
        }
    }

    /// <summary>
    /// For each record, the saved chapter is copied from every saved entry with the same prefab
    /// reference, so with duplicates the last one wins. Records with no match keep their value.
    /// </summary>
    public void LoadCrossSceneObjects(List<CrossSceneObject> savedCrossSceneObjects  )
    {
        for (int i = 0; i < crossSceneObjects.Count; i++)
        {
            for(int j = 0; j < savedCrossSceneObjects.Count; j++)
            {
                if(crossSceneObjects[i].objectPrefab == savedCrossSceneObjects[j].objectPrefab)
                {
                    crossSceneObjects[i].savedScenePosition = savedCrossSceneObjects[j].savedScenePosition;
                }
            }
        }
    }




}

[System.Serializable]
public class CrossSceneObject
{
    public GameObject objectPrefab; 
    public int savedScenePosition;
    public int curentScenePosition;
    /// <summary>
    /// When true, the object spawns only in the chapter stored in savedScenePosition.
    /// </summary>
    public bool fixedInPlace; 
    public GameObject activeGameObject;
    public CrossSceneObjectType objectType;
}
