/*
 * Each frame paints every vertex colour of the mesh held by this object's ShapeData with the main
 * camera's background colour at full opacity. Start sets up the mesh and colour only when the
 * camera is found; otherwise Update does nothing.
 */
using UnityEngine;

public class ColoringBridge : MonoBehaviour
{
    [Header("Debug")]
    public new Camera camera;
    public Color color;

    private MeshFilter meshFilter;
    private Color[] vertexColors;
    private bool actived = false;

    // Use this for initialization
    void Start()
    {
        // The camera is looked up by the absolute path "/Main Camera".
        camera = GameObject.Find("/Main Camera").GetComponent<Camera>();

        if (camera != null)
        {
            actived = true;
            // The background colour is read once here, so later changes to the camera's colour are
            // not picked up.
            color = camera.backgroundColor;
            color.a = 1;
            meshFilter = GetComponent<ShapeData>().meshFilter;
            vertexColors = meshFilter.mesh.colors;
        }
    }

    void Update()
    {
        if (actived)
        {
            for (int i = 0; i < vertexColors.Length; i++)
            {
                vertexColors[i] = color;
            }
            meshFilter.mesh.colors = vertexColors;
        }
    }
}
