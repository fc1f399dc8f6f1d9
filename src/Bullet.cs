using UnityEngine;

public class Bullet : MonoBehaviour
{
    //# Damage dealt to the tank that is struck
    [SerializeField]
    private float damage;

    //-- Hit --
    private void OnTriggerEnter(Collider collider)
    {
        // The Player or EnemyAI sits on the struck object's root.
        Transform root = collider.transform.root;

        if (root.GetComponent<Player>() != null)
        {
            root.GetComponent<Player>().OnPlayerHit(damage);
        }
        else if (root.GetComponent<EnemyAI>() != null)
        {
            root.GetComponent<EnemyAI>().OnEnemyHit(damage);
        }

        //-- Destroy bullet, on the ground too --
        Destroy(gameObject);
    }
}
