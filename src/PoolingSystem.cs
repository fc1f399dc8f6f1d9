using UnityEngine;

/// <summary>
/// Holds the prefabs to pool and how many of each.
/// </summary>
public class PoolingSystem : MonoBehaviour
{
    [System.Serializable]
    public class PoolingItems
    {
        public GameObject prefab;
    }

    public static PoolingSystem Instance { get; private set; }

    public int defaultPoolAmount;

    public PoolingItems[] poolingItems;

    //-- Awake --
    void Awake()
    {
        Instance = this;
    }
}
