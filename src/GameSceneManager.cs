/*
 * Keeps a sliding window of additively loaded chapter scenes, ordered by chapterSceneNames: the
 * current chapter plus its previous and next neighbours where they exist. activeScenes records
 * each loaded scene with its index, and its lowest and highest indices mark the window's ends.
 * InitialSceneLoad builds the window from the saved level, and ChangeScene either slides it one
 * step or rebuilds it for a jump. Each new scene is followed by a 0.1 s wait and an
 * AssignNewChapter call naming its role.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameSceneManager : MonoBehaviour {
		
	public static GameSceneManager instance;

    public string savedScene = "";

    /// <summary>
    /// Must list chapter scenes in play order, because neighbours are found at index ±1.
    /// </summary>
    [HideInInspector]public List<string> chapterSceneNames;

	private List<ActiveScene> activeScenes = new List<ActiveScene>();

    public GameObject monsterPopup;
    
    /// <summary>
    /// Copies the stored sound and music switches into SoundButton's static flags at startup.
    /// </summary>
    void Awake () {
		instance = this;


        SoundButton.sfxActive = PlayerPrefsManager.GetBooleanSound("SFX");
        SoundButton.musicActive = PlayerPrefsManager.GetBooleanSound("music");
	}

    public IEnumerator InitialSceneLoad(string CurrentScene){

        ChapterManager.instance.isLoading = true;

        //read saved data
        SaveLoadManager.instance.LoadGameState();



        ChapterManager.instance.LoadingScenesStarted();

        savedScene = SaveLoadManager.instance.currentGameState.currentLevel;

        int startSceneIndex;

        if (savedScene == "")
        {
            startSceneIndex = GetSceneIndex(CurrentScene);

            yield return StartCoroutine(AddScene(CurrentScene, startSceneIndex));
        }
        else
        {
            startSceneIndex = GetSceneIndex(savedScene);

            yield return StartCoroutine(AddScene(savedScene, startSceneIndex));
        }

        yield return new WaitForSeconds(0.1f);
        ChapterManager.instance.AssignNewChapter(NewChapterType.Current);

		if(startSceneIndex > 0){
            yield return StartCoroutine(AddScene(chapterSceneNames[startSceneIndex - 1], startSceneIndex - 1));
            yield return new WaitForSeconds(0.1f);
            ChapterManager.instance.AssignNewChapter(NewChapterType.Previous);
		}
		if(startSceneIndex+1 < chapterSceneNames.Count){
			yield return StartCoroutine(AddScene(chapterSceneNames[startSceneIndex + 1], startSceneIndex+1));
            yield return new WaitForSeconds(0.1f);
            ChapterManager.instance.AssignNewChapter(NewChapterType.Next);
		}

        Debug.Log("loaded all");

        // Artie is placed only after the neighbours are loaded and chapters assigned, since the
        // marker belongs to the current chapter.
        ArtieMotorController.instance.transform.position = ChapterManager.instance.currentChapter.artieMarker.position;

		ChapterManager.instance.LoadingScenesComplete();

    }

    public void ChangeScene(SceneChangeType sceneChangeType, string newScene = ""){

        ChapterManager.instance.isLoading = true;


        // Leaving a fully drawn chapter marks it redrawable.
        if(ChapterManager.instance.currentChapter.allShapesDrawn){
            ChapterManager.instance.currentChapter.reDrawable = true;
        }


		switch(sceneChangeType){
			case SceneChangeType.Forward:
				StartCoroutine(LoadNextScene());
			break;
			case SceneChangeType.Backward:
				StartCoroutine(LoadPreviousScene());
				break;
            case SceneChangeType.Jump:
                // Car mode is disabled even when newScene is empty and no jump follows.
                ArtieMotorController.instance.DisableCarMode(Vector3.zero);
                if(newScene.Length > 0){
                StartCoroutine(JumpToScene(newScene));
                }
            break;
		}
    }

    IEnumerator JumpToScene(string sceneName){
        ChapterManager.instance.LoadingScenesStarted();

        //unload obj resets if applicable
        if(ChapterManager.instance.previousChapter != null)
        {
            CrossSceneObjectManager.instance.CheckForObjectsToUnload(ChapterManager.instance.previousChapter.id);
        }

        if (ChapterManager.instance.currentChapter != null)
        {
            CrossSceneObjectManager.instance.CheckForObjectsToUnload(ChapterManager.instance.currentChapter.id);
        }

        if (ChapterManager.instance.nextChapter != null)
        {
            CrossSceneObjectManager.instance.CheckForObjectsToUnload(ChapterManager.instance.nextChapter.id);
        }

        //remove scene objects

        for (int i = 0; i < activeScenes.Count; i++)
        {
            yield return StartCoroutine(RemoveSceneBatch(i));
        }

        //clear out list
        activeScenes.Clear();


        //find index of new scene
        int startSceneIndex = GetSceneIndex(sceneName);

        //add scene
        yield return StartCoroutine(AddScene(sceneName, startSceneIndex));
        yield return new WaitForSeconds(0.1f);

        ChapterManager.instance.AssignNewChapter(NewChapterType.Current);

        if (startSceneIndex > 0)
        {
            yield return StartCoroutine(AddScene(chapterSceneNames[startSceneIndex - 1], startSceneIndex - 1));
            yield return new WaitForSeconds(0.1f);
            ChapterManager.instance.AssignNewChapter(NewChapterType.Previous);
        }
        if (startSceneIndex + 1 < chapterSceneNames.Count)
        {
            yield return StartCoroutine(AddScene(chapterSceneNames[startSceneIndex + 1], startSceneIndex + 1));
            yield return new WaitForSeconds(0.1f);
            ChapterManager.instance.AssignNewChapter(NewChapterType.Next);
        }

        //artie movement fix
        ArtieMotorController.instance.SetRestrictedMovementState(false);
        ArtieAnimationController.instance.isCelebratingDrawing = false;
        ArtieAnimationController.instance.isWaitingToCollectCrystal = false;

        ArtieMotorController.instance.transform.parent.gameObject.SetActive(true);

        ArtieMotorController.instance.moveDirection = MoveDirection.Right;

        ArtieAnimationController.instance.SetIdle();
        ArtieAnimationController.instance.forceAnimUpdate = true;

        //set artie to correct position
        ArtieMotorController.instance.transform.position = ChapterManager.instance.currentChapter.artieMarker.position;
        // The camera takes only the marker's x; its y and z are kept.
        ArtieCameraController.instance.transform.position = new Vector3(ChapterManager.instance.currentChapter.artieMarker.position.x, ArtieCameraController.instance.transform.position.y, ArtieCameraController.instance.transform.position.z);

        ChapterManager.instance.LoadingScenesComplete();
        ArtieAnimationController.instance.hasHitWall = false;

        // Refreshes crystal display pieces from saved entries after the jump.
        CrystalMainController.instance.UpdateCrystalPieces();

        if(!monsterPopup.activeSelf){
            monsterPopup.SetActive(true);
        }
    }

	IEnumerator LoadNextScene(){

		// With more than two scenes loaded, the lowest-indexed one is unloaded. RemoveScene is
		// started without waiting, so that scene leaves activeScenes 0.1 s later, after the
		// highest index below has been read.
		if(activeScenes.Count > 2){
			//remove 1 scene, scene before first
            CrossSceneObjectManager.instance.CheckForObjectsToUnload(ChapterManager.instance.previousChapter.id);
			StartCoroutine(RemoveScene(GetPreviousSceneIndex()));
		}
		ChapterManager.instance.ForwardChapter();

		//add next scene if applicable
		int nextSceneToLoad = activeScenes[GetNextSceneIndex()].sceneIndex + 1;

		if(nextSceneToLoad < chapterSceneNames.Count){

			yield return StartCoroutine(AddScene(chapterSceneNames[nextSceneToLoad], nextSceneToLoad));
            yield return new WaitForSeconds(0.1f);
            ChapterManager.instance.AssignNewChapter(NewChapterType.Next);
		}

        
        ChapterManager.instance.isLoading = false;
	}
	
	IEnumerator LoadPreviousScene(){

		if(activeScenes.Count > 2){
			//remove 1 scene, scene after last
            CrossSceneObjectManager.instance.CheckForObjectsToUnload(ChapterManager.instance.nextChapter.id);
			StartCoroutine(RemoveScene(GetNextSceneIndex()));
		}
		ChapterManager.instance.BackwardChapter();

		//add previous scene if applicable
		int previousSceneToLoad = activeScenes[GetPreviousSceneIndex()].sceneIndex - 1;

		if(previousSceneToLoad > -1){
			
			yield return StartCoroutine(AddScene(chapterSceneNames[previousSceneToLoad], previousSceneToLoad));
            yield return new WaitForSeconds(0.1f);
            ChapterManager.instance.AssignNewChapter(NewChapterType.Previous);
		}

        ChapterManager.instance.isLoading = false;
	}

	/// <summary>
	/// Returns the list position, not the scene index, of the lowest-indexed active scene. For
	/// scene indices [5, 4, 6] it returns 1, and ties keep the earliest position. It needs at least
	/// one active scene.
	/// </summary>
	int GetPreviousSceneIndex(){
		int referenceSceneIndex = activeScenes[0].sceneIndex;
		int referenceIndex = 0;

		for(int i=0;i<activeScenes.Count;i++){
			if(activeScenes[i].sceneIndex < referenceSceneIndex){
				referenceSceneIndex = activeScenes[i].sceneIndex;
				referenceIndex = i;
			}
		}

		return referenceIndex;
	}

	/// <summary>
	/// Runs the same search for the highest scene index; for [5, 4, 6] it returns 2.
	/// </summary>
	int GetNextSceneIndex(){
		int referenceSceneIndex = activeScenes[0].sceneIndex;
		int referenceIndex = 0;
		
		for(int i=0;i<activeScenes.Count;i++){
			if(activeScenes[i].sceneIndex > referenceSceneIndex){
				referenceSceneIndex = activeScenes[i].sceneIndex;
				referenceIndex = i;
			}
		}

		return referenceIndex;

	}

	/// <summary>
	/// Returns -1 when the name is absent. A caller given -1 still loads that scene, skips the
	/// previous neighbour and loads chapterSceneNames[0] as next, since -1 + 1 = 0.
	/// </summary>
	int GetSceneIndex(string sceneName){

		int sceneIndex = -1;
		for(int i=0;i<chapterSceneNames.Count;i++){
			if(chapterSceneNames[i] == sceneName){
				sceneIndex = i;
				break;
			}
		}

		return sceneIndex;
	}

	IEnumerator AddScene(string sceneName, int sceneIndex){

		AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

		// The scene is registered before its load finishes, so activeScenes already includes
		// scenes that are still loading.
		activeScenes.Add(new ActiveScene(sceneName, sceneIndex));

		yield return asyncOperation;

	}

	/// <summary>
	/// Waits 0.1 s, then unloads the scene and drops its entry, which shifts the positions of later
	/// entries.
	/// </summary>
	IEnumerator RemoveScene(int activeSceneIndex){

        yield return new WaitForSeconds(0.1f);
		SceneManager.UnloadScene(activeScenes[activeSceneIndex].sceneName);
		activeScenes.RemoveAt(activeSceneIndex);
	}

    IEnumerator RemoveSceneBatch(int activeSceneIndex)
    {
        yield return new WaitForSeconds(0.1f);
        SceneManager.UnloadScene(activeScenes[activeSceneIndex].sceneName);
    }
}

/// <summary>
/// Pairs a loaded scene's name with its index in chapterSceneNames.
/// </summary>
public class ActiveScene{

	public string sceneName;
	public int sceneIndex;

	public ActiveScene(string name, int index){
		sceneName = name;
		sceneIndex = index;
	}
}
