/*
 * Holds one drawable shape: its palette, patterns, outline locators and the line renderers that
 * trace its edges. Start and UpdateColor paint the mesh's vertices with the controller's current
 * color style. InitializeLines and InitializeDrawnLine build the shape's edges from the same
 * locator order, and AddLineDone counts finished edges. PrepareToDraw switches the sorting layer
 * and OnFinishDrawObject restores it. StartFaceOutEffect sets a flag that Update uses to fade the
 * vertex color towards a lighter mix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ShapeData : MonoBehaviour, IComparable<ShapeData> {

    /// <summary>
    /// Indexed by the controller's indexColorStyle, so the list must be longer than any style index
    /// in use.
    /// </summary>
    [Header("Designer/Artist (Do not delete or add elements!)")]
	public List<Color> colors;
	/// <summary>
	/// Indexed by the controller's indexPatternStyle; entries may have a null pattern object.
	/// </summary>
	public List<Pattern> patterns;
    public bool mustBeDrawn = false;

    [Header("Preconfig(Do not touch)")]
    public bool editMode;
    
	public ShapeManager.ShapeTypes shapeType;
      
    public ShapesObjectData objectController;
    private Mesh mesh;
    public MeshFilter meshFilter;
    public float baseSize = 2;

    private Color currentEffectColor = Color.white;

    public Vector3 offsetBaseSize;

    public bool showGizmos;
    public Transform[] locators;

    /// <summary>
    /// Null until the first UpdateColor call, which fills it from the mesh; later calls reuse the
    /// array.
    /// </summary>
    private Color[] vertexColors;
    private Color lightenEffectColor;
    private Color targetLightenEffectColor;
    private float speedFaceOut;
    private bool facingOut;

    /// <summary>
    /// Sort key for CompareTo; lower values sort first.
    /// </summary>
    public int indexOfDraw = -1;
    /// <summary>
    /// Counts finished edges up to drawnLines.Length; OnFinishDraw resets it to 0.
    /// </summary>
    public int countLineDone;

    public List<LineData> lineDataList; 
    public DrawnLine[] drawnLines;
    /// <summary>
    /// Overwritten by PrepareToDraw; this starting value is what OnFinishDrawObject restores if
    /// PrepareToDraw was never called.
    /// </summary>
    private string originalSortingLayer = "Drawing objects";

	/// <summary>
	/// ExecuteInEditMode makes Start run in the editor too. The isPlaying guard keeps
	/// meshFilter.mesh, which makes an instance copy of the mesh, from running outside play mode.
	/// </summary>
	void Start () 
	{
        if (Application.isPlaying)
        {
            mesh = meshFilter.mesh;

            if (objectController)
            {
                UpdateColor();
            }
        }
    }

	void Update () 
	{
		if (facingOut == true)
		{
			// Lerp clamps its t to 1, so a large speed times frame time jumps straight to the
			// target.
			currentEffectColor = Color.Lerp(currentEffectColor, targetLightenEffectColor, Time.deltaTime * speedFaceOut);
			UpdateColor();

			// The fade stops when the rgb sums, scaled by 100, differ by less than 2. For example,
			// current sums 1.515 and target 1.5 give 1.5, which stops it; 1.52 gives 2, which
			// keeps it running. The next UpdateColor then returns to the style color.
			if (Mathf.Abs(((currentEffectColor.r + currentEffectColor.g + currentEffectColor.b) * 100) - ((targetLightenEffectColor.r + targetLightenEffectColor.g + targetLightenEffectColor.b) * 100)) < 2)
			{
				facingOut = false;
			}
		}
	}

	/// <summary>
	/// Orders by indexOfDraw ascending, and any instance sorts after null. For example, 2 against 5
	/// gives -3, so this one sorts first.
	/// </summary>
	public int CompareTo(ShapeData other)
	{
        if (other == null)
        {
            return 1;
        }

		return indexOfDraw - other.indexOfDraw;
	}

    /// <summary>
    /// Returns true only on the call whose count equals drawnLines.Length; with 3 lines the third
    /// call returns true, and any further call returns false until the count is reset.
    /// </summary>
    public bool AddLineDone()
    {
        countLineDone++;

        if (drawnLines.Length == countLineDone)
        {
            return true;
        }

        return false;
    }

    public void Initialize(ShapesObjectData objectController)
    {
        this.objectController = objectController;
    }

    /// <summary>
    /// Each type links its locators in a closed loop, so the locators must be ordered around the
    /// outline. CIRCLE and RECTANGLE need 4, the others 3. The edge kinds follow the same order
    /// used by InitializeDrawnLine.
    /// </summary>
    public void InitializeLines()
    {
        lineDataList = new List<LineData>();
        switch (shapeType)
        {
            case ShapeManager.ShapeTypes.CIRCLE:
                // Each arc runs between neighbouring locators.
                lineDataList.Add(new LineData(locators[0], locators[1], LineData.LineType.QUATER_CIRCLE));
                lineDataList.Add(new LineData(locators[1], locators[2], LineData.LineType.QUATER_CIRCLE));
                lineDataList.Add(new LineData(locators[2], locators[3], LineData.LineType.QUATER_CIRCLE));
                lineDataList.Add(new LineData(locators[3], locators[0], LineData.LineType.QUATER_CIRCLE));
                break;
            case ShapeManager.ShapeTypes.SEMICIRCLE:
                lineDataList.Add(new LineData(locators[0], locators[1], LineData.LineType.QUATER_CIRCLE));
                lineDataList.Add(new LineData(locators[1], locators[2], LineData.LineType.QUATER_CIRCLE));
                lineDataList.Add(new LineData(locators[2], locators[0], LineData.LineType.STRAIGHT));
                break;
            case ShapeManager.ShapeTypes.QUARTER_CIRCLE:
                lineDataList.Add(new LineData(locators[0], locators[1], LineData.LineType.QUATER_CIRCLE));
                lineDataList.Add(new LineData(locators[1], locators[2], LineData.LineType.STRAIGHT));
                lineDataList.Add(new LineData(locators[2], locators[0], LineData.LineType.STRAIGHT));
                break;
            case ShapeManager.ShapeTypes.EQUILATERAL_TRIANGLE:
            case ShapeManager.ShapeTypes.RIGHT_TRIANGLE:
                lineDataList.Add(new LineData(locators[0], locators[1], LineData.LineType.STRAIGHT));
                lineDataList.Add(new LineData(locators[1], locators[2], LineData.LineType.STRAIGHT));
                lineDataList.Add(new LineData(locators[2], locators[0], LineData.LineType.STRAIGHT));
                break;
            case ShapeManager.ShapeTypes.RECTANGLE:
                lineDataList.Add(new LineData(locators[0], locators[1], LineData.LineType.STRAIGHT));
                lineDataList.Add(new LineData(locators[1], locators[2], LineData.LineType.STRAIGHT));
                lineDataList.Add(new LineData(locators[2], locators[3], LineData.LineType.STRAIGHT));
                lineDataList.Add(new LineData(locators[3], locators[0], LineData.LineType.STRAIGHT));
                break;
        }
    }

    /// <summary>
    /// drawnLines must have as many entries as the type has edges: 4 for CIRCLE and RECTANGLE, 3
    /// otherwise. objectController must be set, because the colors come from its style index.
    /// </summary>
    public void InitializeDrawnLine(float fixedDrawThinckness)
    {
        float offsetColor = fixedDrawThinckness/25;

        switch (shapeType)
        {
            case ShapeManager.ShapeTypes.CIRCLE:
                // The shape's own position is passed as the third point of each curve, next to the
                // two endpoints.
                drawnLines[0].SetCurvedLine(locators[0].position, locators[1].position, transform.position);
                drawnLines[1].SetCurvedLine(locators[1].position, locators[2].position, transform.position);
                drawnLines[2].SetCurvedLine(locators[2].position, locators[3].position, transform.position);
                drawnLines[3].SetCurvedLine(locators[3].position, locators[0].position, transform.position);
                break;
            case ShapeManager.ShapeTypes.SEMICIRCLE:
                drawnLines[0].SetCurvedLine(locators[0].position, locators[1].position, transform.position);
                drawnLines[1].SetCurvedLine(locators[1].position, locators[2].position, transform.position);
                drawnLines[2].SetStraightLine(locators[2].position, locators[0].position);
                break;
            case ShapeManager.ShapeTypes.QUARTER_CIRCLE:
                drawnLines[0].SetCurvedLine(locators[0].position, locators[1].position, transform.position);
                drawnLines[1].SetStraightLine(locators[1].position, locators[2].position);
                drawnLines[2].SetStraightLine(locators[2].position, locators[0].position);
                break;
            case ShapeManager.ShapeTypes.EQUILATERAL_TRIANGLE:
            case ShapeManager.ShapeTypes.RIGHT_TRIANGLE:
                drawnLines[0].SetStraightLine(locators[0].position, locators[1].position);
                drawnLines[1].SetStraightLine(locators[1].position, locators[2].position);
                drawnLines[2].SetStraightLine(locators[2].position, locators[0].position);
                break;
            case ShapeManager.ShapeTypes.RECTANGLE:
                drawnLines[0].SetStraightLine(locators[0].position, locators[1].position);
                drawnLines[1].SetStraightLine(locators[1].position, locators[2].position);
                drawnLines[2].SetStraightLine(locators[2].position, locators[3].position);
                drawnLines[3].SetStraightLine(locators[3].position, locators[0].position);
                break;
        }

        // Gives every line the same start and end color, taken from the current style.
        for (int i = 0; i < drawnLines.Length; i++)
        {
            drawnLines[i].lineRenderer.SetColors(colors[objectController.indexColorStyle], colors[objectController.indexColorStyle]);
        }
    }

    /// <summary>
    /// While the fade runs, every vertex takes the blended effect color; otherwise every vertex
    /// takes the palette entry for the controller's style.
    /// </summary>
    public void UpdateColor()
    {
        if (vertexColors == null)
        {
            mesh = meshFilter.mesh;
            vertexColors = mesh.colors; 
        }

        for (int i = 0; i < vertexColors.Length; i++)
        {
            if (facingOut == true)
            {
                vertexColors[i] = currentEffectColor;
            }
            else
            {
                vertexColors[i] = colors[objectController.indexColorStyle];
            }
        }

        // Assigning the array back is what pushes the new colors into the mesh.
        mesh.colors = vertexColors;
    }

    /// <summary>
    /// Hides every pattern, then shows only the one at the controller's pattern index. If that
    /// index has no usable pattern, all patterns are left hidden.
    /// </summary>
    public void UpdatePattern()
    {
        for (int i = 0; i < patterns.Count; i++)
        {
            if (patterns[i].pattern != null)
            {
                patterns[i].pattern.SetActive(false);
            }
        }

        // This guards against an unset controller, an index past the list and null entries, before
        // anything is indexed.
        if (objectController == null || patterns == null || patterns.Count <= objectController.indexPatternStyle ||
            patterns[objectController.indexPatternStyle] == null || patterns[objectController.indexPatternStyle].pattern == null)
        {
            return;
        }

        patterns[objectController.indexPatternStyle].pattern.SetActive(true);

    }

    /// <summary>
    /// Returns the world-space width and height of the box around the locators. For locators at x 1
    /// and 4 and y 0 and 2, the result is (3, 2). With no locators, the difference of the extreme
    /// starting values overflows and the result is infinite.
    /// </summary>
    public Vector2 GetSizeShape()
    {
        Vector2 minSize = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector2 maxSize = new Vector3(float.MinValue, float.MinValue, float.MinValue);

        for (int i = 0; i < locators.Length; i++)
        {
            minSize.x = Mathf.Min(minSize.x, locators[i].position.x);
            minSize.y = Mathf.Min(minSize.y, locators[i].position.y);

            maxSize.x = Mathf.Max(maxSize.x, locators[i].position.x);
            maxSize.y = Mathf.Max(maxSize.y, locators[i].position.y);
        }

        Vector2 size = maxSize - minSize; 
        size.x = Mathf.Abs(size.x);
        size.y = Mathf.Abs(size.y);

        return size;
    }

    //Local
    public Vector3 GetCentroid()
    {
        // Gives a local-space point for each type. QUARTER_CIRCLE and RIGHT_TRIANGLE average their
        // locators, RECTANGLE and CIRCLE use the origin, and SEMICIRCLE halves locator 0. Any
        // other value logs an error and returns zero.
        Vector3 centroid = Vector3.zero;

        if (shapeType == ShapeManager.ShapeTypes.QUARTER_CIRCLE || shapeType == ShapeManager.ShapeTypes.RIGHT_TRIANGLE)
        {
            for (int i = 0; i < locators.Length; i++)
            {
                centroid += locators[i].localPosition;
            }
            // For example, locators (0,0,0), (2,0,0) and (0,2,0) average to about (0.67, 0.67, 0).
            return centroid / locators.Length;
        }
        else if (shapeType == ShapeManager.ShapeTypes.EQUILATERAL_TRIANGLE)
        {
            // The point halfway from the pivot, the local origin, to locator 1.
            Vector3 pivot = Vector3.zero;
            return pivot + (locators[1].localPosition - pivot) / 2;
        }
        else if (shapeType ==  ShapeManager.ShapeTypes.RECTANGLE || shapeType == ShapeManager.ShapeTypes.CIRCLE)
        {
            return Vector3.zero;
        }
        else if(shapeType == ShapeManager.ShapeTypes.SEMICIRCLE)
        {
            return locators[0].localPosition/2;
        }
        else
        {
            Debug.LogError("Shape type unknown.");
        }

        return centroid;
    }

    //World
    public Vector3 GetCentroidWorld()
    {
        Vector3 centroid = Vector3.zero;

        // For the listed types, the shape's position cancels out, so the x and y of the result are
        // the middle of the locators' world box. For example, x from 1 to 3 and y from 0 to 2 give
        // (2, 1).
        if (shapeType == ShapeManager.ShapeTypes.EQUILATERAL_TRIANGLE || shapeType == ShapeManager.ShapeTypes.SEMICIRCLE
            || shapeType == ShapeManager.ShapeTypes.QUARTER_CIRCLE || shapeType == ShapeManager.ShapeTypes.RIGHT_TRIANGLE)
        {
            Vector3 minWorldSize = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 maxWorldSize = new Vector3(float.MinValue, float.MinValue, float.MinValue);

            for (int i = 0; i < locators.Length; i++)
            {
                minWorldSize.x = Mathf.Min(minWorldSize.x, locators[i].position.x);
                minWorldSize.y = Mathf.Min(minWorldSize.y, locators[i].position.y);

                maxWorldSize.x = Mathf.Max(maxWorldSize.x, locators[i].position.x);
                maxWorldSize.y = Mathf.Max(maxWorldSize.y, locators[i].position.y);
            }

            Vector3 minCorner = minWorldSize;

            maxWorldSize -= transform.position;
            minWorldSize -= transform.position;
            maxWorldSize /= 2;
            minWorldSize /= 2;

            return minCorner + maxWorldSize - minWorldSize;
        }
        else if (shapeType == ShapeManager.ShapeTypes.RECTANGLE || shapeType == ShapeManager.ShapeTypes.CIRCLE)
        {
            // RECTANGLE and CIRCLE use the transform position as their center.
            return transform.position;
        }
        else
        {
            Debug.LogError("Shape type unknown.");
        }

        return centroid;
    }

    /// <summary>
    /// Must come before OnFinishDrawObject, which writes back the layer name saved here.
    /// </summary>
    public void PrepareToDraw()
    {
        originalSortingLayer = meshFilter.GetComponent<MeshRenderer>().sortingLayerName;
        meshFilter.GetComponent<MeshRenderer>().sortingLayerName = objectController.drawingSortingLayer;
    }

    /// <summary>
    /// Repaints the mesh and hides all edge lines. It also resets the counter, so AddLineDone can
    /// count a new drawing pass from zero.
    /// </summary>
    public void OnFinishDraw()
    {
        UpdateColor();

        countLineDone = 0;
        for (int i = 0; i < drawnLines.Length; i++)
        {
            drawnLines[i].Deactivate();
        }
    }

    /// <summary>
    /// facingOut is cleared first, so that the repaint in OnFinishDraw uses the style color and not
    /// the fade color.
    /// </summary>
    public void OnFinishDrawObject()
    {
        facingOut = false;
        OnFinishDraw(); 
        meshFilter.GetComponent<MeshRenderer>().sortingLayerName = originalSortingLayer;
    }

    /// <summary>
    /// objectController must be set; the fade starts from the current palette color.
    /// </summary>
    public void StartFaceOutEffect(Color lightenBlendColor, float speedFaceOut)
    {
        lightenEffectColor = lightenBlendColor;
        this.speedFaceOut = speedFaceOut;

        currentEffectColor = colors[objectController.indexColorStyle];
        // The target is the channel-wise average of the style color and the blend color, with
        // alpha 1. For example, (0.2, 0.4, 0.6) blended with white gives (0.6, 0.7, 0.8).
        targetLightenEffectColor = new Color((currentEffectColor.r + lightenBlendColor.r) / 2, (currentEffectColor.g + lightenBlendColor.g) / 2,
            (currentEffectColor.b + lightenBlendColor.b) / 2);

        facingOut = true;

    }

    /// <summary>
    /// Draws a green cross of width and height baseSize, centered at the position plus
    /// offsetBaseSize, and a small sphere at each locator.
    /// </summary>
    void OnDrawGizmos()
    {
        if (showGizmos)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position + offsetBaseSize - (Vector3.right * baseSize / 2), transform.position + offsetBaseSize + (Vector3.right * baseSize / 2));
            Gizmos.DrawLine(transform.position + offsetBaseSize - (Vector3.up * baseSize / 2), transform.position + offsetBaseSize + (Vector3.up * baseSize / 2));

            if (0 < locators.Length)
            {
                for (int i = 0; i < locators.Length; i++)
                {
                    Gizmos.DrawSphere(locators[i].position, 0.05f);
                }
            }
        }
    }

    /// <summary>
    /// One selectable pattern; the pattern object may be null, which SetActive tolerates.
    /// </summary>
    [Serializable]
    public class Pattern
    {
        public GameObject pattern;
		public Color patternColor = Color.white;

        public void SetActive(bool activated)
        {
            if (pattern != null)
            {
                pattern.SetActive(activated);
            }
        }

        /// <summary>
        /// Sets the layer only on the sprites listed in the pattern's PatternShape, not on their
        /// children. The pattern needs a PatternShape component.
        /// </summary>
        public void SetLayer(int layer)
        {
            for (int i = 0; i < pattern.GetComponent<PatternShape>().patternSpriteList.Count; i++)
            {
                pattern.GetComponent<PatternShape>().patternSpriteList[i].gameObject.layer = layer;
            }
        }
    }

    /// <summary>
    /// Describes one edge between two locators, with its unit direction and length, as captured in
    /// world space when the edge is built.
    /// </summary>
    [Serializable]
    public class LineData
    {
        public enum LineType
        {
            STRAIGHT,
            QUATER_CIRCLE
        }

        public LineType lineType;
        public float distance;
        public Transform locatorA;
        public Transform locatorB;
        public Vector3 direction;
        public bool alreadyDrawn;

        public LineData(Transform locatorA, Transform locatorB, LineType lineType)
        {
            alreadyDrawn = false;
            this.locatorA = locatorA;
            this.locatorB = locatorB;
            this.lineType = lineType;
            // The direction and distance are computed once from the positions at construction, so
            // they do not follow locators that move later.
            direction = (locatorB.position - locatorA.position).normalized;
            
            switch (lineType)
            {
                case LineType.STRAIGHT:
                    distance = Vector3.Distance(locatorA.position, locatorB.position);
                    break;
                case LineType.QUATER_CIRCLE:
                    // The length of a curved edge is π times the chord divided by 2. For example,
                    // locators 2 apart give about 3.14.
                    distance = ((Mathf.PI * Vector3.Distance(locatorA.position, locatorB.position) / 2));               
                    break;
            }
        }
    }
}
