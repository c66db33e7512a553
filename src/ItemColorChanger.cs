/*
 * Each tap moves every listed sprite to the next colour in colors, wrapping to the first after the
 * last, and plays a sound and the "press" animation. The index starts at 0, so with two or more
 * colours the first tap applies colors[1].
 */
using UnityEngine;

public class ItemColorChanger : MonoBehaviour {

    public Color[] colors;

    private Color currentColor;
    public SpriteRenderer[] sprites;

    private int index;

    public Animator animator;

	// Use this for initialization
	void Start () {
        // Needs at least one colour. The sprites are not coloured here, only on taps.
        currentColor = colors[index];
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnTap()
    {
        ChangeColor();
        BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.bubbleDie, 1f);
        animator.Play("press");
    }

    void ChangeColor()
    {
        index++;

        if(index == colors.Length)
        {
            index = 0;
        }
        currentColor = colors[index];

        for(int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = currentColor;
        }
    }
    
}
