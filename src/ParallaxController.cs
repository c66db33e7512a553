/*
 * Moves each child layer every frame to match the camera's progress across its chapter,
 * horizontally and, for layers at a non-zero distance, vertically.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParallaxController : MonoBehaviour {
	
	public List<GameObject> layers;
	
	public ChapterController chapterController;
	
	private float cameraPositionInSceneY;
	
	void Start () {

		// Rebuilds the list from direct children at start, replacing any inspector entries; each
		// child needs a ParallaxLayer.
		layers = new List<GameObject>();
		
		foreach (Transform child in this.transform){
			layers.Add(child.gameObject);
		}
	}
	
	void Update () {
		// Example: a chapter at x 0 with width 100 and the camera at x 25 give 0.25, so a layer
		// with a WidthOffSet of 50 sits at x 12.5.
		float widthPercentage = (Camera.main.transform.position.x - chapterController.transform.position.x) / chapterController.chapterWidth;
		
		// How far the camera's bottom edge sits above the chapter's base; layers with a non-zero
		// distance shift by this times their distance.
		cameraPositionInSceneY = (Camera.main.transform.position.y - (chapterController.transform.position.y + Camera.main.orthographicSize)) ;

		foreach(GameObject layer in layers){
			if(layer.GetComponent<ParallaxLayer>().layerDistance != 0){
				//height takes into account the camera's y
				layer.transform.position = new Vector3(chapterController.transform.position.x + (widthPercentage * layer.GetComponent<ParallaxLayer>().WidthOffSet()), chapterController.transform.position.y + (cameraPositionInSceneY*layer.GetComponent<ParallaxLayer>().layerDistance) , layer.transform.position.z) ;
			}else{
				//does not take into account camera's y
				layer.transform.position = new Vector3(chapterController.transform.position.x + (widthPercentage * layer.GetComponent<ParallaxLayer>().WidthOffSet()), layer.transform.position.y, layer.transform.position.z) ;
			}
		}
	}
}
