/*
 * Animates one bubble from Initialize until it pops. It drifts along dir with decaying speed,
 * wobbles sideways, grows toward a fixed size, and after a randomized lifetime plays Pop and
 * destroys itself. Update does nothing until Initialize sets actived, and dying keeps the timeout
 * from popping it twice. Tuning values come from the BubbleMachineController passed in.
 */
using UnityEngine;
using System.Collections;

public class BubbleController : MonoBehaviour
{
    public SpriteRenderer[] tintSprite;

    public BubbleMachineController bubbleMachineController;

    private Color color;

    private float initialSpeed;

    private float finalSpeed;

    private float deceleration;

    private Vector3 dir = Vector3.up;

    private float currentSpeed;

    private float lifeDuration;

    private float startLifeTime;

    private float variationTrajectory;

    private Vector3 positionWithoutVariation;

    private bool actived = false;

    private bool dying = false;

    private int rotationDir = 1;

    public void Initialize(BubbleMachineController bubbleMachineController, Vector3 dir, Color color, float initialSpeed, float finalSpeed, float deceleration, float lifeDuration, float variationTrajectory, float zOffset)
    {
        this.bubbleMachineController = bubbleMachineController;

        this.dir = dir;
        this.color = color;
        this.initialSpeed = initialSpeed;

        this.currentSpeed = initialSpeed;

        this.finalSpeed = finalSpeed;

        this.deceleration = deceleration;

        // The lifetime falls between half and all of the given value; for example, 8 gives 4 to 8
        // seconds.
        this.lifeDuration = lifeDuration - lifeDuration * Random.value / 2;

        this.startLifeTime = Time.time;

        this.variationTrajectory = variationTrajectory;

        actived = true;

        for (int i = 0; i < tintSprite.Length; i++)
        {
            tintSprite[i].color = color;
        }

        // zOffset separates the bubbles of one batch in depth.
        transform.position += Vector3.forward * zOffset;

        positionWithoutVariation = transform.position;

        rotationDir -= Random.Range(0, 2);

        // With the defaults 0.25 and 0.5, the starting scale falls between 0.25 and 0.75.
        transform.localScale = Vector3.one * (bubbleMachineController.initialScale + Random.value * bubbleMachineController.initialScaleVariation);
    }

    void Update()
    {
        if (!actived) return;

        if (startLifeTime + lifeDuration < Time.time && !dying) Die();

        Move();

        Scale();
    }


    void Move()
    {
        // Eases speed toward finalSpeed by a fraction of deceleration times dt each frame; for
        // example, 10 toward 1.5 with 5 times 0.02 gives 9.15.
        currentSpeed = Mathf.Lerp(currentSpeed, finalSpeed, deceleration * Time.deltaTime);

        // The target always stays initialSpeed times the length of dir ahead, so this steps
        // currentSpeed times dt along dir.
        positionWithoutVariation = Vector3.MoveTowards(positionWithoutVariation, positionWithoutVariation + dir * initialSpeed, currentSpeed * Time.deltaTime);

        Vector3 cross = Vector3.Cross(dir, Vector3.forward).normalized;

        // The sideways offset is perpendicular to dir in the xy plane, and the clamp ramps it in
        // over the first second so the bubble does not jump at spawn.
        Vector3 variation = cross * variationTrajectory * Mathf.Sin(startLifeTime + Time.time) * Mathf.Clamp(Time.time - startLifeTime, 0, 1);

        transform.position = positionWithoutVariation + variation;
    }

    void Rotate()
    {
        transform.rotation = Quaternion.AngleAxis(transform.rotation.eulerAngles.z + rotationDir * bubbleMachineController.rotationEularSpeed, Vector3.forward);
    }

    void Scale()
    {
        transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one * 1.75f, bubbleMachineController.speedScale * Time.deltaTime);
    }

    public void Die()
    {
        dying = true;
        GetComponent<Animator>().Play("Pop");

        StartCoroutine(DestroyItself());
    }

    IEnumerator DestroyItself()
    {
        // The delay lets the Pop animation play before the object is removed.
        yield return new WaitForSeconds(.4f);
        Object.Destroy(gameObject);
    }

    public void OnTouchStart()
    {
        if (!dying) BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.bubbleDie, 1);
        Die();
    }
}
