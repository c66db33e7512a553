using UnityEngine;

/// <summary>
/// Keeps this child facing the normal way by mirroring its x scale whenever root is flipped.
/// </summary>
public class DontFlipHelper : MonoBehaviour 
{
	[Header("The gameobject that is going to flip(scale.x = -1)")]
	public Transform root;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// This overwrites the local scale completely, to plus or minus 1 on every axis.
		if(root.localScale.x < 0)
			transform.localScale = new Vector3 (-1, 1, 1);
		else
			transform.localScale = new Vector3 (1, 1, 1);
	}
}
