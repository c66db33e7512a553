/*
 * Each frame copies the motor's rotation and its position plus a fixed world-space offset; the
 * offset does not turn with the motor.
 */
using UnityEngine;

public class CarImageController : MonoBehaviour
{
    public Transform motor;
    public Vector3 offset;

    private void Update()
    {
        transform.position = motor.transform.position + offset;
        transform.rotation = motor.transform.rotation;
    }
}
