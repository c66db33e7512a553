/*
 * Declares an empty Behaviour subclass that has no members of its own.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using HedgehogTeam.EasyTouch;
using DG.Tweening;

public class DrawingLineController : Behaviour
{

}
