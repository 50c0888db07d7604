/*
 * Handles a passenger drop-off point. While the player's vehicle stays inside the trigger, the
 * shared countdown is paused and a progress bar fills in 0.2 steps every 0.4 seconds. Leaving the
 * trigger resets the bar and resumes the timer. A full bar plays a drop-off scene with the
 * animation camera, the assigned boys and the tagged people. EndPoint then restores gameplay and
 * either activates the next point or reports level completion.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class MiddleDropPoint : MonoBehaviour {

    public GameObject[] boys;
    public int coroutineTime;
    public GameObject nextPoint;
    /// <summary>
    /// Ensures the drop-off sequence runs once, even if a fill step finishes after the bar is
    /// already full.
    /// </summary>
    bool isDone;
    public Image progressBarOuter;
    public Image progressBarInner;
    /// <summary>
    /// True while one fill step is waiting; it stops OnTriggerStay from starting a new coroutine on
    /// every physics step.
    /// </summary>
    bool coolDown;

    void OnTriggerExit(Collider other)
    {
        if(other.gameObject == Player.Instance.gameObject )
        {
            Debug.Log("Bakwas na kr ");
            Debug.Log("Stoped ");
            // Only the bar's x scale is zeroed, so the fill starts over on re-entry.
            progressBarInner.transform.localScale=new Vector3(0,progressBarInner.transform.localScale.y,progressBarInner.transform.localScale.z);
            progressBarOuter.gameObject.SetActive(false);
            RemainingTime.IsPaused = false;
        }
    }
    void OnTriggerStay(Collider other)
    {
        if(other.gameObject == Player.Instance.gameObject && !coolDown)
        {
            RemainingTime.IsPaused = true;
          
            StartCoroutine(ProgressBarInc());
        }
    }
    public IEnumerator ProgressBarInc()
    {
        progressBarOuter.gameObject.SetActive(true);
        progressBarInner.gameObject.SetActive(true);
        

        coolDown = true;
        // Each step adds 0.2 to the x scale, so a bar at 0 reaches about 1 after five steps,
        // roughly two seconds inside the trigger.
        progressBarInner.transform.localScale = new Vector3(progressBarInner.transform.localScale.x + 0.2f, progressBarInner.transform.localScale.y, progressBarInner.transform.localScale.z);
        // Scaled-time wait, so filling stops while the game is frozen.
        yield return new WaitForSeconds(0.4f);
        if (progressBarInner.transform.localScale.x >= 1 && !isDone)
        {
            isDone = true;
            // Once the bar is full, coolDown stays true, so the trigger no longer starts fill
            // steps.
            progressBarInner.transform.localScale = new Vector3(0, 1f, 1);
            progressBarOuter.gameObject.SetActive(false);
            progressBarInner.gameObject.SetActive(false);
            PlayChildrens();
            ParkingIndi[] indicators = FindObjectsOfType<ParkingIndi>();
            foreach (var indicator in indicators)
            {
                indicator.gameObject.SetActive(false);

            }

            CarCamera.Instance.gameObject.SetActive(false);
            AnimationCamera.Instance.gameObject.SetActive(true);
            Canvas.Instance.gamePlayUI.SetActive(false);
            Player.Instance.rigidbody.isKinematic = true;
            for (int i = 0; i < boys.Length; i++)
            {

                boys[i].SetActive(true);

            }
            // The people are looked up before the one-second wait, so boys activated just above
            // are included if they carry the People tag.
            GameObject[] people = GameObject.FindGameObjectsWithTag("People");
            yield return new WaitForSeconds(1);
            foreach (var p in people)
            {
                p.GetComponent<AI_Boy>().PlayAnimation();
                // Enabling NavMesh runs its Start, which sends each person's agent to its
                // destination.
                p.GetComponent<NavMesh>().enabled = true;
            }


            GetComponent<bl_MiniMapItem>().HideItem();

            StartCoroutine(EndPoint());
        }
        else
        {
            coolDown = false;
        }

    }
    IEnumerator EndPoint()
    {
        // Waits coroutineTime scaled seconds while the drop-off scene plays.
        yield return new WaitForSeconds(coroutineTime);
        CarCamera.Instance.gameObject.SetActive(true);
        AnimationCamera.Instance.gameObject.SetActive(false);
        Canvas.Instance.gamePlayUI.SetActive(true);
        Player.Instance.rigidbody.isKinematic = false;
        // A chained point hands over to the next drop-off; the last point in the chain plays the
        // completion sound and sends OnLevelComplete to the GameLogic object.
        if (nextPoint != null)
        {
            nextPoint.SetActive(true);
            RemainingTime.IsPaused = false;
        }
        else
        {
            RemainingTime.IsPaused = false;
            GameObject.Find("GAMECOMPLETE").GetComponent<AudioSource>().Play();
            GameObject.Find("GameLogic").SendMessage("OnLevelComplete", 0, SendMessageOptions.DontRequireReceiver);

        }
        // Deactivating this point stops its trigger callbacks for the rest of the level.
        gameObject.SetActive(false);

    }

    void PlayChildrens()
    {
        GameObject.Find("children").GetComponent<AudioSource>().Play();
    }
	
}
