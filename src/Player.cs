using UnityEngine;

public class Player : MonoBehaviour
{
    //-- Vars --
    //-- Maximum health --
    [SerializeField]
    private float maxHealth;

    //-- Reference to player smoke fire particle --
    [SerializeField]
    private GameObject fireParticle;

    //-- Current health --
    private float health;

    private int score = 0;

    public bool isPlayerAlive = true;

    #region Initializations
    //-- Awake --
    void Awake()
    {
        //-- Current health --
        health = maxHealth;
    }
    #endregion

    #region Player Actions
    public void OnPlayerHit(float damage)
    {
		
		// Vibrates on every hit, including hits after death.
		Handheld.Vibrate();

        // Game over has run already, so a hit after death changes nothing else.
        if (!isPlayerAlive)
        {
            return;
        }

        //-- Apply damage --
        health -= damage;

        //-- Update player health UI
        UIManager.SharedInstance.UpdatePlayerHealthbar(health, maxHealth);

        //-- Check if dead --
        if (health <= 0.0f)
        {
            health = 0.0f;
            Debug.Log("DIED -- Final Score: " + score);

            // Enemy firing checks this flag, so enemies stop shooting once it is false.
            isPlayerAlive = false;

            //-- Create smoke fire --
            Instantiate(fireParticle, transform.GetChild(1).position, Quaternion.identity);

            //-- Game Over - Show game over --
            UIManager.SharedInstance.ShowGameOverScreen(score);
        }
    }
    #endregion

    #region Score and Health
    //# Add to player score
    public void AddScore(EnemyType enemy)
    {
        // Types not listed add nothing, but the score display is still refreshed.
        switch (enemy)
        {
            case EnemyType.Mild:
                score += 65;
                break;

            case EnemyType.Medium:
                score += 80;
                break;

            case EnemyType.Strong:
                score += 100;
                break;

            case EnemyType.Pro:
                score += 125;
                break;
        }

        UIManager.SharedInstance.UpdateScore(score);
    }

    //# Add to player health
    public void AddHealth(float amount)
    {
        // Caps at max health. For example, health 90, max 100 and a pack of 25 adds 10.
        if ((health + amount) > maxHealth)
        {
            amount = maxHealth - health;
        }

        health += amount;

        UIManager.SharedInstance.UpdatePlayerHealthbar(health, maxHealth);
    }
    #endregion
}
