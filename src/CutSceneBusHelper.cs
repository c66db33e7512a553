/*
 * Drives three city characters' Animators through fixed "walk" and "neutral" state names, and
 * moves each character's sprites between the "behind drawing" and "NPC" sorting layers.
 */
using UnityEngine;

public class CutSceneBusHelper : MonoBehaviour {

	public Animator city1;
	public Animator city2;
	public Animator city3;

	public void PlayCity1Walk () {
		city1.Play ("walk");
	}
	public void PlayCity2Walk () {
		city2.Play ("walk");
	}
	public void PlayCity3Walk () {
		city3.Play ("walk");
	}

	public void PlayCity1Idle () {
		city1.Play ("neutral");
	}
	public void PlayCity2Idle () {
		city2.Play ("neutral");
	}
	public void PlayCity3Idle () {
		city3.Play ("neutral");
	}

	public void SetCity1ToBack () {
		SetToBack(city1.transform);
	}
	public void SetCity2ToBack () {
		SetToBack(city2.transform);
	}
	public void SetCity3ToBack () {
		SetToBack(city3.transform);
	}

	public void SetCity1ToFront () {
		SetToFront(city1.transform);
	}
	public void SetCity2ToFront () {
		SetToFront(city2.transform);
	}
	public void SetCity3ToFront () {
		SetToFront(city3.transform);
	}

	/// <summary>
	/// Recurses into every child first, so the whole hierarchy changes layer; objects without a
	/// SpriteRenderer are skipped, but their children are still visited.
	/// </summary>
	void SetToBack(Transform t)
	{

		SpriteRenderer sr = null;
		foreach (Transform item in t) {
			SetToBack (item);
		}

		sr = t.GetComponent<SpriteRenderer> ();
		if (sr != null) {
			sr.sortingLayerName = "behind drawing";
		}
	
	}

	/// <summary>
	/// Same depth-first walk as SetToBack, targeting the "NPC" layer.
	/// </summary>
	void SetToFront(Transform t)
	{
		SpriteRenderer sr = null;
		foreach (Transform item in t) {
			SetToFront (item);
		}

		sr = t.GetComponent<SpriteRenderer> ();
		if (sr != null) {
			sr.sortingLayerName = "NPC";
		}

	}


}
