/*
 * Circles around target at radius and height in the target's local space, easing toward that orbit
 * point and facing the target.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;

    private float angle = 0.0f;

    //-- Desired radius --
    public float radius = 5.0f;

    //-- Desired height --
    public float height = 3.0f;

    //-- Rotational damping --
    public float damping = 5.0f;

    //-- Rotation speed --
    private float speed = 24.0f * Mathf.Deg2Rad;

    //-- Update --
    void Update()
    {
        // speed is 24 degrees per second in radians, so one full orbit takes 15 seconds.
        angle += speed * Time.deltaTime;
        transform.position = Vector3.Lerp(transform.position, target.TransformPoint(Mathf.Cos(angle) * radius, height, Mathf.Sin(angle) * radius), Time.deltaTime * damping);

        transform.LookAt(target, target.up);
    }
}
