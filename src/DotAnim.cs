/*
 * Holds a DrawingDot reference; Start and Update are empty.
 */
using UnityEngine;

public class DotAnim : MonoBehaviour
{
    public DrawingDot drawingDot;

	void Start ()
    {

	}
	
	void Update ()
    {
	
	}
}
