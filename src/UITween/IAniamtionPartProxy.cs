/*
 * Proxy contract for an animation part: open status, status change, and duration get and set.
 */
namespace UITween
{
    public interface IAniamtionPartProxy { 

	    bool IsObjectOpened();
	    void ChangeStatus();
	    void SetAniamtioDuration(float duration);
        float GetAnimationDuration();
     }
}
