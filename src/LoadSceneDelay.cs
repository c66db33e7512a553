/*
 * Waits delay seconds, 4.5 by default, after the object starts, then loads the scene at build
 * index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneDelay : MonoBehaviour
{
    public float delay = 4.5f;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LoadSceneTimer());
    }

    IEnumerator LoadSceneTimer()
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(1);
    }
}
