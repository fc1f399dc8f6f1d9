/*
 * Spins its object about the world up axis by one degree every frame.
 */
using UnityEngine;

public class BonusPackView : MonoBehaviour
{
    //-- Update --
    private void Update()
    {
        transform.RotateAround(transform.position, Vector3.up, 1.0f);
    }
}
