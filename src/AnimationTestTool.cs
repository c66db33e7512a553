using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// This script sets and executes a tool to play
/// all the existing animations to test.
/// </summary>
public class AnimationTestTool : MonoBehaviour 
{
	//Must be in the same order of the animator layers
	enum Layer
	{
		/// <summary>
		/// The order must follow the animator layer indices.
		/// </summary>
		UPPER, LOWER, FACE
	}

	public GameObject buttonPrefab;
	public AnimationTestButton[] buttons;
	/// <summary>
	/// Arrays of lists are indexed by layer.
	/// </summary>
	public List<AnimationTestButton>[] instantiatedButtons;
	public Transform[] panel;
	public Transform[] emptySpot;

	private List<string>[] animNames;
	private string[] defaulLayertStates;

	#region Editor variables
	[Header("Animators config")]
	[Space(5f)]
	public Animator animatorInScene;
	#endregion
}
