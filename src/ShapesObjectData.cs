/*
 * Holds one drawable scene object's drawing state and drives it through drawing and customising.
 * Awake restores the drawn, redrawn, event and colour/pattern fields from the shape's save record.
 * SetCurrentObject turns those flags into which of the before and after objects is shown.
 * StartDrawMode prepares the scene and, after a delay in StartDrawModeTimer, hands the object to
 * DrawingManager. OnBeginDrawMode hides its shapes on the Drawing layer, and OnFinishCustomizeMode
 * brings them back, marks the object drawn, saves it and notifies related controllers.
 * OnForceFinishDrawMode instead rolls the fields back to the saved record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain record whose fields Awake and OnForceFinishDrawMode copy back into a ShapesObjectData.
/// canTap goes to the object's EnvironmentItemController when it has one.
/// </summary>
public class ShapesObjectDataSaveFile
{
    public int id;
    public int colourIndex;
    public int patternIndex;
    public bool shapeDrawn;
    public bool reDrawable;
    public bool shapeRedrawn;
    public bool shapeActionOccured;
    public bool canTap;

}

public class ShapesObjectData : MonoBehaviour
{
    public DrawObjectNPC npc;
    [NonSerialized]
    public Animator animator;
    public DoorController dc;
    public PlayAnimator pa;

    public Animator animatorBus;

    public CrystalPeiceController attachedCrystal;

    /// <summary>
    /// Number of colour and pattern choices that the scroll and random methods cycle through. With
    /// the default of 1, every scroll lands on index 0.
    /// </summary>
    public int countColorStyle = 1;
    public int countPatternStyle = 1;

    public GameObject objectBeforeBeDrawn;
    public GameObject objectAfterBeDrawn;

    public Transform artieMarkerFinishedDrawing;

    public ArtieWaitHelper awh;

    public int shapeID;

    [Serializable]
    public class ColorPalette
    {
        public List<Color> colors;
    }

    [Serializable]
    public class PatternPalette
    {
        public List<Texture> patterns;
    }

    public List<ColorPalette> colorPalettes;
    public List<PatternPalette> patternPalettes;

    public List<ShapeData> shapeList;

    public bool hasStateBefore;
    public bool hasAnimation;
	
	// Encapsulated booleans for checking shape drawn state
    public bool finishedCustomise;
    public bool alreadyDrawn;


    public bool waitingToDraw;
	
    public bool inEndScene;
	
    public UmbrellaPositionController upc;

    [HeaderAttribute("Preconfig (Do not touch)")]
    public CameraSizeHelper cameraSizeHelper;
    /// <summary>
    /// NonSerialized keeps the inspector from storing a value, so this initializer is what the
    /// field starts with.
    /// </summary>
    [NonSerialized]
    public string drawingSortingLayer = "Drawing objects";
    public GameObject[] colliders;
    public GameObject[] extraShapes;
    public DrawingSpriteLayerController[] drawingSpriteLayers;

    /// <summary>
    /// Current colour and pattern choices. Each method that changes them then calls UpdateColor or
    /// UpdatePattern on the shapes.
    /// </summary>
    public int indexColorStyle;
    public int indexPatternStyle;
    int savedIndexColorStyle;
    int savedIndexPatternStyle;

    /// <summary>
    /// Restored from the save record and read by SetCurrentObject. OnFinishCustomizeMode sets
    /// reDrawable every time, and sets shapeRedrawn on a repeat drawing or once the event has
    /// occurred.
    /// </summary>
    public bool reDrawable;
    public bool shapeRedrawn;
    public bool shapeActionOccured;

    // Sometimes we don't want to draw button bar (eg: when the shape is a HamsterBall.
    // This boolean will be used to check whether bars are active at the beginning of the
    // draw procss, and re-activate them at the end if they were active
    public bool isDog;

    public bool barsWereActive;

    // Use this for initialization
    void OnEnable()
    {
        // Colliders are active only once the object has been drawn.
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].SetActive(alreadyDrawn);
        }

        SetCurrentObject();
    }

    private void Awake()
    {
        animator = GetComponent<Animator>();
        for (int i = 0; i < shapeList.Count; i++)
        {
            shapeList[i].editMode = false;
            // Fix for black shapes upon first entering zone
            if (shapeList[i].meshFilter != null && shapeList[i].meshFilter.GetComponent<Renderer>() != null && shapeList[i].meshFilter.GetComponent<Renderer>().sharedMaterial != null)
            {
                // This changes the shared material, so every renderer using that material turns
                // white, not only this shape's.
                shapeList[i].meshFilter.GetComponent<Renderer>().sharedMaterial.color = Color.white;
            }
        }

        ShapesObjectDataSaveFile saveFile = null;

        // Shape IDs 1401 and 1501 never load a save record, so they always start from their
        // inspector values.
        if (shapeID != 1401 && shapeID != 1501)
        {
            saveFile = SaveLoadManager.instance.LoadShape(shapeID);
        }


        if (saveFile != null)
        {
            alreadyDrawn = saveFile.shapeDrawn;
            SetCurrentObject();
            reDrawable = saveFile.reDrawable;
            shapeRedrawn = saveFile.shapeRedrawn;
            shapeActionOccured = saveFile.shapeActionOccured;

            if (GetComponent<EnvironmentItemController>() != null)
            {
                GetComponent<EnvironmentItemController>().canTap = saveFile.canTap;
            }
            

            // An out-of-range saved index is ignored and the inspector value is kept. The bound
            // here is the palette list size, not countColorStyle.
            if (saveFile.colourIndex < colorPalettes.Count)
            {
                indexColorStyle = saveFile.colourIndex;
                savedIndexColorStyle = indexColorStyle;
            }
            if (saveFile.patternIndex < patternPalettes.Count)
            {
                indexPatternStyle = saveFile.patternIndex;
                savedIndexPatternStyle = indexPatternStyle;
            }

            for (int i = 0; i < shapeList.Count; i++)
            {
                shapeList[i].UpdatePattern();
                shapeList[i].UpdateColor();
            }
 
            if (npc != null)
            {
                npc.Celebrate();
            }
            
        }
        // Runs even without a save record, so the before and after objects match the inspector
        // flags.
        SetCurrentObject();


        if (alreadyDrawn)
        {
            // Objects are matched by GameObject name: a drawn Outhouse replays its door-close
            // animation, and a drawn Windmill turns on the animator of its first extra shape.
            if (gameObject.name == "Outhouse")
            {
                animator.enabled = true;
                animator.Play("DoorClose");
            }
            else if (gameObject.name == "Windmill")
            {                
                extraShapes[0].GetComponent<Animator>().SetBool("active", true);
            }
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    public void SetShapeRedrawable()
    {
        reDrawable = true;
    }

    public void SetShapeEventOccurred()
    {
        shapeActionOccured = true;
    }

    public void SetShapeRedrawn()
    {
        shapeRedrawn = true;
    }

    /// <summary>
    /// Steps by dir and wraps at either end. With countColorStyle 3, +1 from 2 gives 0 and -1 from
    /// 0 gives 2. A larger step past the end resets to 0 or count-1 rather than wrapping by the
    /// remainder.
    /// </summary>
    public void ScrollColor(int dir)
    {
        indexColorStyle += dir;
        if (dir < 0)
        {
            if (indexColorStyle < 0)
            {
                indexColorStyle = countColorStyle-1;
            }
        }
        else
        {
            if (indexColorStyle >= countColorStyle)
            {
                indexColorStyle = 0;
            }
        }
        for (int i = 0; i < shapeList.Count; i++)
        {
            shapeList[i].UpdateColor();
        }
    }

    /// <summary>
    /// Same wrap rule as ScrollColor, applied over countPatternStyle.
    /// </summary>
    public void ScrollPattern(int dir)
    {
        indexPatternStyle += dir;
        if (dir < 0)
        {
            if (indexPatternStyle < 0)
            {
                indexPatternStyle = countPatternStyle-1;
            }
        }
        else
        {
            if (indexPatternStyle >= countPatternStyle)
            {
                indexPatternStyle = 0;
            }
        }
        for (int i = 0; i < shapeList.Count; i++)
        {
            shapeList[i].UpdatePattern();
        }
    }

    public void ResetColorPatterns()
    {
        indexColorStyle = 0;
        indexPatternStyle = 0;

        for (int i = 0; i < shapeList.Count; i++)
        {
            shapeList[i].UpdateColor();
        }

        for (int i = 0; i < shapeList.Count; i++)
        {
            shapeList[i].UpdatePattern();
        }
    }

    /// <summary>
    /// Picks random indexes that differ from the current ones whenever more than one choice exists.
    /// A roll that repeats the current index is bumped to the next one, wrapping to 0. With 3
    /// colours and current index 2, a roll of 2 becomes 0.
    /// </summary>
    public void RandomCustomization()
    {
        int randomColorIndex = UnityEngine.Random.Range(0, countColorStyle);
        int randomPatternIndex = UnityEngine.Random.Range(0, countPatternStyle);
        if (1 < countColorStyle)
        {
            if (randomColorIndex == indexColorStyle)
            {
                ++randomColorIndex;
                if (randomColorIndex == countColorStyle)
                {
                    randomColorIndex = 0;
                }
            }
        }
        if (1 < countPatternStyle)
        {
            if (randomPatternIndex == indexPatternStyle)
            {
                ++randomPatternIndex;
                if (randomPatternIndex == countPatternStyle)
                {
                    randomPatternIndex = 0;
                }
            }
        }
        indexColorStyle = randomColorIndex;
        indexPatternStyle = randomPatternIndex;

        for (int i = 0; i < shapeList.Count; i++)
        {
            shapeList[i].UpdateColor();
            shapeList[i].UpdatePattern();
        }
    }

    public void OnFinishAnimation()
    {
        if (hasAnimation)
        {
            DrawingManager.GetInstance().OnFinishAnimation();
        }
    }

    /// <summary>
    /// Returns only the shapes flagged mustBeDrawn, ordered by List.Sort's default comparer for
    /// ShapeData.
    /// </summary>
    public List<ShapeData> GetMustDrawShapes()
    {
        List<ShapeData> dataList = new List<ShapeData>();
        for (int i = 0; i < shapeList.Count; i++)
        {
            if (shapeList[i].mustBeDrawn)
            {
                dataList.Add(shapeList[i]);
            }
        }
        dataList.Sort();
        return dataList;
    }

    public void StartDrawMode()
    {
        if (GetComponent<EnvironmentItemController>() != null && GetComponent<EnvironmentItemController>().AIDriven)
        {
            GetComponent<EnvironmentItemController>().AIController.SetAIActive(false);
        }

        if (GetComponent<EnvironmentItemController>() != null)
        {
            GetComponent<EnvironmentItemController>().isDrawing = true;
        }
        if (upc != null)
        {
            upc.drawing = true;
        }

        // Drawing audio is switched on here and switched back in OnFinishCustomizeMode or
        // OnForceFinishDrawMode.
        BackgroundMusicController.instance.ChangeAudio(AudioTrackType.Drawing);
        BackgroundAmbienceController.instance.ChangeAudio(AudioTrackType.Drawing);

        if (shapeID == 101)
        {
            ButterFlyController.instance.DeactivateToDraw();
        }

        // This runs before the early return below, so even a blocked call leaves the object
        // active.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (GetComponent<DogEventHelper>() != null)
        {
            GetComponent<DogEventHelper>().DeactivateDog();
        }

        // Every step above runs on each call. This check then stops a second call, or a call made
        // while DrawingManager is customising, from starting the timer again.
        if (waitingToDraw || DrawingManager.GetInstance().isCustomizingMode)
        {
            return;
        }
        if (animator != null)
        {
            if (!isDog)
            {
                animator.Play("idle");
            }
            else
            {
                animator.Play("idle_drawing");
            }
        }
        
        
        // Stays set until OnFinishDrawMode clears it.
        waitingToDraw = true;
        ArtieImageController imageController = GetComponent<ArtieImageController>();
        if (imageController != null)
        {
            imageController.enabled = false;
        }

        CarImageController carImageController = GetComponent<CarImageController>();
        if (carImageController != null)
        {
            carImageController.enabled = false;
        }

        if (ArtieMotorController.instance != null)
        {
            ArtieMotorController.instance.SetRestrictedMovementState(true);
        }
        barsWereActive = CutSceneController.instance.BarsActive();
        StartCoroutine(StartDrawModeTimer());

        if (barsWereActive)
        {
            CutSceneController.instance.ToggleBars(false);
        }
    }

    /// <summary>
    /// Waits for DrawingManager's start delay, plays the idle pose again, and waits another 0.1 s.
    /// It then prepares every shape and hands the object to DrawingManager.DrawObject.
    /// </summary>
    IEnumerator StartDrawModeTimer()
    {
        yield return new WaitForSeconds(DrawingManager.GetInstance().delayStartDrawing);
        if (animator != null)
        {
            if (!isDog)
            {
                animator.Play("idle");
            }
            else
            {
                animator.Play("idle_drawing");
            }
        }
        yield return new WaitForSeconds(0.1f);

        if (GetComponent<EnvironmentItemController>() != null)
        {
            GetComponent<EnvironmentItemController>().tapAnimationEnded = true; // Fix for visual bug where item would go back to idle pose shortly before animation.
            GetComponent<EnvironmentItemController>().tapAnimationPlaying = false;
        }

        for (int i = 0; i < shapeList.Count; i++)
        {
            shapeList[i].PrepareToDraw();
        }

        // The after-state object is shown here only when DrawingManager is neither drawing nor
        // customising.
        if (hasStateBefore && !DrawingManager.GetInstance().isDrawing && !DrawingManager.GetInstance().isCustomizingMode)
        {
            objectAfterBeDrawn.SetActive(true);
            objectBeforeBeDrawn.SetActive(false);
        }

        if (animatorBus != null)
        {
            animatorBus.enabled = false;
        }

        // When the crystal has a csfh, clouds are paused and the csfh overload of DrawObject is
        // used.
        if (attachedCrystal != null && attachedCrystal.csfh != null)
        {
            CloudController.instance.paused = true;
        }

        if (attachedCrystal != null && attachedCrystal.csfh != null)
        {
            DrawingManager.GetInstance().DrawObject(this, attachedCrystal.csfh);
        }
        else
        {
            DrawingManager.GetInstance().DrawObject(this);
        }
        
    }

    public void OnClick()
    {

    }

    /// <summary>
    /// Moves every shape mesh and non-null pattern to the Drawing layer and hides them, along with
    /// colliders and extra shapes. OnFinishDrawMode and OnFinishCustomizeMode between them bring
    /// these back into view and back to Default.
    /// </summary>
    public void OnBeginDrawMode()
    {
        for (int i = 0; i < shapeList.Count; i++)
        {
            shapeList[i].meshFilter.gameObject.layer = LayerMask.NameToLayer("Drawing");
            shapeList[i].gameObject.SetActive(false);
            for (int j = 0; j < shapeList[i].patterns.Count; j++)
            {
                if (shapeList[i].patterns[j].pattern != null)
                {
                    shapeList[i].patterns[j].SetLayer(LayerMask.NameToLayer("Drawing"));
                    shapeList[i].patterns[j].SetActive(false);
                }
            }
        }

        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].SetActive(false);
        }

        for (int i = 0; i < extraShapes.Length; i++)
        {
            extraShapes[i].SetActive(false);
        }
    }

    /// <summary>
    /// Reloads the save record so flags and indexes return to their saved values; without a record,
    /// the current fields are kept. It then puts shapes back on the Default layer, shows them and
    /// the extra shapes, and sets colliders from alreadyDrawn.
    /// </summary>
    public void OnForceFinishDrawMode()
    {
        ShapesObjectDataSaveFile saveFile = null;

        if (shapeID != 1401 && shapeID != 1501)
        {
            saveFile = SaveLoadManager.instance.LoadShape(shapeID);
        }

        if (saveFile != null)
        {
            alreadyDrawn = saveFile.shapeDrawn;
            SetCurrentObject();
            reDrawable = saveFile.reDrawable;
            shapeRedrawn = saveFile.shapeRedrawn;
            shapeActionOccured = saveFile.shapeActionOccured;
            if (GetComponent<EnvironmentItemController>() != null)
            {
                GetComponent<EnvironmentItemController>().canTap = saveFile.canTap;
            }

            if (saveFile.colourIndex < colorPalettes.Count)
            {
                indexColorStyle = saveFile.colourIndex;
            }

            if (saveFile.patternIndex < patternPalettes.Count)
            {
                indexPatternStyle = saveFile.patternIndex;
            }
        }

        for (int i = 0; i < shapeList.Count; i++)
        {
            shapeList[i].OnFinishDrawObject();
            shapeList[i].meshFilter.gameObject.layer = LayerMask.NameToLayer("Default");
            shapeList[i].gameObject.SetActive(true);
            for (int j = 0; j < shapeList[i].patterns.Count; j++)
            {
                if (shapeList[i].patterns[j].pattern != null)
                {
                    shapeList[i].patterns[j].SetLayer(LayerMask.NameToLayer("Default"));
                }
            }
            shapeList[i].UpdateColor();
            shapeList[i].UpdatePattern();
        }

        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].SetActive(alreadyDrawn);
        }

        for (int i = 0; i < extraShapes.Length; i++)
        {
            extraShapes[i].SetActive(true);
        }


        SetCurrentObject();

        ArtieMotorController.instance.SetRestrictedMovementState(true);
        BackgroundMusicController.instance.ReturnToBackgroundMusic();
        BackgroundAmbienceController.instance.ReturnToBackgroundMusic();

        if (EndSceneResumeFromDrawHelper.instance != null)
        {
            EndSceneResumeFromDrawHelper.instance.ReActivateEndScene();
        }
    }
    /// <summary>
    /// Shows the after-state object and clears waitingToDraw so that StartDrawMode can run again.
    /// Layers and progress flags are left to OnFinishCustomizeMode.
    /// </summary>
    public void OnFinishDrawMode()
    {
        objectAfterBeDrawn.SetActive(true);

        waitingToDraw = false;

        for (int i = 0; i < shapeList.Count; i++)
        {
            shapeList[i].gameObject.SetActive(true);
            shapeList[i].OnFinishDrawObject();
        } 

        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].SetActive(true);
        }
        
    }

    public void OnStartCustomizeMode()
    {
        for (int i = 0; i < drawingSpriteLayers.Length; i++)
        {
            drawingSpriteLayers[i].OnStartCustomizingMode();
        }
    }

    /// <summary>
    /// A second completion marks the object redrawn. alreadyDrawn is set before SetCurrentObject so
    /// the after-state object is chosen.
    /// </summary>
    public void OnFinishCustomizeMode()
    {
        if (alreadyDrawn)
        {
            shapeRedrawn = true;
        }

        alreadyDrawn = true;

        // The environment collider is registered once the shape counts as drawn. On a redraw it is
        // already registered, so it is not added twice.
        if (GetComponent<EnvironmentColliderRegister>())
        {
            GetComponent<EnvironmentColliderRegister>().AddCollider();
        }

        for (int i = 0; i <extraShapes.Length; i++)
        {
            extraShapes[i].SetActive(true);
        }

        if (gameObject.name == "Windmill")
        {            
            extraShapes[0].GetComponent<Animator>().SetBool("active", true);
        }

        SetCurrentObject();

        if (GetComponent<EnvironmentItemController>())
        {
            GetComponent<EnvironmentItemController>().tapAnimationPlaying = false;
        }

        for (int i = 0; i < shapeList.Count; i++)
        {
            shapeList[i].meshFilter.gameObject.layer = LayerMask.NameToLayer("Default");
            
            for (int j = 0; j < shapeList[i].patterns.Count; j++)
            {
                if (shapeList[i].patterns[j].pattern != null)
               {
                    shapeList[i].patterns[j].SetLayer(LayerMask.NameToLayer("Default"));
                }
            }
        }

        for (int i = 0; i < drawingSpriteLayers.Length; i++)
        {
            drawingSpriteLayers[i].OnFinishCustomizingMode();
        }

        if (npc != null)
        {
            npc.Celebrate();
        }

        if (animator != null)
        {
            animator.enabled = true;
        }

        if (animatorBus != null)
        {
            animatorBus.enabled = true;
        }

        finishedCustomise = true;


        ArtieImageController imageController = GetComponent<ArtieImageController>();
        if(imageController != null)
        {
            imageController.enabled = true;
        }

        CarImageController carImageController = GetComponent<CarImageController>();
        if (carImageController != null)
        {
            carImageController.enabled = true;
        }


        // Once the shape's event has occurred, finishing a customisation marks it redrawn, which
        // makes SetCurrentObject show the after state.
        if (shapeActionOccured == true && shapeRedrawn == false)
        {
            shapeRedrawn = true;
            
        }

        // Outside village zones, the zone's redraw allowance is withdrawn and the speech bubble's
        // redraw state is cleared.
        if (ChapterManager.instance.currentChapter.zoomZone.isVillageZone != true)
        {
            ChapterManager.instance.currentChapter.zoomZone.reDrawAllowed = false;
            ArtieMotorController.instance.gameObject.GetComponent<SpeechBubbleController>().SetStateReDraw(false);
        }

        // Set before SaveShape so the saved record includes it.
        reDrawable = true;

        SaveLoadManager.instance.SaveShape(this);

        // Shape 202 also marks the object tagged butterfly as having had its event and saves that
        // object too. FindGameObjectWithTag returns null when no active object has the tag.
        if (shapeID == 202)
        {
            GameObject butterfly = GameObject.FindGameObjectWithTag("butterfly");
            butterfly.GetComponent<ShapesObjectData>().shapeActionOccured = true;
            SaveLoadManager.instance.SaveShape(butterfly.GetComponent<ShapesObjectData>());
        }

        SaveLoadManager.instance.SaveGameState();

        // The waiting-to-collect flag is raised only for an uncollected crystal on shapes other
        // than 601. The crystal is saved and earned on every completion, including redraws.
        if (attachedCrystal != null)
        {
            if (!attachedCrystal.crystalCollected)
            {
                if (shapeID != 601)
                {
                    ArtieAnimationController.instance.isWaitingToCollectCrystal = true;
                }
            }
            else
            {
                ArtieAnimationController.instance.isWaitingToCollectCrystal = false;
            }

            
            SaveLoadManager.instance.SaveCrystal(true, shapeID);
            attachedCrystal.EarntCrystal();
            if (shapeID == 601)
            {
                if (attachedCrystal != null && attachedCrystal.csfh != null)
                {
                    attachedCrystal.csfh.canPlayTractorMoveAnim = true;
                }
            }
        }
        else
        {
            ArtieAnimationController.instance.isWaitingToCollectCrystal = false;
        }

        if (dc != null)
        {
            dc.FinishedDrawing();
        }

        if (pa != null)
        {
            pa.PlayLaser();
        }

        if (upc != null)
        {
            upc.drawing = false;
        }
        
        if (barsWereActive)
        {
            CutSceneController.instance.ToggleBars(true);
        }

        if (shapeID == 101)
        {
            ButterFlyController.instance.Reactivate();
        }

        ArtieMotorController.instance.moveDirection = MoveDirection.Right;

        // Shape 601 skips the celebration, as it skipped the crystal wait above.
        if (shapeID != 601)
        {

            ArtieAnimationController.instance.isCelebratingDrawing = true;

        }

        ArtieMotorController.instance.SetRestrictedMovementState(true);
        // Check if player is now on a new level
        ChapterManager.instance.UpdateLatestLevel();

        BackgroundMusicController.instance.ReturnToBackgroundMusic();
        BackgroundAmbienceController.instance.ReturnToBackgroundMusic();

        if (GetComponent<EnvironmentItemController>() != null)
        {
            GetComponent<EnvironmentItemController>().isDrawing = false;
        }

        if (awh != null)
        {
            awh.Disable();
        }
        
    }

    /// <summary>
    /// Saves on destruction only when a save file already exists for this shape, so shapeID 12
    /// checks "Shape12.shape" and a shape never saved stays unsaved.
    /// </summary>
    private void OnDestroy()
    {
        if (ES2.Exists("Shape" + shapeID.ToString() + ".shape"))
        {
            SaveLoadManager.instance.SaveShape(this);
        }
    }

    /// <summary>
    /// Chooses which of the before and after objects is active, and does nothing when
    /// hasStateBefore is false. Once the event has occurred outside the end scene, the after state
    /// needs shapeRedrawn whatever alreadyDrawn says; otherwise alreadyDrawn decides. For example,
    /// a shape that is drawn, has had its event and is not redrawn shows the before object.
    /// </summary>
    public void SetCurrentObject()
    {
        if(hasStateBefore)
        {
            
            if(shapeActionOccured == true && !inEndScene)
            {
                if(shapeRedrawn == true)
                {
                    objectBeforeBeDrawn.SetActive(false);
                    objectAfterBeDrawn.SetActive(true);
                    if(animator != null)
                    {
                        animator.enabled = true;
                    }
                }
                else
                {
                    objectBeforeBeDrawn.SetActive(true);
                    objectAfterBeDrawn.SetActive(false);
                }
            }
            else if(alreadyDrawn == true)
            {
                objectBeforeBeDrawn.SetActive(false);
                objectAfterBeDrawn.SetActive(true);
                if (animator != null)
                {
                    animator.enabled = true;
                }
            }
            else
            {
                objectBeforeBeDrawn.SetActive(true);
                objectAfterBeDrawn.SetActive(false);
            }
        }
    }
}
