/*
 * Sets a mesh's vertex colours and a material's texture offset and scale. Because of
 * ExecuteInEditMode, Start also runs in the editor. UpdateColor writes the colour into the mesh,
 * while UpdateColorInEditorTime assigns a new material built from a copy of the shared one.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PatternShapeController : MonoBehaviour 
{
	public Renderer rend;
	public Texture texture;

	[Header("Designer/Artist")]
	public bool tiling;
	public float scrollSpeed = 0.5f;
	public Color color = Color.white;
	public Vector2 offset = Vector2.zero;
	public float scale = 1;

	// Use this for initialization
	void Start () 
	{
		// Limits the colour write to play mode, since Start also runs in the editor.
		if(Application.isPlaying)
		{
			UpdateColor();
		}	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void UpdateColor()
	{
		// MeshFilter.mesh returns an instance for this object, so the shared mesh asset keeps its
		// colours. A mesh with no vertex colours gives an empty array, and nothing changes.
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Color[] colors = mesh.colors;

		for(int i = 0; i < colors.Length; i++)
		{
			colors[i] = color;
		}

		mesh.colors = colors;
	}

	void UpdateColorInEditorTime()
	{
		Material newMat = new Material(gameObject.GetComponent<Renderer>().sharedMaterial);

		newMat.color = Color.red;
		newMat.SetTextureOffset ("_MainTex", offset);
		newMat.SetTextureScale ("_MainTex", Vector2.one * scale);

		GetComponent<Renderer>().sharedMaterial = newMat;
	}
}
