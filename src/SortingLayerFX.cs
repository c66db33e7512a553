/*
 * Each time it is enabled, moves every assigned particle system's renderer onto the named sorting
 * layer, skipping null entries.
 */
using UnityEngine;

public class SortingLayerFX : MonoBehaviour {
	public string sortingLayerName;
	public ParticleSystem[] particles;

    void OnEnable(){
		for(int i = 0; i < particles.Length; ++i){
			if(particles[i] != null && particles[i].GetComponent<Renderer>())
			particles[i].GetComponent<Renderer>().sortingLayerName = sortingLayerName;
		}
	}
}
