/*
 * The player's car. Its first use finds the single Player in the scene, and Awake caches the car
 * controller and rigidbody that other scripts use.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {
    public RCCCarControllerV2 RCCCarController;
    public Rigidbody rigidbody;
    public GameObject collider;

    private static Player m_instance = null;
    public static Player Instance
    {
        get
        {
            if (m_instance == null)
            {
                // The scene is searched once and the result is cached. If no Player exists, this
                // returns null.
                m_instance = FindObjectOfType<Player>();
            }
            return m_instance;
        }
    }

    void Awake()
    {
        RCCCarController = GetComponent<RCCCarControllerV2>();
        rigidbody = GetComponent<Rigidbody>();
    }
}
