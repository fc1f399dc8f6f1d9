using UnityEngine;

/// <summary>
/// Turns the tank's wheels by the distance each side travels over the wheel's circumference.
/// </summary>
public class TankTracksController : MonoBehaviour
{
    //-- Speed of each side --
    public float leftSpeed;
    public float rightSpeed;

    //# Wheels of each side
    public smoothWheel[] leftSmoothWheels;
    public toothedWheel[] leftToothedWheels;
    public smoothWheel[] rightSmoothWheels;
    public toothedWheel[] rightToothedWheels;

    //# Direction the wheels turn
    public trackDirectionAdjust direction;

    //-- Update --
    void Update()
    {
        foreach (smoothWheel w in leftSmoothWheels) TurnWheel(w.wheel, w.circumference, leftSpeed);
        foreach (toothedWheel w in leftToothedWheels) TurnWheel(w.wheel, w.circumference, leftSpeed);
        foreach (smoothWheel w in rightSmoothWheels) TurnWheel(w.wheel, w.circumference, rightSpeed);
        foreach (toothedWheel w in rightToothedWheels) TurnWheel(w.wheel, w.circumference, rightSpeed);
    }

    void TurnWheel(GameObject wheel, float circumference, float speed)
    {
        float degrees = speed * Time.deltaTime / circumference * 360.0f;
        wheel.transform.Rotate(direction == trackDirectionAdjust.negativeDir ? -degrees : degrees, 0.0f, 0.0f);
    }
}
