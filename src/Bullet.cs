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
        Player player = collider.transform.root.GetComponent<Player>();
        EnemyAI enemy = collider.transform.root.GetComponent<EnemyAI>();

        if (player != null)
        {
            player.OnPlayerHit(damage);
        }
        else if (enemy != null)
        {
            enemy.OnEnemyHit(damage);
        }

        //-- Destroy bullet, on the ground too --
        Destroy(gameObject);
    }
}
