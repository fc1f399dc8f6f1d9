/*
 * Deactivates its own game object on Awake, so it starts hidden.
 */
using UnityEngine;

public class RestoreButton : MonoBehaviour
{
    private void Awake()
    {
        this.gameObject.SetActive(false);
    }
}
