/*
 * Describes one parallax layer by its distance. It supplies the horizontal travel that
 * ParallaxController scales, and it draws an editor outline of the layer's visible width.
 */
using UnityEngine;

public class ParallaxLayer : MonoBehaviour {

	public float layerDistance;
	
	public bool outlineActive;

	public ChapterController chapterController;
	
	private float sizeMultiplier;
	

	void OnDrawGizmos () {

		// Non-negative distances shrink the width (1 gives 0.5, 3 gives 0.25); negative ones
		// enlarge it (-1 gives 2).
		if(layerDistance >= 0){
			sizeMultiplier = 1/(layerDistance + 1);
		}else{
			sizeMultiplier = ((-1) * (layerDistance - 1));
		}


		//DRAW SCREEN BOX
		
		if (outlineActive) {
			Vector3 position = this.transform.position;
			
			Vector3[] verticies = new[] {
				new Vector3(position.x, position.y, position.z),
				new Vector3(position.x, position.y + chapterController.chapterHeight, position.z),
				new Vector3(position.x + (chapterController.chapterWidth * sizeMultiplier), position.y + chapterController.chapterHeight, position.z),
				new Vector3(position.x + (chapterController.chapterWidth * sizeMultiplier), position.y, position.z)
			};
			
			Gizmos.color = Color.blue;
			
			for (var i = 0; i < verticies.Length; i++) {
				if (i < verticies.Length - 1) {
					Gizmos.DrawLine(verticies[i], verticies[i + 1]);
				} else {
					Gizmos.DrawLine(verticies[i], verticies[0]);
				}
			}
		}
	}

	public float WidthOffSet (){

		if(layerDistance >= 0){
			sizeMultiplier = 1/(layerDistance + 1);
		}else{
			sizeMultiplier = ((-1) * (layerDistance - 1));
		}

		// Travel is chapter width minus scaled width: width 100 at distance 1 gives 50, distance 0
		// gives 0 so the layer moves with the chapter, and distance -1 gives -100.
		return (chapterController.chapterWidth - (chapterController.chapterWidth * sizeMultiplier));
	}

    public void SetPosition(){
        // Pushes the layer 5 z units back from the chapter origin per unit of distance.
        transform.position = chapterController.transform.position + new Vector3(0, 0, layerDistance * 5);
    }
}
