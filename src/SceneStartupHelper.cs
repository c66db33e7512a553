/*
 * Runs scene setup configured in the inspector through three independent calls: play named
 * animator states, deactivate one list of objects and activate another.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StartUpAnimation{
	public Animator animator;
	public string animationToPlay;
}

public class SceneStartupHelper : MonoBehaviour {

	public List<StartUpAnimation> startUpAnimations;
	public List<GameObject> gameobjectsToDisable;
	public List<GameObject> gameobjectsToEnable;
	public ZoomZone zz;

	public void LoadStartUpAnimations(){
		foreach(StartUpAnimation item in startUpAnimations){
			item.animator.Play(item.animationToPlay);
		}
	}

	public void DisableGameObjects(){
		foreach(GameObject item in gameobjectsToDisable){
			item.SetActive(false);
		}
	}

	public void EnableGameObjects(){
		foreach(GameObject item in gameobjectsToEnable){
			item.SetActive(true);
		}

        // When a ZoomZone is assigned, enabling the objects also marks it as linked to the bubble.
        if(zz != null){
            zz.isLinkedToBubble = true;
        }
	}
}
