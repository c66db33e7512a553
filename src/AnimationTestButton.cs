using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script holds the animation name and a reference to the
/// animation tool
/// </summary>
public class AnimationTestButton : MonoBehaviour 
{
	private AnimationTestTool animationTool;

	public Text label;
	public Image image;

	/// <summary>
	/// Index of the animator layer that holds this button's animation.
	/// </summary>
	private int indexLayer; //index to the layers which animations are in
	private int indexButton; //The self index of the pressed button

	public Color activeColor = Color.green;
	public Color noactiveColor = Color.white;
}
