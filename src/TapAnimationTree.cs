/*
 * Serializable tap option that pairs an animation name and a 1–50 weighting with lists of light
 * and dark press colours.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TapAnimationTree
{
    public string animationName;
    [Range(1, 50)]
    public int animationWeighting;
    public List<Color> pressColoursLight;
    public List<Color> pressColoursDark;
}
