/*
 * Turns a player crossing this trigger into a chapter change. Entering records the side the player
 * came from. Leaving on the other side moves the scene forward or backward, and leaving on the
 * same side cancels. Cars and dogs leaving the trigger have their position stored for the current
 * chapter.
 */
using UnityEngine;

public class EndOfLevelTrigger : MonoBehaviour {
    private EndOfChapterState endOfChapterState = EndOfChapterState.NotActive;



    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player")){
            // A player exactly level with the trigger's x sets no side, so the previous state is
            // kept.
            if(other.transform.position.x > transform.position.x){
                endOfChapterState = EndOfChapterState.StartedRight;
            }else if(other.transform.position.x < transform.position.x){
                endOfChapterState = EndOfChapterState.StartedLeft;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if(other.CompareTag("Player")){

            // Example: entering with x below the trigger gives StartedLeft, and exiting with x
            // above it loads forward; exiting back to the left only resets.
            if(other.transform.position.x > transform.position.x){
                //moving to the right
                switch(endOfChapterState){
                    case EndOfChapterState.StartedLeft:
                        GameSceneManager.instance.ChangeScene(SceneChangeType.Forward);
                        endOfChapterState = EndOfChapterState.NotActive;
                        break;
                    case EndOfChapterState.StartedRight:
                        endOfChapterState = EndOfChapterState.NotActive;
                        break;
                }

            }else if(other.transform.position.x < transform.position.x){
                //moving to the left
                switch(endOfChapterState){
                    case EndOfChapterState.StartedLeft:
                        endOfChapterState = EndOfChapterState.NotActive;
                        break;
                    case EndOfChapterState.StartedRight:
                        GameSceneManager.instance.ChangeScene(SceneChangeType.Backward);
                        endOfChapterState = EndOfChapterState.NotActive;
                        break;
                }
            }
        }

        if(other.CompareTag("car") || other.CompareTag("dog")){
            // Passes the collider's parent object, so these colliders sit on a child of the object
            // whose position is stored.
            CrossSceneObjectManager.instance.UpdateObjectPosition(ChapterManager.instance.currentChapter.id, other.transform.parent.gameObject);
        }
    }


}
