/*
 * A singleton that keeps the list of live flowers and asks each one to check the player every
 * frame. Awake builds the list before any flower's Start registers.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlowerManager : MonoBehaviour
{
	private void Awake()
	{
		FlowerManager.instance = this;
		this.flowers = new List<FlowerAI>();
	}

	public void AddFlower(FlowerAI flower)
	{
		this.flowers.Add(flower);
	}

	public void RemoveFlower(FlowerAI flower)
	{
		this.flowers.Remove(flower);
	}

	private void Update()
	{
		foreach (FlowerAI flowerAI in this.flowers)
		{
			flowerAI.CheckPlayerPosition();
		}
	}

	public static FlowerManager instance;

	private List<FlowerAI> flowers;
}
