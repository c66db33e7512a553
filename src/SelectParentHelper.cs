using UnityEngine;

/// <summary>
/// Attaches behaviour to an object; the methods are empty.
/// </summary>
public class SelectParentHelper: MonoBehaviour 
{
	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
}
