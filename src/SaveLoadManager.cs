/*
 * Persists progress through ES2 entries named by key: one GameState file, the cs.cs chapter state,
 * per-ID entries for shapes, crystals and wait helpers, and purchase markers whose existence alone
 * is the stored fact. LoadGameState pushes the saved GameState into the pencil, umbrella,
 * chapter-config and cross-scene-object singletons. SaveGameState gathers the same values back
 * before writing. ResetGame deletes the known entries and reloads the main scene.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;

using UnityEngine.Purchasing;
using System.Security.Cryptography;



public class SaveLoadManager : MonoBehaviour {

	public static SaveLoadManager instance;

	void Awake () {
		instance = this;
	}

	public ChapterState cs;

    public GameState currentGameState;
    string gameStateFilename = "GameState.artie";

    public void LoadGameState(){

        // The chapter state is loaded when present but, unlike the game state, left unchanged when
        // absent.
        if (ES2.Exists ("cs.cs")) {
			cs = ES2.Load<ChapterState> ("cs.cs");
		}

        //load data into return scene manager
        if (ES2.Exists (gameStateFilename)){
            currentGameState = ES2.Load<GameState>(gameStateFilename);

            ArtieAnimationController.instance.hasPencil = currentGameState.artieHasPencil;
            ArtieMotorController.instance.hasUmbrella = currentGameState.artieHasUmbrella;


            ChapterManager.instance.chapterConfigs = currentGameState.chapterConfigs;

            // Saved objects are matched to live ones by objectType; if several saved entries share
            // a type, the last one wins. Live objects with no saved match keep their scene values.
            for (int i = 0; i < CrossSceneObjectManager.instance.crossSceneObjects.Count; i++)
            {
                for (int j = 0; j < currentGameState.crossSceneObjects.Count; j++)
                {
                    if (CrossSceneObjectManager.instance.crossSceneObjects[i].objectType == currentGameState.crossSceneObjects[j].objectType)
                    {
                        CrossSceneObjectManager.instance.crossSceneObjects[i].fixedInPlace = currentGameState.crossSceneObjects[j].fixedInPlace;
                        CrossSceneObjectManager.instance.crossSceneObjects[i].savedScenePosition = currentGameState.crossSceneObjects[j].savedScenePosition;
                        CrossSceneObjectManager.instance.crossSceneObjects[i].objectType = currentGameState.crossSceneObjects[j].objectType;
                    }
                }
            }
        }else{
            // A missing file yields the GameState constructor's defaults, and the other singletons
            // keep their current values.
            currentGameState = new GameState();
        }
	}

    /// <summary>
    /// Returns null when no entry exists; ID 101 reads the key Shape101.shape. LoadCrystal and
    /// LoadArtieWaitHelper follow the same pattern.
    /// </summary>
    public ShapesObjectDataSaveFile LoadShape(int shapeID)
    {
        if (ES2.Exists("Shape" + shapeID + ".shape"))
        {
            return ES2.Load<ShapesObjectDataSaveFile>("Shape" + shapeID + ".shape");
        }

        return null;
    }

    public void SaveShape(ShapesObjectData shapeObjectData)
    {
        // canTap is read from the EnvironmentItemController on the shape's object, so that
        // component must be present.
        ES2.Save(new ShapesObjectDataSaveFile()
        {
            canTap = shapeObjectData.gameObject.GetComponent<EnvironmentItemController>().canTap,
            id = shapeObjectData.shapeID,
            colourIndex = shapeObjectData.indexColorStyle,
            patternIndex = shapeObjectData.indexPatternStyle,
            shapeDrawn = shapeObjectData.alreadyDrawn,
            reDrawable = shapeObjectData.reDrawable,
            shapeRedrawn = shapeObjectData.shapeRedrawn,
            shapeActionOccured = shapeObjectData.shapeActionOccured
        }, "Shape" + shapeObjectData.shapeID + ".shape");
    }

    public CrystalState LoadCrystal(int shapeID)
    {
        if (ES2.Exists("Crystal" + shapeID + ".crystal"))
        {
            return ES2.Load<CrystalState>("Crystal" + shapeID + ".crystal");
        }

        return null;
    }

    public void SaveCrystal(bool crystalCollected, int shapeID)
    {
        ES2.Save(new CrystalState()
        {
            collectedCrystal = crystalCollected,
            shapeID = shapeID
        }, "Crystal" + shapeID + ".crystal");
    }

    public void SaveArtieWaitHelper(ArtieWaitHelper awh){
        ES2.Save(awh, "awh" + awh.id + ".awh");
    }

    public ArtieWaitHelper LoadArtieWaitHelper(int id)
    {
        if (ES2.Exists("awh" + id + ".awh"))
        {
            return ES2.Load<ArtieWaitHelper>("awh" + id + ".awh");
        }else{
            return null;
        }
        
    }

    private void OnApplicationPause(bool paused)
    {

        // Saves only on pause, and only when both the Shape101 and Shape102 entries exist.
        if (paused)
        {
            if (ES2.Exists("Shape101.shape") && ES2.Exists("Shape102.shape"))
            {
                SaveGameState();
            }
        }
    }

    public void SaveIAP(BuildType typeToSave){
        // The stored value is an empty string; LoadIAP checks only that the key, the enum name
        // plus .buildtype, exists.
        ES2.Save("", typeToSave + ".buildtype");
    }

    public bool LoadIAP(BuildType typeToLoad){
        if (ES2.Exists(typeToLoad + ".buildtype"))
        {
            return true;
        }else{
            return false;
        }
    }

    public void SaveGameState(){
        // Chapter configs are refreshed first so the stored list reflects the current chapters.
        ChapterManager.instance.UpdateChapterConfig();

        currentGameState.chapterConfigs = ChapterManager.instance.chapterConfigs;
        currentGameState.crossSceneObjects = CrossSceneObjectManager.instance.crossSceneObjects;
        currentGameState.artieHasPencil = ArtieAnimationController.instance.hasPencil;
        currentGameState.artieHasUmbrella = ArtieMotorController.instance.hasUmbrella;

        // Chapters with id 52 or 53 store the fixed level 10 - Car1 instead of their own scene
        // name, so InitialSceneLoad resumes from that scene.
        if(ChapterManager.instance.currentChapter.id !=52 && ChapterManager.instance.currentChapter.id !=53){
            currentGameState.currentLevel = ChapterManager.instance.currentChapter.gameObject.scene.name;
        }else{
            currentGameState.currentLevel = "10 - Car1";
        }

        ES2.Save(currentGameState, gameStateFilename);
    }

    void OnApplicationQuit()
    {
        Debug.Log("quit");
    }

    /// <summary>
    /// Deletes only keys built from i = 1 to 15 with the suffixes 01, 02 and 03; for i = 12 these
    /// include Shape1201.shape and Crystal1203.crystal. Entries with other IDs remain.
    /// </summary>
    public void ResetGame(){
        //clear out saved shape, crystal and wait helper files
        for (int i = 1; i < 16; i++)
        {
            if (ES2.Exists("Shape" + i + "01.shape"))
            {
                ES2.Delete("Shape" + i + "01.shape");
            }

            if (ES2.Exists("Crystal" + i + "01.crystal"))
            {
                ES2.Delete("Crystal" + i + "01.crystal");
            }
            if (ES2.Exists("Shape" + i + "02.shape"))
            {
                ES2.Delete("Shape" + i + "02.shape");
            }

            if (ES2.Exists("Crystal" + i + "02.crystal"))
            {
                ES2.Delete("Crystal" + i + "02.crystal");
            }
            if (ES2.Exists("Shape" + i + "03.shape"))
            {
                ES2.Delete("Shape" + i + "03.shape");
            }

            if (ES2.Exists("Crystal" + i + "03.crystal"))
            {
                ES2.Delete("Crystal" + i + "03.crystal");
            }

            if (ES2.Exists("awh" + i + "01.awh"))
            {
                ES2.Delete("awh" + i + "01.awh");
            }
            if (ES2.Exists("awh" + i + "02.awh"))
            {
                ES2.Delete("awh" + i + "02.awh");
            }
            if (ES2.Exists("awh" + i + "03.awh"))
            {
                ES2.Delete("awh" + i + "03.awh");
            }
        }

        if(ES2.Exists("cs.cs")){
            ES2.Delete("cs.cs");
        }

        if (ES2.Exists(gameStateFilename))
        {
            ES2.Delete(gameStateFilename);
        }

        // Loading Main Scene without a mode replaces every loaded scene.
        SceneManager.LoadScene("Main Scene");
    }
}

/// <summary>
/// Saved snapshot of progress; the pencil and umbrella flags default to false.
/// </summary>
public class GameState{
    public List<ChapterControllerConfig> chapterConfigs;
    public List<CrossSceneObject> crossSceneObjects;
    public string currentLevel;
    public int crystalLevel;
    public bool artieHasPencil;
    public bool artieHasUmbrella;

    public GameState(){
        chapterConfigs = new List<ChapterControllerConfig>();
        // A new game starts at level 01 - Stone-Butterfly, with no chapter configs or cross-scene
        // objects.
        currentLevel = "01 - Stone-Butterfly";
        crystalLevel = 0;
        crossSceneObjects = new List<CrossSceneObject>();

    }
}
