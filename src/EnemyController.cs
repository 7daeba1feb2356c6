using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public Transform enemy;
    // Use this for initialization
    void Start()
    {
        // Overwrites whatever transform was assigned in the Inspector with this object's own.
        enemy = GetComponent<Transform>();
    }
}
