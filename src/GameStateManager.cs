/*
 * Has no behaviour: its Start and Update callbacks are empty.
 */
using UnityEngine;

public class GameStateManager : MonoBehaviour {

    private GameStateManager instance;

    void Start()
    {

    }

    void Update()
    {
    }
	
}
