/*
 * Defines a rectangular area, set as offsets from the object's position, that the player enters to
 * make it the camera's zoom zone and, where enabled, to turn on the drawing pencil and speech
 * bubbles. The outer rectangle sizes the trigger collider in Awake. Only the x range of the inner
 * rectangle decides where bubbles show and where umbrella mode applies. Entering the trigger
 * stores Artie's SpeechBubbleController in artieSBC and routes clicks on it to this zone's
 * onClick, and exiting undoes both. Update sets the bubble animators every frame from artieSBC,
 * the chapter's shapes and the zone's flags, and OnDestroy and Deactivate hide the bubbles when
 * the zone goes away.
 */
using UnityEngine;
using UnityEngine.Events;

public class ZoomZone : MonoBehaviour
{
    [Header("Editor Outlines")]
    public bool outlineActive;

    /// <summary>
    /// Outer corners, as offsets from transform.position; only Awake reads them for the collider,
    /// so later edits change the gizmo outline but not the trigger.
    /// </summary>
    public Vector3 bottomLeftOuter;
    public Vector3 topRightOuter;
    Color lineColourOuter = new Color(206f / 255f, 91f / 255f, 31f / 255f);
    /// <summary>
    /// Inner corners; the bubble and umbrella checks use only their x values, and the y values are
    /// used only for drawing the gizmo.
    /// </summary>
    public Vector3 bottomLeftInner;
    public Vector3 topRightInner;
    Color lineColourInner = new Color(221f / 255f, 55f / 255f, 201f / 255f);

    [Header("OtherSettings")]
    public float zoomLevel;
    BoxCollider2D bc2D;
    /// <summary>
    /// When set, Update shows the prompt on Artie's own bubble; when clear, each controller in
    /// speechBubbleControllers shows its own bubble.
    /// </summary>
    public bool artieThought;
    /// <summary>
    /// Update changes bubbles only while this is set, apart from the village redraw case, which is
    /// checked first.
    /// </summary>
    public bool isLinkedToBubble = true;
    /// <summary>
    /// Decides whether entry and exit toggle the pencil; DisableDrawingZone clears it and
    /// SetDrawMode sets it.
    /// </summary>
    public bool isDrawingZone = true;
    // if Artie has to think
    // Set's Artie's speech bubble
    public SpeechBubbleController[] speechBubbleControllers;

    /// <summary>
    /// Invoked through OnClick whenever Artie's bubble is clicked while its listener is bound to
    /// this zone.
    /// </summary>
    public UnityEvent onClick = new UnityEvent();
	// Used whene there is shape data like, chimney, tree's and stuff
	public ShapesObjectData shapeObjectdata;

    public ShapesObjectData[] shapeObjects;
    /// <summary>
    /// Recomputed on each entry: true only when every shape of the current chapter is reDrawable.
    /// </summary>
    public bool reDrawAllowed;

    /// <summary>
    /// Set on entry only in the pencil-drawing or all-shapes-drawn cases, or by SetDrawMode;
    /// cleared on exit.
    /// </summary>
    SpeechBubbleController artieSBC;
	/// <summary>
	/// Set true on entry; nothing in this class resets it.
	/// </summary>
	public bool setInZoomZone;
	/// <summary>
	/// When both this and ableToRedrawInVillage are set, Update keeps the redraw bubble on while
	/// artieSBC is set and skips the rest of the bubble logic.
	/// </summary>
	public bool isVillageZone;
	public bool ableToRedrawInVillage;
    public bool isUmbrellaZone;

    void Awake()
	{
		// Requires a BoxCollider2D on this object; without one the next line throws.
		bc2D = GetComponent<BoxCollider2D>();
		// The size is the outer width and height; for example, bottomLeftOuter (-5, -2) and
		// topRightOuter (5, 3) give a 10 x 5 box. The 2D size drops the z value.
		bc2D.size = new Vector3(topRightOuter.x - bottomLeftOuter.x, topRightOuter.y - bottomLeftOuter.y, bc2D.bounds.size.z);
		// Reads the local size just set, so the offset centres the box on the outer rectangle.
		// For the 10 x 5 example the offset is (0, 0.5).
		bc2D.offset = new Vector3(bottomLeftOuter.x + bc2D.size.x / 2, bottomLeftOuter.y + bc2D.size.y / 2, bc2D.bounds.center.z);
	}

	/// <summary>
	/// Draws in the editor only, adding the offsets to transform.position, so rotation and scale
	/// have no effect on the outline.
	/// </summary>
	void OnDrawGizmos()
	{
		if (outlineActive)
		{
			Vector3 pos = transform.position;
			// Corners run bottom-left, top-left, top-right, bottom-right, so each pair of
			// neighbouring entries shares an edge.
			Vector3[] worldPosOuter = { new Vector3(transform.position.x + bottomLeftOuter.x, transform.position.y + bottomLeftOuter.y, pos.z), new Vector3(transform.position.x + bottomLeftOuter.x, transform.position.y + topRightOuter.y, pos.z), new Vector3(transform.position.x + topRightOuter.x, transform.position.y + topRightOuter.y, pos.z), new Vector3(transform.position.x + topRightOuter.x, transform.position.y + bottomLeftOuter.y, pos.z) };
			Vector3[] worldPosInner = { new Vector3(transform.position.x + bottomLeftInner.x, transform.position.y + bottomLeftInner.y, pos.z), new Vector3(transform.position.x + bottomLeftInner.x, transform.position.y + topRightInner.y, pos.z), new Vector3(transform.position.x + topRightInner.x, transform.position.y + topRightInner.y, pos.z), new Vector3(transform.position.x + topRightInner.x, transform.position.y + bottomLeftInner.y, pos.z) };
			Gizmos.color = lineColourOuter;
			for (int i = 0; i < worldPosOuter.Length; i++)
			{
				// Each corner connects to the next one, and the last wraps back to index 0 to
				// close the rectangle.
				if (i < worldPosOuter.Length - 1)
				{
					Gizmos.DrawLine(worldPosOuter[i], worldPosOuter[i + 1]);
				}
                else
				{
					Gizmos.DrawLine(worldPosOuter[i], worldPosOuter[0]);
				}
			}
			// The same closed loop, drawn for the inner rectangle in its own colour.
			Gizmos.color = lineColourInner;
			for (int i = 0; i < worldPosInner.Length; i++)
			{
				if (i < worldPosInner.Length - 1)
				{
					Gizmos.DrawLine(worldPosInner[i], worldPosInner[i + 1]);
				}
                else
				{
					Gizmos.DrawLine(worldPosInner[i], worldPosInner[0]);
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			setInZoomZone = true;
			// assign zoom zone to camera
			ArtieCameraController.instance.currentZoomZone = this;
			// With a pencil in a drawing zone, pencil mode turns on and Artie's bubble is bound;
			// otherwise the bubble is bound only after all chapter shapes are drawn, and if
			// neither holds, artieSBC stays null and Update shows nothing.
			if (ArtieAnimationController.instance.hasPencil && isDrawingZone)
			{
				ArtieAnimationController.instance.TogglePencilState(true);
				artieSBC = other.GetComponent<SpeechBubbleController>();
			}
			else if (ChapterManager.instance.currentChapter.allShapesDrawn)
			{
				artieSBC = other.GetComponent<SpeechBubbleController>();
			}
			// The click listener is added on every entry, whichever branch ran above;
			// OnTriggerExit2D removes it.
			other.GetComponent<SpeechBubbleController>().onClick.AddListener(OnClick);

            // A non-drawing zone registers itself with the animation event helper as currentZZ.
            if (!isDrawingZone)
			{
				ArtieAnimationEventHelper.instance.currentZZ = this;
            }


            // Stays true only if every shape is reDrawable; an empty shape list also leaves it
            // true.
            bool allMemorized = true;
            foreach (ShapesObjectData shape in ChapterManager.instance.currentChapter.shapes)
            {
				if (!shape.reDrawable){
					allMemorized = false;
				}
            }
			if (allMemorized){
				reDrawAllowed = true;
			}else{
				reDrawAllowed = false;
			}

		}
	}

	/// <summary>
	/// Sets umbrella mode while the player is strictly inside the inner x band; only exit and
	/// OnDestroy clear it, so moving out of the band while still in the trigger leaves it on.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
            // With the zone at x = 10, bottomLeftInner.x = -2 and topRightInner.x = 3, the band is
            // 8 < x < 13; y is not checked.
            if (PlayerPosition.playerTransform.position.x > transform.position.x + bottomLeftInner.x)
            {
                if (PlayerPosition.playerTransform.position.x < transform.position.x + topRightInner.x)
                {
                    if (isUmbrellaZone)
                    {
                        ArtieMotorController.instance.inUmbrellaZone = true;
                    }
                }
            }
		}
	}

	/// <summary>
	/// Forwards a click on Artie's bubble to this zone's listeners.
	/// </summary>
	void OnClick()
	{
		onClick.Invoke();
	}

	/// <summary>
	/// Undoes the entry: clears the camera zone, turns the pencil off under the same condition that
	/// turned it on, unbinds the click and drops artieSBC.
	/// </summary>
	void OnTriggerExit2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			// remove zoom zone from camera
			ArtieCameraController.instance.currentZoomZone = null;

			if (ArtieAnimationController.instance.hasPencil && isDrawingZone)
			{
				ArtieAnimationController.instance.TogglePencilState(false);
			}
			other.GetComponent<SpeechBubbleController>().onClick.RemoveListener(OnClick);
            // Umbrella mode is reset on every player exit, even in a zone that is not an umbrella
            // zone.
            ArtieMotorController.instance.inUmbrellaZone = false;
			artieSBC = null;
		}
	}

    /// <summary>
    /// Turns pencil mode off unless Artie holds an umbrella, then marks the zone as non-drawing, so
    /// the later exit skips its pencil toggle.
    /// </summary>
    public void DisableDrawingZone()
	{
        if (!ArtieMotorController.instance.hasUmbrella)
        {
			ArtieAnimationController.instance.TogglePencilState(false);
        }
		isDrawingZone = false;
    }

    /// <summary>
    /// Makes the zone a drawing zone again and binds Artie's bubble, found through
    /// ArtieMotorController, as artieSBC so Update drives it without a new entry; it does not turn
    /// the pencil on.
    /// </summary>
    public void SetDrawMode()
    {
        isDrawingZone = true;
        // The entry has already bound OnClick; removed first so a click fires it once.
        ArtieMotorController.instance.gameObject.GetComponent<SpeechBubbleController>().onClick.RemoveListener(OnClick);
        ArtieMotorController.instance.gameObject.GetComponent<SpeechBubbleController>().onClick.AddListener(OnClick);
        artieSBC = ArtieMotorController.instance.gameObject.GetComponent<SpeechBubbleController>();
    }

	/// <summary>
	/// Runs every frame; repeated calls are harmless because each SetState call writes the animator
	/// bool only when the value changes.
	/// </summary>
	void Update()
	{
		// in State is used in the speech bubbble controller
		// in state things like if the bubble is close stay in sight
        // artieSBC is null while the player is outside, or his entry bound no bubble.
        if (isVillageZone && ableToRedrawInVillage && artieSBC != null)
        {
            artieSBC.SetStateReDraw(true);
        }
        else if (isLinkedToBubble)
        {// if artie needs to think
			if (artieSBC != null)
			{
                // Inside the inner band, bubbles show for undrawn shapes and the redraw prompt can
                // show for drawn ones.
                if (PlayerPosition.playerTransform.position.x > transform.position.x + bottomLeftInner.x)
                {
                    if (PlayerPosition.playerTransform.position.x < transform.position.x + topRightInner.x)
                    {
                        // Recomputed every frame, whereas reDrawAllowed is fixed when the player
                        // enters.
                        bool allMemorized = true;
                        foreach (ShapesObjectData shape in ChapterManager.instance.currentChapter.shapes)
                        {
                            if (!shape.reDrawable)
                            {
                                allMemorized = false;
                            }
                        }

                        // Artie needs to think in murals
                        if (artieThought)
                        {
                            // if there are multiple shapes in this zoomzone
                            if (speechBubbleControllers.Length > 0)
                            {
                                // if it's not drawn
                                if (!speechBubbleControllers[0].connectedShape.alreadyDrawn)
                                {
                                    // Only the first listed controller's shape is checked; Artie's
                                    // bubble shows until that shape is drawn.
                                    artieSBC.SetState(true);
                                }
                                else
                                {
                                    artieSBC.SetState(false);
                                    // The redraw prompt needs all shapes memorised, redraw allowed
                                    // at entry, and a zone that is not a village zone.
                                    if (allMemorized && reDrawAllowed && !isVillageZone)
                                    {
                                        artieSBC.SetStateReDraw(true);
                                    }
                                    else
                                    {
                                        artieSBC.SetStateReDraw(false);
                                    }
                                }
                            }
                            // if there is one shape
                            else if (shapeObjectdata != null)
                            {
                                // if not all shapes are drawn
                                if (!ChapterManager.instance.currentChapter.allShapesDrawn)
                                {
                                    // Reached when no controllers are listed and shapeObjectdata
                                    // is set; the chapter-wide allShapesDrawn flag decides here,
                                    // not this shape. If neither is present, nothing changes.
                                    artieSBC.SetState(true);
                                }
                                // if all shapes are drawn
                                else
                                {
                                    artieSBC.SetState(false);
                                    if (allMemorized && reDrawAllowed && !isVillageZone)
                                    {
                                        artieSBC.SetStateReDraw(true);
                                    }
                                    else
                                    {
                                        artieSBC.SetStateReDraw(false);
                                    }
                                }
                            }
                        }
                        // Artie does not need to think
                        else
                        {
                            // Each listed controller shows its own bubble until its shape is
                            // drawn; the redraw prompt on Artie's bubble is rewritten for each
                            // drawn one, so the last drawn entry in the array decides it.
                            foreach (SpeechBubbleController sbc in speechBubbleControllers)
                            {
                                if (!sbc.connectedShape.alreadyDrawn)
                                {
                                    sbc.SetState(true);
                                }
                                else
                                {
                                    sbc.SetState(false);
                                    if (allMemorized && reDrawAllowed && !isVillageZone)
                                    {
                                        artieSBC.SetStateReDraw(true);
                                    }
                                    else
                                    {
                                        artieSBC.SetStateReDraw(false);
                                    }
                                }
                            }
                        }
                    }
                    // inside zoom zone outside of bubble
                    else
                    {
                        // Reached when x is at or past the inner band's right edge; the branch
                        // below covers the left side, and both hide every bubble and the redraw
                        // prompt.
                        if (artieThought)
                        {
                            artieSBC.SetState(false);
                        }
                        foreach (SpeechBubbleController sbc in speechBubbleControllers)
                        {
                            sbc.SetState(false);
                        }
                        artieSBC.SetStateReDraw(false);
                    }
                }
                // outside of zoom zone
                else
                {
                    if (artieThought)
                    {
                        artieSBC.SetState(false);
                    }
                    foreach (SpeechBubbleController sbc in speechBubbleControllers)
                    {
                        sbc.SetState(false);
                    }
                    artieSBC.SetStateReDraw(false);
                }
			}
        }


	}

	/// <summary>
	/// Cleans up only if the camera still points at this zone: it hides Artie's bubbles if the
	/// player is inside the inner band, then every listed bubble. Umbrella mode is reset in every
	/// case.
	/// </summary>
	void OnDestroy()
    {
        // remove zoom zone from camera
		if(ArtieCameraController.instance.currentZoomZone == this) {
			ArtieCameraController.instance.currentZoomZone = null;
            // if level is cleared player is already null
            if (PlayerPosition.playerTransform == null) {
                return;
            }
           
            if (PlayerPosition.playerTransform.position.x > transform.position.x + bottomLeftInner.x) {
				if (PlayerPosition.playerTransform.position.x < transform.position.x + topRightInner.x) {
					if (artieThought && ArtieMotorController.instance.GetComponent<SpeechBubbleController>().IsActive()) {
						ArtieMotorController.instance.GetComponent<SpeechBubbleController>().SetState(false);
                    }
					if (artieThought && ArtieMotorController.instance.GetComponent<SpeechBubbleController>().IsActiveReDraw())
					{
						ArtieMotorController.instance.GetComponent<SpeechBubbleController>().SetStateReDraw(false);
					}

					foreach (SpeechBubbleController sbc in speechBubbleControllers) {
							sbc.SetState(false);
					}
				}
			}

			foreach (SpeechBubbleController sbc in speechBubbleControllers) {
				sbc.SetState(false);
			}
		}
        ArtieMotorController.instance.inUmbrellaZone = false;
    }

    /// <summary>
    /// Clears the camera zone without checking which zone it holds and hides the bubbles as
    /// OnDestroy does, but leaves the redraw prompt alone, then disables the object. Expects
    /// PlayerPosition.playerTransform to be set.
    /// </summary>
    public void Deactivate()
	{
        ArtieCameraController.instance.currentZoomZone = null;
        if (PlayerPosition.playerTransform.position.x > transform.position.x + bottomLeftInner.x)
        {
            if (PlayerPosition.playerTransform.position.x < transform.position.x + topRightInner.x)
            {
                if (artieThought && ArtieMotorController.instance.GetComponent<SpeechBubbleController>().IsActive())
                {
                    ArtieMotorController.instance.GetComponent<SpeechBubbleController>().SetState(false);
                }

                foreach (SpeechBubbleController sbc in speechBubbleControllers)
                {
                    sbc.SetState(false);
                }
            }
        }
        foreach (SpeechBubbleController sbc in speechBubbleControllers)
        {
            sbc.SetState(false);
        }
        gameObject.SetActive(false);
    }
}
