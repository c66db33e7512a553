/*
 * A map destination button. LoadLevel closes the map, sends an analytics event with the scene name
 * and latest finished level, jumps to sceneName and stores that the map was used to travel.
 * SetEnable and SetDisable show either the icon or a question mark and resize the first child.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeMachineButton : MonoBehaviour {

	public TimeMachineUI tmUI;
	
	public string sceneName;

	public GameObject icon;
	public GameObject questionMark;
	
	public void LoadLevel() {

		tmUI.Disable();

		int latestLevel = ChapterManager.instance.GetLatestLevel();

		UnityAnalyticsManager.SendEvent(
			this.gameObject, 
			UnityAnalytics.ID.Select_Level_Map.ToString(), 
			new Dictionary<string, object>() {
				{ "Map Name", sceneName },
				{ "Chapters finished", latestLevel }
			});


		GameSceneManager.instance.ChangeScene(SceneChangeType.Jump, sceneName);

		PlayerPrefsManager.SetBoolean("mapUsedToTravel", true);
	}

	public void SetEnable(Color borderColor) {
		
	
		icon.SetActive(true);	
		
		questionMark.SetActive(false);

		transform.GetChild(0).localScale = Vector3.one * 1.045f;
	
	}
	
	public void SetDisable(Color borderColor) {

		icon.SetActive(false);	
		
		questionMark.SetActive(true);

		transform.GetChild(0).localScale = Vector3.one * 0.75f;

	}
	
}
