// Stand-in for UITween's EasyTween component: opens and closes its target object, taking the
// animation's duration. Nothing is animated; the game's own UITween interface lives in src/UITween.
using System.Collections;
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public RectTransform rectTransform;
    public float duration = 0.5f;
    bool opened;

    /// <summary>Flips the state: opening shows the target at once; closing hides it after the duration.</summary>
    public void OpenCloseObjectAnimation()
    {
        opened = !opened;
        StopAllCoroutines();
        if (rectTransform == null) return;
        if (opened) rectTransform.gameObject.SetActive(true);
        else if (duration <= 0) rectTransform.gameObject.SetActive(false);
        else StartCoroutine(HideAfter(duration));
    }

    IEnumerator HideAfter(float t)
    {
        yield return new WaitForSeconds(t);
        rectTransform.gameObject.SetActive(false);
    }

    public bool IsObjectOpened() => opened;
    public float GetAnimationDuration() => duration;
    public void SetAnimatioDuration(float d) => duration = d;
}
