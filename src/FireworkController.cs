/*
 * Fires random bursts from a pool of particle-system fireworks, the children of fireworksParent
 * collected in Start. While running, it waits a random delay between the min and max times, then
 * gathers the fireworks that are not currently playing. If at least minFireworksInBurst are free,
 * it plays a random number of different ones. Awake publishes the component through the static
 * instance field.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireworkController : MonoBehaviour {

    public static FireworkController instance;

    private List<ParticleSystem> allFireworks;

    private List<ParticleSystem> availableFireworks;

    public Transform fireworksParent;
    public bool running;

    public int minFireworksInBurst = 2, maxFireworksInBurst = 4;

    public float minTimeTillNextBurst = 0.5f, maxTimeTillNextBurst = 1.5f;

    /// <summary>
    /// selectedTime starts at 0, so the first burst fires on the first running frame.
    /// </summary>
    private float currentTime, selectedTime;

    private int fireworksToFire, fireworkToFire;

	// Use this for initialization
	void Awake () {
        instance = this;
	}

    void Start()
    {
        allFireworks = new List<ParticleSystem>();
        availableFireworks = new List<ParticleSystem>();

        // Only direct children are collected, and each one is expected to have a ParticleSystem.
        foreach (Transform firework in fireworksParent)
        {
            allFireworks.Add(firework.GetComponent<ParticleSystem>());
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (running)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= selectedTime)
            {
                currentTime = 0;
                selectedTime = Random.Range(minTimeTillNextBurst, maxTimeTillNextBurst);

                GetAvailableFireworks();
                // This is the same as requiring at least minFireworksInBurst free fireworks.
                if (availableFireworks.Count > minFireworksInBurst - 1)
                {

                    // The integer Random.Range excludes its maximum, so the defaults of 2 and 4
                    // fire 2 or 3, never 4. With 3 free, Range(2,3) gives 2. With exactly 2 free,
                    // Range(2,2) returns 2.
                    if (availableFireworks.Count >= maxFireworksInBurst)
                    {
                        fireworksToFire = Random.Range(minFireworksInBurst, maxFireworksInBurst);
                    }
                    else
                    {
                        fireworksToFire = Random.Range(minFireworksInBurst, availableFireworks.Count);
                    }
                    
                    for(int i = 0; i < fireworksToFire; i++)
                    {
                        FireFirework();
                        
                    }
                }
            }

        }
	}

    private void GetAvailableFireworks()
    {
        availableFireworks.Clear();

        foreach (ParticleSystem firework in allFireworks)
        {
            if (!firework.isPlaying)
            {
                availableFireworks.Add(firework);
            }

        }

    }

    /// <summary>
    /// The chosen firework is removed from the list, so one burst never picks the same firework
    /// twice.
    /// </summary>
    private void FireFirework()
    {
        fireworkToFire = Random.Range(0, availableFireworks.Count);
        availableFireworks[fireworkToFire].Play();
        availableFireworks.RemoveAt(fireworkToFire);
    }
}
