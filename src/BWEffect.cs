/*
 * Blends the camera image toward black and white by intensity, skipping the material pass entirely
 * when intensity is exactly 0.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BWEffect : MonoBehaviour
{
	
	public float intensity;

	private Material material;
 	
	void Awake () 
	{
		// The material is owned here and destroyed in OnDestroy.
		material = new Material(Shader.Find("Hidden/BWDiffuse"));
	}

	void OnDestroy ()
	{
		DestroyImmediate(material);
	}

	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		if (intensity == 0f)
		{
			Graphics.Blit(source, destination);
			return;	
		}

		material.SetFloat("_bwBlend", intensity);
		Graphics.Blit (source, destination, material);
    }
}
