using UnityEngine;
/// <summary>
/// Sends this object's agent to destination once, when the component starts.
/// </summary>
public class NavMesh : MonoBehaviour {

    public Transform destination;
    public NavMeshAgent Agent;

	// Use this for initialization
	void Start ()
    {
       Agent= gameObject.GetComponent<NavMeshAgent>();
        Agent.SetDestination(destination.position);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
