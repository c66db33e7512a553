/*
 * Saves the first launch date under the FirstTimeLog key once; every later start only logs that
 * stored date.
 */
using UnityEngine;

public class Analytics_FirstTimeLogIn : MonoBehaviour
{
	private void Start()
	{
		if (!PlayerPrefsManager.HasKey("FirstTimeLog"))
		{
			PlayerPrefsManager.SetCurrentDate("FirstTimeLog");
			Debug.Log("First Date logIn saved: " + PlayerPrefsManager.GetDate("FirstTimeLog"));
		}
		else
		{
			Debug.Log("First Date logIn was: " + PlayerPrefsManager.GetDate("FirstTimeLog"));
		}
	}
}
