using UnityEngine;

public class RestartLevelButton : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void Restart()
	{
		// Reloads the scene that is currently loaded.
		Application.LoadLevel (Application.loadedLevel);
	}
}
