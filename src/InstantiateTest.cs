using UnityEngine;
using UnityEngine.SceneManagement;

public class InstantiateTest : MonoBehaviour {

	public GameObject objectToCreate;
	public string sceneName;

	// Use this for initialization
	void Start ()
    {
        // Creates the object and moves it into the named scene. That scene must already be loaded,
        // or the move fails.
        GameObject createdObject = Instantiate(objectToCreate);
        Debug.Log(this.transform.root.name);
        SceneManager.MoveGameObjectToScene(createdObject, SceneManager.GetSceneByName(sceneName));
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
