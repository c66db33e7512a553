/*
 * Holds the sprites that make up one pattern and tints all of them with a single color.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatternShape : MonoBehaviour {

	public List<SpriteRenderer> patternSpriteList;
    public bool automaticSortingLayer = true;
    public bool automaticPosZ = true;

	void Start () 
	{

	}

	void Update () 
	{
	
	}

	public void ApplyColor(Color color)
	{
		// Every sprite in the list gets the same color.
		for (int i = 0; i < patternSpriteList.Count; i++)
		{
			patternSpriteList[i].color = color;
		}
	}
}
