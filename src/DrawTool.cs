using UnityEngine;

/// <summary>
/// Attaches to an object; Start and Update are empty.
/// </summary>
public class DrawTool : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
