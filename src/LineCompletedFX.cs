/*
 * Plays a burst of rectangle, triangle and circle particles, drawn on a configurable sorting layer
 * and order. Awake stores each child system's base size and speed, plus its renderer's length and
 * velocity scale when it has one, in one flat list. UpdateScale reads them back in the same order,
 * scaled by the object's scale magnitude. Play sets the speed and size of each shape from a scale
 * and plays the first child system along with its children.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineCompletedFX : MonoBehaviour {
	public ParticleSystem fxRectangle;
	public ParticleSystem fxTriangle;
	public ParticleSystem fxCircle;
	
	/// <summary>
	/// Holds 2 or 4 entries per system in GetComponentsInChildren order. UpdateScale assumes the
	/// same systems, in the same order, as at Awake; otherwise the indexes shift.
	/// </summary>
	private List<float> initialSizes = new List<float>();
	
	public string sortingLayerName = "Artie";
	public int sortingOrder = 2;

	void Awake(){
		ParticleSystem[] parts = gameObject.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < parts.Length; ++i){
			initialSizes.Add(parts[i].startSize);
			initialSizes.Add(parts[i].startSpeed);
			ParticleSystemRenderer rend = parts[i].GetComponent<ParticleSystemRenderer>();
			if(rend){
				initialSizes.Add(rend.lengthScale);
				initialSizes.Add(rend.velocityScale);
			}
		}
		fxRectangle.GetComponent<Renderer>().sortingLayerName = sortingLayerName;
		fxRectangle.GetComponent<Renderer>().sortingOrder = sortingOrder;
		fxTriangle.GetComponent<Renderer>().sortingLayerName = sortingLayerName;
		fxTriangle.GetComponent<Renderer>().sortingOrder = sortingOrder;
		fxCircle.GetComponent<Renderer>().sortingLayerName = sortingLayerName;
		fxCircle.GetComponent<Renderer>().sortingOrder = sortingOrder;
	}
	
	public void UpdateScale(){
		int arrayPosition = 0;
		ParticleSystem[] parts = gameObject.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < parts.Length; ++i){
			// This multiplies by the length of localScale. Example: a scale of (1,1,1) has a
			// magnitude of about 1.732, so an unscaled object still gets its base values times
			// 1.732.
			parts[i].startSize = initialSizes[arrayPosition++] * gameObject.transform.localScale.magnitude;
			parts[i].startSpeed = initialSizes[arrayPosition++] * gameObject.transform.localScale.magnitude;
			ParticleSystemRenderer rend = parts[i].GetComponent<ParticleSystemRenderer>();
			if(rend){
				rend.lengthScale = initialSizes[arrayPosition++] * gameObject.transform.localScale.magnitude;
				rend.velocityScale = initialSizes[arrayPosition++] * gameObject.transform.localScale.magnitude;
			}
		}
	}
	
	/// <summary>
	/// Example: a scale of 2 gives the rectangle a speed of 1 and a size of 0.2, and gives the
	/// triangle and circle a speed of 2 and a size of 0.4. The rectangle always gets half.
	/// </summary>
	public void Play(float scale){
		fxRectangle.startSpeed = scale * (1 / 2f);
		fxRectangle.startSize = scale * 0.2f / 2f;
		fxTriangle.startSpeed = scale * 1f;
		fxTriangle.startSize = scale * 0.2f;
		fxCircle.startSpeed = scale * 1f;
		fxCircle.startSize = scale * 0.2f;
		// Play(true) on the first ParticleSystem found here or below also plays its child systems.
		gameObject.GetComponentInChildren<ParticleSystem>().Play(true);
	}
	
	/// <summary>
	/// multiplierForce scales speed only. Example: a scale of 2 with a multiplier of 3 gives the
	/// rectangle a speed of 3 and the triangle a speed of 6, with sizes as in Play(scale).
	/// </summary>
	public void Play(float scale, float multiplierForce){
		fxRectangle.startSpeed = scale * (1 * multiplierForce) / 2f;
		fxRectangle.startSize = scale * 0.2f / 2f;
		fxTriangle.startSpeed = scale * 1f * multiplierForce;
		fxTriangle.startSize = scale * 0.2f;
		fxCircle.startSpeed = scale * 1f * multiplierForce;
		fxCircle.startSize = scale * 0.2f;
		gameObject.GetComponentInChildren<ParticleSystem>().Play(true);
	}
}
