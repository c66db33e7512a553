/*
 * Draws the live swipe trail in a LineRenderer, using the drawing camera from the DrawingManager
 * on this same object. StartSwipe sets the width, colour and depth and places the first two
 * points. UpdateSwipe adds a vertex once the pointer has moved more than densityDistance from the
 * last vertex. EndSwipe hides the line and resets it to two zero points.
 */
using UnityEngine;

public class SwipeLineManager : MonoBehaviour {
	
	public LineRenderer lineRenderer;
	
	bool swiping;
	float densityDistance = 1f;
	int vertexCount = 2;
	Vector3 lastVertexPos;
	Vector3 penultimateVertexPos;
	Vector3 lastDirection;

	float zDepth;
	[Header("Preconfig (Do not touch)")]
	public float widthLine;

	Camera drawingCamera;

	void Awake(){
		drawingCamera = GetComponent<DrawingManager>().drawingCamera;
	}

	public void StartSwipe(Vector3 screenTapPos, Color color, Vector3 cornerPoint){
		zDepth = zDepth;
		// For example, a thickness of 10 gives 0.5 world units between vertices.
		densityDistance = (DrawingInputController.GetInstance().fixedDrawThinckness / 20f);
		widthLine = DrawingInputController.GetInstance().widthDrawnLines;
		
		lineRenderer.enabled = true;
		lineRenderer.SetWidth (widthLine, widthLine);
		lineRenderer.SetColors (color, color);


		// Every point of the trail shares the corner point's z.
		zDepth = cornerPoint.z;

		 

		Vector3 worldTapPos = drawingCamera.ScreenToWorldPoint (screenTapPos);
		worldTapPos.z = zDepth;
		// The previous-vertex slot is seeded with cornerPoint, while the line itself starts at the
		// tap position.
		penultimateVertexPos = cornerPoint;
		lastVertexPos = worldTapPos;

		swiping = true;

		// The line starts as two identical points, and vertexCount mirrors the renderer's count.
		lineRenderer.SetPositions (new Vector3[] { worldTapPos, worldTapPos});
		vertexCount = 2;

	}

	public void UpdateSwipe(Vector3 screenTapPos){
		Vector3 worldPointPos = drawingCamera.ScreenToWorldPoint (screenTapPos);
		worldPointPos.z = zDepth;

		Vector3 directionLine = (lastVertexPos - penultimateVertexPos).normalized;
		Vector3 newDirectionLine = (worldPointPos - lastVertexPos).normalized;
		
		// The distance is measured from the last added vertex, so slow movement still adds a point
		// once the total exceeds the threshold.
		if (densityDistance < Vector3.Distance(lastVertexPos, worldPointPos)){
			AddVertex(worldPointPos);
		}
	}

	private void AddVertex(Vector3 pos){
		// The count is incremented before the new last slot is written.
		lineRenderer.SetVertexCount (++vertexCount);
		lineRenderer.SetPosition(vertexCount - 1, pos);
		penultimateVertexPos = lastVertexPos;
		lastVertexPos = pos;
	}

	public void EndSwipe(){
		swiping = false;

		lineRenderer.enabled = false;
		lineRenderer.SetVertexCount (2);
		lineRenderer.SetPositions (new Vector3[2]);
	}

	

}
