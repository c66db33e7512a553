using UnityEngine;
using UnityEngine.UI;

public class MixColor : MonoBehaviour {

	public Image image;
	public Color color;
	// Use this for initialization
	void Start ()
    {
        // Averages the two colours channel by channel, alpha included. For example, white and
        // black give 0.5 grey.
        image.color = (image.color + color)/2;
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
