/*
 * Holds arrow images whose transparency is set from outside: they are cleared on enable, and
 * SetAlpha writes one alpha to all of them, as HelperHand does from its sprite alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowTutorial : MonoBehaviour
{
    public enum Type { Horizontal, Vertical}
    public Type type;
    public Image[] images;
    private float alpha;
    private bool actived;
    private bool isVisible;
    private float alphaSpeed = 1f;
    private bool forward = true;
    private float delay = -1f;
    private float lastTimeChange = -1f;

    void OnEnable()
    {
        for(int i = 0; i < images.Length; i++)
        {
            Color c = images[i].color;
            c.a = 0f;
            images[i].color = c;
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Keeps each image's RGB and replaces only the alpha.
    /// </summary>
    public void SetAlpha(float alpha) {
        for(int i = 0; i < images.Length; i++)
        {
            Color c = images[i].color;
            c.a = alpha;
            images[i].color = c;
        }
    }
}
