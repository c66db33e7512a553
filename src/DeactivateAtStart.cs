/*
 * One second after start, if sod is not yet drawn, disables this object's ShapesObjectData
 * component or, when deactivateScript is false, the whole GameObject.
 */
using UnityEngine;
using System.Collections;

public class DeactivateAtStart : MonoBehaviour
{
	public bool deactivateScript;
	public ShapesObjectData sod;

	void Start()
	{
		StartCoroutine(DelayedDeactivate());
	}

	IEnumerator DelayedDeactivate()
	{
		yield return new WaitForSeconds(1.0f);

		if (!sod.alreadyDrawn)
		{
			if (deactivateScript)
			{
				GetComponent<ShapesObjectData>().enabled = false;
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
}
