using UnityEngine;

public class CameraSizeHelper : MonoBehaviour {

    /* locators must be placed in the editor to the opposite corners of the
     * screen.
    */
    public Transform locatorX;
    public Transform locatorY;
    
    // important do not turn on camera collider for anything other than
    // testing!  it messes with a bunch of things
    void OnEnable(){
        GetComponent<Collider2D>().enabled = false;
    }
    
	// get the size of the collider using locator positions
	public Vector3 GetColliderSize() {
		Vector3 colliderSize = locatorX.position - locatorY.position;
		// Absolute values make corner order irrelevant and z is dropped, e.g. corners (3,-2) and
		// (-3,2) give (6,4,0).
		colliderSize = Vector3.right*Mathf.Abs(colliderSize.x) + Vector3.up*Mathf.Abs(colliderSize.y);
		return colliderSize;
	}
}
