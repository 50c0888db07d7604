/*
 * Checks every frame whether the car sits inside a parking spot, then fills a progress bar and
 * ends the spot once the bar is nearly full. Both parking boxes, front and rear, must overlap at
 * least one of the two car boxes. The overlap must still hold after a one-second wait before the
 * car counts as parked. The static isParked flag is shared with any caller of IsCarParked, and
 * GameManager.isHit follows the same result. MyStart must find the four tagged objects before
 * Update does any work.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Parking : MonoBehaviour
{

    GameObject parkingCollider1;
    GameObject parkingCollider2;
    GameObject carCollider1;
    GameObject carCollider2;
    bool isIntersectingFront,isIntersectingRear,isKeepingIntersectingC1,isKeepingIntersectingC2;
    public Transform inner;
    public GameObject progressbar;
    /// <summary>
    /// Stays false until MyStart has cached the colliders, so Update never reads null objects.
    /// </summary>
    bool isReadyUpdate;

    public static bool isParked =false;

    void Awake()
    {
        isParked = false;
    }
   void Start()
    {
        MyStart();
    }

   

    void Update()
    {
        if(!isReadyUpdate)
        {
            return;
        }
        // The front spot counts as occupied if either car box overlaps it.
        if (parkingCollider1.GetComponent<BoxCollider>().bounds.Intersects(carCollider1.GetComponent<BoxCollider>().bounds) || parkingCollider1.GetComponent<BoxCollider>().bounds.Intersects(carCollider2.GetComponent<BoxCollider>().bounds))
        {
            isIntersectingFront = true;
        }
        else
        {
            isIntersectingFront = false;
            // Losing either overlap clears the shared hit flag at once, without any delay.
            GameManager.Instance.isHit = false;
        }

        if(parkingCollider2.GetComponent<BoxCollider>().bounds.Intersects(carCollider1.GetComponent<BoxCollider>().bounds) || parkingCollider2.GetComponent<BoxCollider>().bounds.Intersects(carCollider2.GetComponent<BoxCollider>().bounds))
        {
            isIntersectingRear = true;
        }
        else
        {
            isIntersectingRear = false;
            GameManager.Instance.isHit = false;
        }

        if(isIntersectingFront && isIntersectingRear)
        {
            // Runs while both ends overlap; the coroutine decides isParked only after its delay.
            StartCoroutine(IsKeepingIntersectingC1());
        }
        else
        {
            isParked = false;
        }

        if (isParked)
        {
            // While the car is parked, the bar grows by 0.009 per frame and the method returns
            // early. Growing from 0 to 1 takes about 112 frames.
            if (inner.localScale.x < 1)
            {
                inner.localScale = new Vector3(inner.localScale.x + 0.009f, 1, 1);
                return;
            }
        }

        // This check is reached when the bar is full, or when the car is no longer parked. For
        // example, if the car leaves with the bar at 0.95, the spot still completes; at 0.5, the
        // bar resets to 0.
        if (inner.localScale.x >= 0.9f)
        {
            progressbar.SetActive(false);
            GameObject.Find("parkingcollider1").SetActive(false);
            GameObject.Find("parkingcollider2").SetActive(false);
            isReadyUpdate = false;
            // Level numbers start at 1, so Level 1 maps to Levels[0]. The first child of that
            // level's "Point" object is activated.
            GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().Levels[Preferences.Instance.Level-1].transform.FindChild("Point").GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            inner.localScale = new Vector3(0, 1, 1);
            progressbar.SetActive(false);
        }
    }

    IEnumerator IsKeepingIntersectingC1()
    {
        // Waits one second and then re-reads both overlap flags. Parked is set only if the car is
        // still fully inside.
        if(!isKeepingIntersectingC1)
        {
            yield return new WaitForSeconds(1);
            if (isIntersectingFront && isIntersectingRear)
            {
                isParked = true;
                GameManager.Instance.isHit = true;
                if (!progressbar.activeInHierarchy)
                {
                    progressbar.SetActive(true);
                }
                Debug.Log("Parked!!!!!! ");
            }
        }
    }

    public static bool IsCarParked()
    {
        return isParked;
    }

    /// <summary>
    /// Public so the search can be repeated later; it reruns the tag lookups and re-enables Update.
    /// </summary>
    public void MyStart()
    {
        parkingCollider1 = GameObject.FindGameObjectWithTag("parkingCollider1");
        parkingCollider2 = GameObject.FindGameObjectWithTag("parkingCollider2");
        carCollider1 = GameObject.FindGameObjectWithTag("carCollider1");
        carCollider2 = GameObject.FindGameObjectWithTag("carCollider2");
        
        isReadyUpdate = true;
        Debug.Log("start called");
    }
}
