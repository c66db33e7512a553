/*
 * A perch that registers with BirdAIController while it exists, can scare off its bird, and
 * retires that bird when destroyed.
 */
using UnityEngine;

public class BirdAILocation : MonoBehaviour
{
	public BirdLocationType locationType;
	public BirdAI currentlyAssignedBird;

	private void Start()
	{
		BirdAIController.instance.AddLocation(this);
	}

	private void InteractionOccured()
	{
		if(currentlyAssignedBird != null)
		{
			BirdAIController.instance.RelocateBird(currentlyAssignedBird);
		}
	}

	private void OnDestroy()
	{
		BirdAIController.instance.RemoveLocation(this);
		if(currentlyAssignedBird != null)
		{
			currentlyAssignedBird.SetBirdActive(false);
		}
	}

}
