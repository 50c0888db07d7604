/*
 * Empty behaviour used as a marker; PickPoint finds and hides these.
 */
using UnityEngine;

public class ParkingIndi : MonoBehaviour
{

    void Start()
    {
        
    }

    void Update()
    {
       
    }
}
