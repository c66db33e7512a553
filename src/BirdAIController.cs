/*
 * Pools bird objects, places them on registered perches out of view, and scares them off when the
 * player comes close. Each frame Update spawns at most one bird and moves retired birds from
 * birdsActive back to birdsAvailableToSpawn. It then sends any resting bird within 5 units of the
 * player flying away from the player's side. Perches join and leave through AddLocation and
 * RemoveLocation, and a perch's currentlyAssignedBird marks it as taken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BirdAIController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; perches register through it in their Start.
	/// </summary>
	public static BirdAIController instance;

	private List<BirdAILocation> locations = new List<BirdAILocation>();
	private List<BirdAILocation> spawnLocationsAvailable = new List<BirdAILocation>();
	public List<BirdAI> birdsAvailableToSpawn;
	private List<BirdAI> birdsActive = new List<BirdAI>();
	public int maxBirds = 6;
	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		RunSpawning();
		CleanUpInactiveBirds();

		//release new birds if the player comes too close
		foreach(var bird in birdsActive)
		{
			if(!bird.birdMoving &&  Vector3.Distance(bird.transform.position, PlayerPosition.playerTransform.position) < 5)
			{		
				// A bird to the right of the player flies off to the right, away from the player.
				if(bird.transform.position.x > PlayerPosition.playerTransform.position.x)
				{
					RelocateBird(bird, MoveDirection.Right);
				}
				else
				{
					RelocateBird(bird, MoveDirection.Left);	
				}
			}

		}
	}

	private void RunSpawning()
	{
	
		if(birdsActive.Count < maxBirds)
		{
			spawnLocationsAvailable.Clear();
			foreach(var location in locations)
			{	
				if(location.currentlyAssignedBird == null && LocationOffScreen(location))
				{
					spawnLocationsAvailable.Add(location);
				}
			}

			if(spawnLocationsAvailable.Count > 0 && birdsAvailableToSpawn.Count > 0)
			{
				int randomBirdIndex = UnityEngine.Random.Range(0, birdsAvailableToSpawn.Count);
				int randomLocationIndex = UnityEngine.Random.Range(0, spawnLocationsAvailable.Count);
				SpawnBird(spawnLocationsAvailable[randomLocationIndex], birdsAvailableToSpawn[randomBirdIndex]);
			}
		}
	}

	public void RelocateBird(BirdAI birdToMove, MoveDirection direction = MoveDirection.Right)
	{
		birdToMove.birdMoveDirection = direction;
		// Freeing the perch lets RunSpawning use it again while the bird flies off.
		birdToMove.birdLocation.currentlyAssignedBird = null;
		birdToMove.birdLocation = null;

		birdToMove.birdFlyAway = true;
		BackgroundAmbienceController.instance.PlayOneShotClip(birdToMove.flyAwaySound, 1f);
		birdToMove.birdMoving = true;
	}

	private void SpawnBird(BirdAILocation locationForSpawn, BirdAI birdToSpawn)
	{
		birdToSpawn.transform.position = locationForSpawn.transform.position;
		birdToSpawn.SetBirdActive(true, locationForSpawn);
		locationForSpawn.currentlyAssignedBird = birdToSpawn;
		birdsActive.Add(birdToSpawn);
		// Taking the bird out of the pool keeps it from being placed twice.
		birdsAvailableToSpawn.Remove(birdToSpawn);
	}

	private bool LocationOffScreen(BirdAILocation locationToCheck)
	{
		// Screen x of 1.5 widths maps to the world x half a screen beyond the right edge, and -0.5
		// widths maps to the same distance beyond the left edge.
		if(locationToCheck.transform.position.x > Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 1.5f,0,0)).x)
		{
			return true;
		}
		if(locationToCheck.transform.position.x < Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * -.5f,0,0)).x)
		{
			return true;
		}
		return false;
	}

	public void AddLocation(BirdAILocation newLocation)
	{
		locations.Add(newLocation);
	}

	public void RemoveLocation(BirdAILocation locationToRemove)
	{
		locations.Remove(locationToRemove);
	}

	private void CleanUpInactiveBirds()
	{
		// Each call moves at most one retired bird and then restarts the scan recursively, because
		// the list cannot change under a running foreach.
		foreach(var bird in birdsActive)
		{
			if(!bird.birdActive)
			{
				birdsAvailableToSpawn.Add(bird);
				birdsActive.Remove(bird);
				CleanUpInactiveBirds();
				break;
			}
		}
	}
}
