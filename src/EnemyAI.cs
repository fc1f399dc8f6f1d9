using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Roams random waypoints and switches to chasing the player when close enough. It fires while
/// chasing and reports its death through a static event.
/// </summary>
public class EnemyAI : MonoBehaviour
{
    //# Enemy died
    public static Action OnEnemyDied;

    //# Enemy health
    [SerializeField]
    private float maxHhealth;

    //# Movement Settings --
    [SerializeField]
    private float speed;

    //# Enemy type
    [SerializeField]
    private EnemyType type;

    //# Navigation Agent --
    [SerializeField]
    private UnityEngine.NavMeshAgent navigationAgent;

	//# Reference to Enemy explosion particle effect gameobject
	[SerializeField]
	private GameObject explosion;

    //# Health pack
    [SerializeField]
    private GameObject healthPack;

    // References for random navigation
    private bool m_isFollowing = false;
    private bool m_isLookOnlyMode = false;
    private GameObject[] m_wayPoints;
    private Transform m_enemyTransform;
    private Rigidbody m_enemyRigidbody;
    private Transform m_playerTransform;
    private TankTracksController m_tankTracks;

    //-- Current health --
    private float m_health;

    //# Enemy Firing Elements
    [SerializeField]
    private Transform barrelBaseTranform;

    [SerializeField]
    [Header ("Firing settings")]
    private GameObject firePrefab;
    [SerializeField]
    private GameObject bulletPrefab;
    [SerializeField]
    private Transform bulletSpawnPoint;

    private bool m_isReady = true;

    [SerializeField]
    [Header("Fire control settings")]
    //-- Amount of recoil force applied when firing --
    private float recoilForce = 5000.0f;

    //-- Reload time between shots --
    [SerializeField]
    private float reloadTime = 4.0f; // a.k.a firing interval

    //-- Shot velocity modifier --
    [SerializeField]
    private float bulletVelocity = 250.0f;

    //-- Bullet spawn offset --
    [SerializeField]
    private float spawnOffset = 1.0f; // barrel offset before spawning

    #region Initializations
    //-- Awake --
    void Awake()
    {
        //-- Get all waypoints --
        m_wayPoints = GameObject.FindGameObjectsWithTag("WayPoints");
        // An object tagged "PlayerTank" must exist when this Awake runs, or this line throws.
        m_playerTransform = GameObject.FindGameObjectWithTag("PlayerTank").transform;

        // Only logs. MoveTank_AI would then index an empty array and throw.
        if ((m_wayPoints == null) || (m_wayPoints.Length == 0))
        {
            Debug.LogError("Way Points for AI couldn't be found.");
        }

        //-- Get component references --
        m_enemyTransform = transform.GetChild(0);
        m_enemyRigidbody = GetComponent<Rigidbody>();
        m_tankTracks = GetComponent<TankTracksController>();

        // The stopping distance of 3 is below the 4-unit arrival check in Update, so a new
        // waypoint is picked before the agent halts.
        navigationAgent.stoppingDistance = 3.0f;
        navigationAgent.speed = speed;

        m_tankTracks.leftSpeed = speed;
        m_tankTracks.rightSpeed = speed;

        //-- Set current health --
        m_health = maxHhealth;

        // Hands this AI to child components that implement SetAI. Children without it are allowed.
        BroadcastMessage("SetAI", this, SendMessageOptions.DontRequireReceiver);
    }

    //-- Start --
    void Start()
    {
        //-- Make move enemy towards way point --
        Invoke("MoveTank_AI", 0.3f);
    }
    #endregion

    //-- Update --
    void Update()
    {
        //-- Get distance from player --
        float distanceFromPlayer = Vector3.Distance(m_playerTransform.position, m_enemyTransform.position);

        // The movement currently done is just random movement through the waypoints, but when the player is within
        // a certain range, the tank can start tracking the enemy player tank.
        if (!m_isFollowing) // if enemy tank is still not tracking the player
        {
            // Any remaining distance within 0–4 counts as arrival, so the tank keeps roaming
            // without pausing.
            float remainingDistance = navigationAgent.remainingDistance;

            //-- Check if tank reached way point --
            if ((remainingDistance >= 0.0f) && (remainingDistance <= 4.0f))
            {
                MoveTank_AI();
            }

            // Chasing starts below 75 units but only stops above 80. The 5-unit gap keeps the
            // state from flickering at the boundary.
            if (distanceFromPlayer < 75.0f)
            {
                m_isFollowing = true;
            }

        }
        else
        {
            // Once inside 20 units, look-only mode sticks until the player passes 80, even if the
            // player backs off to mid range.
            if (distanceFromPlayer > 80.0f) // if player goes too far away from the enemy tank then track the random waypoints
            {
                //-- Resume path finding --
                m_isLookOnlyMode = false;

                //-- Stop following --
                m_isFollowing = false;

                // Undoes the Stop issued in look-only mode.
                navigationAgent.Resume();

                MoveTank_AI();
            }
            else if (distanceFromPlayer < 20.0f || m_isLookOnlyMode) // if player tank is within control range then stop and look at it
            {
                //-- Set look mode --
                m_isLookOnlyMode = true;

                //-- Stop path finding --
                navigationAgent.Stop();

                //-- Look at player --
                m_enemyTransform.LookAt(m_playerTransform.position);
            }
            else
            {
                //-- Chase player --
                navigationAgent.SetDestination(m_playerTransform.position);
            }

            // Fires only while chasing, within 60 units, and after the reload has finished.
            if (m_isReady && distanceFromPlayer < 60.0f)
            {
                Fire_AI();
            }
        }
    }

    //-- Handle hit --
    public void OnEnemyHit(float damage)
    {
        //-- Apply damage --
        m_health -= damage;

        //-- Check if dead --
        if (m_health <= 0.0f)
        {
            m_health = 0.0f;
            FindObjectOfType<Player>().AddScore(type);
            if (OnEnemyDied != null)
            {
                // The spawner counts live enemies through this event, so it must fire exactly once
                // per death.
                OnEnemyDied();
            }
            ResetEnemy();

            //-- Create explosion --
            Instantiate(explosion, transform.position, Quaternion.identity);

            //-- Destroy Enemy
            GenerateBonusPacks();
			Destroy(gameObject);
        }
    }

    //-- Move the tank to a new random waypoint --
    void MoveTank_AI()
    {
        //-- Set new destination --
        navigationAgent.SetDestination(m_wayPoints[UnityEngine.Random.Range(0, m_wayPoints.Length)].transform.position);
    }

    /// <summary>
    /// This method makes the enemy fire with range, accuracy and reloading
    /// </summary>
    void Fire_AI()
    {
        //-- Check if player is alive --
        if (!m_playerTransform.GetComponentInParent<Player>().isPlayerAlive)
        {
            // Returns before m_isReady is cleared, so no reload starts and the check repeats every
            // frame.
            return;
        }

        // Cleared before shooting so Update cannot fire again until Reload sets it back.
        m_isReady = false;

        //-- Add recoil force --
        m_enemyRigidbody.AddForceAtPosition(-barrelBaseTranform.forward * recoilForce, barrelBaseTranform.position, ForceMode.Impulse);

        //-- Set spawn point --
        Quaternion spawnRotation = bulletSpawnPoint.rotation;
        // Zeroes the pitch so shots fly level. This permanently rewrites the spawn point's
        // rotation.
        spawnRotation.eulerAngles = new Vector3(0.0f, spawnRotation.eulerAngles.y, spawnRotation.eulerAngles.z);
        bulletSpawnPoint.rotation = spawnRotation;

        //-- Create a gunfire effect --
        if (firePrefab)
        {
            var fireClone = Instantiate(firePrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
            // Parented so the muzzle effect follows the barrel.
            fireClone.transform.parent = bulletSpawnPoint;
        }

        //-- Create a bullet --
        if (bulletPrefab)
        {
            // Spawns spawnOffset ahead of the muzzle, by default 1 unit, to clear the barrel.
            // Speed defaults to 250 along the barrel direction.
            var clone = Instantiate(bulletPrefab, bulletSpawnPoint.position + bulletSpawnPoint.forward * spawnOffset, bulletSpawnPoint.rotation);
            clone.GetComponent<Rigidbody>().velocity = bulletSpawnPoint.forward * bulletVelocity;
        }

        //-- Start reloading --
        StartCoroutine("Reload");
    }

    //-- Reload weapon --
    IEnumerator Reload()
    {
        yield return new WaitForSeconds(reloadTime);
        m_isReady = true;
    }

    //-- Reset/Recycle the enemy --
    void ResetEnemy()
    {
        m_health = maxHhealth;
        m_isFollowing = false;
        m_isLookOnlyMode = false;

        navigationAgent.ResetPath();
        navigationAgent.Resume();
    }

    void GenerateBonusPacks()
    {
        // The integer Range excludes 3 and returns 0, 1 or 2, giving a 1-in-3 chance of a health
        // pack.
        if (UnityEngine.Random.Range(0, 3) == 1)
        {
            Instantiate(healthPack, transform.position, Quaternion.identity);
        }
    }
}
