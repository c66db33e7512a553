using UnityEngine;

public class OpenLink : MonoBehaviour
{
    public string link;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Passes `link` unchanged to the system's URL handler.
    /// </summary>
    public void Open()
    {
        Application.OpenURL(link);
    }
}
