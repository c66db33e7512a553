/*
 * Fills a four-cornered light ray with drifting particles and makes its fill pulse in opacity. A
 * coroutine started from Start waits briefly and reads the mesh's first four vertices as
 * world-space corners. It then spawns numberOfParticles copies of each prefab inside the ray.
 * Update manages particles only once that full set exists: a live particle outside the ray's two
 * triangles is deactivated, and inactive ones are respawned inside it while particlesRunning
 * holds. DisableGodRay stops respawning and fades the fill out.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using LineWorks;

public class GodRayController : MonoBehaviour {
	
	/// <summary>
	/// Mesh-local corners flattened to z = 0, with points holding the same corners in world space.
	/// Both stay zero until runStart fills them, so PointInRay and PlaceNewParticle only give
	/// useful results after that.
	/// </summary>
	private Vector3[] basePoints = new Vector3[4];
	private Vector3[] points = new Vector3[4];
	private MeshRenderer mr;
	private MeshFilter mf;
	public GameObject[] particlePrefabs; 
	private List<GameObject> particles = new List<GameObject>();
	private int numberOfParticles = 50;
	private bool increaseOpacity = true;
	private float randomWidth;
	private float randomHeight;
	public float speed = 0.05f;
	private float maxSize = 0.3f;
	private float minSize = 0.1f;
	private LW_Fill lwFill;
	private bool particlesRunning = true;
	public bool disableAtStart;
	private bool disableGodRay;
	private float fadeSpeed = 0.1f;
	public static GodRayController instance;
	
	// Use this for initialization
	void Start () 
	{

		mr = GetComponent<MeshRenderer>();
		mf = GetComponent<MeshFilter>();
		StartCoroutine(runStart());
		
		lwFill = GetComponent<LW_Canvas>().graphic.list[0].styles.list[0] as LW_Fill;
		
	}

	void Awake()
	{
		instance = this;
	}

	void Update () 
	{
		Debug.DrawLine(points[0], points[2]);
		Debug.DrawLine(points[2], points[1]);
		Debug.DrawLine(points[1], points[3]);
		Debug.DrawLine(points[3], points[0]);

		// Waits until runStart has spawned every particle: with 50 per prefab and two prefabs,
		// nothing here runs until the count reaches 100.
		if(particles.Count == numberOfParticles * particlePrefabs.Length)
		{
			for(int i = 0; i < particles.Count; i++)
			{
				if(!disableAtStart)
				{
					if(!PointInRay(particles[i].transform.position) && particles[i].GetComponent<ParticleController>().state != ParticleState.Dying && particles[i].GetComponent<ParticleController>().state != ParticleState.Inactive)
					{
						particles[i].GetComponent<ParticleController>().DeActivate();
					}

					if(particles[i].GetComponent<ParticleController>().state == ParticleState.Inactive && particlesRunning)
					{
						ResetParticle(particles[i]);
					}
				}
				else
				{
					particles[i].GetComponent<ParticleController>().DeActivate();
				}
			}
		}
		
		if(!disableAtStart)
		{
			if(!disableGodRay)
			{
				if(increaseOpacity)
				{
					// The fill pulses between 0.75 and 1, and at 0.1 per second each half swing of
					// 0.25 takes about 2.5 seconds.
					lwFill.opacity += fadeSpeed * Time.deltaTime;
					if(lwFill.opacity >= 1f)
					{
						lwFill.opacity = 1f;
						increaseOpacity = false;
					}
				}
				else
				{
					lwFill.opacity -= fadeSpeed * Time.deltaTime;
					if(lwFill.opacity <= 0.75f)
					{
						lwFill.opacity = 0.75f;
						increaseOpacity = true;
					}
				}
			}
			else
			{
				// Once disabled, the fill drops at 2 per second, so from full opacity it reaches
				// the clamped 0 in about half a second.
				lwFill.opacity = Mathf.Clamp(lwFill.opacity - (2f * Time.deltaTime), 0f, 1f);
			}

		}
	}

	public void DisableGodRay()
	{
		particlesRunning = false;
		disableGodRay = true;
	}

	public void GodRayOff()
	{
		gameObject.SetActive(false);
	}

	IEnumerator runStart()
	{
		yield return new WaitForSeconds(0.1f);
		for(int i = 0; i < 4; i++)
		{
			basePoints[i] = new Vector3(mf.mesh.vertices[i].x, mf.mesh.vertices[i].y, 0);
			// The ray's corners in world space, with its position, rotation and scale.
			points[i] = transform.TransformPoint(basePoints[i]);
		}
		
		for(int j = 0; j < particlePrefabs.Length; j++)
		{
			for(int i = 0; i < numberOfParticles; i++)
			{
				GameObject tempParticle = Instantiate(particlePrefabs[j]);
				tempParticle.transform.SetParent(transform);
				particles.Add(tempParticle);
				PlaceNewParticle(tempParticle);
				
				// Each axis independently gets a positive or negative speed from GetSpeed, so a
				// particle drifts diagonally in one of four directions.
				tempParticle.GetComponent<ParticleController>().velocity = new Vector3(GetSpeed(), GetSpeed(), 0);
				
				float tempSize = UnityEngine.Random.Range(minSize, maxSize);
				tempParticle.transform.localScale = new Vector3(tempSize, tempSize, tempSize);
				tempParticle.GetComponent<ParticleController>().Activate();
				tempParticle.GetComponent<ParticleController>().lifeCycle = UnityEngine.Random.Range(2f, 4f);
			}
		}
	}

	float GetSpeed()
	{
		if(UnityEngine.Random.Range(0, 100) < 50)
		{
			return UnityEngine.Random.Range(0.3f, 0.6f);
		}
		else
		{
			return UnityEngine.Random.Range(-0.3f, -0.6f);
		}
	}
	
	void ResetParticle(GameObject particle)
	{
		PlaceNewParticle(particle);
		particle.GetComponent<ParticleController>().velocity = new Vector3(GetSpeed(), GetSpeed(), 0);		
		float tempSize = UnityEngine.Random.Range(minSize, maxSize);
		particle.transform.localScale = new Vector3(tempSize, tempSize, tempSize);
		particle.GetComponent<ParticleController>().Activate();
		particle.GetComponent<ParticleController>().lifeCycle = UnityEngine.Random.Range(2f, 4f);
	}

	/// <summary>
	/// Picks a uniform random point in one of the ray's two triangles, both of which share corners
	/// 1 and 0. Weights in [0,1] on the sides s and t give a point in the parallelogram they span.
	/// A point beyond the diagonal is reflected through the parallelogram's centre back into the
	/// triangle, so weights 0.8 and 0.6 become 0.2 and 0.4.
	/// </summary>
	void PlaceNewParticle(GameObject newParticle)
	{
		Vector3 A;
		Vector3 side1;
		Vector3 side2;
		// Values 51 to 99 pick the triangle with corner 3, so it is chosen 49% of the time and the
		// triangle with corner 2 51% of the time.
		if(UnityEngine.Random.Range(0, 100) > 50)
		{
			A = points[1];
			side1 = points[3];
			side2 = points[0];
		}
		else
		{
			A = points[1];
			side1 = points[2];
			side2 = points[0];
		}
		
		Vector3 s = side1 - A;
		Vector3 t = side2 - A;
		
		randomWidth = UnityEngine.Random.Range(0f, 1f);
		randomHeight = UnityEngine.Random.Range(0f, 1f);
		
		Vector3 inTrianglePoint = (randomWidth * s) + (randomHeight * t);
		
		if(PointInTriangle(inTrianglePoint + A, A, side1, side2))
		{
			newParticle.transform.position = inTrianglePoint + A;
		}
		else
		{
			newParticle.transform.position = (A + s + t) - inTrianglePoint;
		}
	}
	
	/// <summary>
	/// Compares the cross products of each point against the line through a and b: if they point
	/// the same way, p1 and p2 are on the same side. A point lying on the line counts as the same
	/// side.
	/// </summary>
	bool SameSide(Vector3 p1, Vector3 p2, Vector3 a, Vector3 b)
	{
		Vector3 cp1 = Vector3.Cross(b - a, p1 - a);
		Vector3 cp2 = Vector3.Cross(b - a, p2 - a);
		if (Vector3.Dot(cp1, cp2) >= 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	bool PointInTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
	{
		if (SameSide(p, a, b, c) && SameSide(p, b, a, c) && SameSide(p, c, a, b))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	bool PointInRay(Vector3 point)
	{
		Vector3 A;
		Vector3 side1;
		Vector3 side2;
		A = points[1];
		side1 = points[3];
		side2 = points[0];
		
		if(PointInTriangle(point, A, side1, side2))
		{
			return true;
		}

		A = points[1];
		side1 = points[2];
		side2 = points[0];
		
		if(PointInTriangle(point, A, side1, side2))
		{
			return true;
		}
		
		return false;
	}
}
