/*
 * Holds one line of a drawn shape in a LineRenderer: either a straight two-point segment, or a
 * quarter-circle arc of 21 points around a centre. Activate moves the line under the ShapeData's
 * object controller and shows it at the drawing width. Deactivate returns it to the first parent
 * it recorded and hides it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawnLine : MonoBehaviour {

	[Header("Preconfig (Do not touch)")]
	public LineRenderer lineRenderer;
	public TypeLine typeLine;
	public Vector3 posA;
	public Vector3 posB;
	public Vector3 center;

	public Transform parentTransform; 

	public enum TypeLine{
		STRAIGHT,
		CURVED
	}



	public void SetStraightLine(Vector3 posA, Vector3 posB){
		this.typeLine = TypeLine.STRAIGHT;
		this.posA = posA;
		this.posB = posB;

		this.lineRenderer.SetVertexCount (2);
		this.lineRenderer.SetPositions (new Vector3[] {posA, posB }); 

	}

	public void SetCurvedLine(Vector3 posA, Vector3 posB, Vector3 center){
		typeLine = TypeLine.CURVED;
		this.posA = posA;
		this.posB = posB;
		this.center = center;

		Vector3 directionLine = (posB - posA).normalized;

		// This value is replaced in both branches below, which choose the arc's starting angle by
		// which way the line points in x.
		float angle = Vector3.Angle(Vector3.up, directionLine);
		if(directionLine.x < 0){
			angle = Vector3.Angle(Vector3.down, directionLine) + 90 + 45;
		}
		else{
			// For example, a direction of (1,1) is 45 degrees from up, which gives an angle of 0.
			angle = Vector3.Angle(Vector3.up, directionLine) - 45;
		}
		// The radius is taken from posA alone.
		float radius = Vector3.Distance(posA, center);

		int subLines = 20;
		float curveAngle;
		Vector3 posLine;
		List <Vector3> positions = new List<Vector3>();
		// i runs from 0 to 20, giving 21 points 4.5 degrees apart over 90 degrees. With an angle
		// of 0, the first point is rotated 90 degrees, which puts it radius units left of center,
		// and the last is rotated 0 degrees, which puts it radius units above center.
		for(int i = 0; i < subLines + 1; i++){
			curveAngle = (90f/subLines) * i;
			Quaternion rotation = Quaternion.Euler(0f, 0, 90 - angle - curveAngle);
			posLine = rotation * Vector3.up * radius;
			positions.Add(posLine + center);
		}

		this.lineRenderer.SetVertexCount(positions.Count);
		this.lineRenderer.SetPositions (positions.ToArray ()); 


	}

	public void Activate(){
		if(parentTransform == null){
			// The parent is recorded only the first time, so Deactivate returns the line to that
			// first parent.
			parentTransform = this.transform.parent;
		}
		// The current parent must carry a ShapeData component.
		this.transform.SetParent( this.transform.parent.GetComponent<ShapeData>().objectController.transform);
		float widthLine = DrawingInputController.GetInstance().widthDrawnLines;
		
		this.lineRenderer.SetWidth(widthLine, widthLine);
		this.lineRenderer.enabled = true;
	}

	public void Deactivate(){
        if (this.parentTransform == null){
            this.parentTransform = this.transform.parent;
        }
        this.transform.SetParent (this.parentTransform);
		this.lineRenderer.enabled = false;
		 
	}
		
	

}
