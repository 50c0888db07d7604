/*
 * A pickup spot that fills a progress bar while the player stays in its trigger, pausing the
 * countdown meanwhile. When the bar fills, it switches to the animation camera and plays the
 * bystanders' animations. After coroutineTime seconds, it restores driving and either activates
 * the next point or reports level completion. The coolDown flag limits each point to one running
 * fill step at a time. Leaving the trigger clears the bar and resumes the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PickPoint : MonoBehaviour
{
    public int coroutineTime;
    public GameObject nextPoint;
    bool isDone;
    public Image progressBarOuter,progressBarInner;
    /// <summary>
    /// True while a fill step is running; OnTriggerStay starts no new step until it is cleared.
    /// </summary>
    bool coolDown;

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == Player.Instance.gameObject)
        {
            Debug.Log("Bakwas na kr ");
            Debug.Log("Stoped ");
            progressBarInner.transform.localScale = new Vector3(0, progressBarInner.transform.localScale.y, progressBarInner.transform.localScale.z);
            progressBarOuter.gameObject.SetActive(false);
            RemainingTime.IsPaused = false;
        }
    }

    /// <summary>
    /// Called on each physics step while the player is inside, but coolDown limits it to one step
    /// per 0.4 seconds.
    /// </summary>
    private void OnTriggerStay(Collider other)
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
        // Each step adds 0.2 to the bar, so about five steps, roughly 2 seconds, fill it to 1.
        progressBarInner.transform.localScale = new Vector3(progressBarInner.transform.localScale.x + 0.2f, progressBarInner.transform.localScale.y, progressBarInner.transform.localScale.z);

        yield return new WaitForSeconds(0.4f);

        // On completion coolDown stays true, so this point ignores later stays. The isDone flag
        // guards against a second completion.
        if(progressBarInner.transform.localScale.x >= 1 && !isDone)
        {
            isDone = true;
            progressBarInner.transform.localScale = new Vector3(0, 1, 1);
            progressBarOuter.gameObject.SetActive(false);
            progressBarInner.gameObject.SetActive(false);
            PlayChildrens();
            ParkingIndi[] indicators = FindObjectsOfType<ParkingIndi>();
            foreach(ParkingIndi indicator in indicators)
            {
                indicator.gameObject.SetActive(false);
            }
            CarCamera.Instance.gameObject.SetActive(false);
            AnimationCamera.Instance.gameObject.SetActive(true);
            Canvas.Instance.gamePlayUI.SetActive(false);
            // Making the car kinematic stops physics from moving it during the cutscene.
            Player.Instance.rigidbody.isKinematic = true;
            GameObject[] people = GameObject.FindGameObjectsWithTag("otherpeople");
            foreach (GameObject p in people)
            {
                p.GetComponent<AI_Boy>().PlayAnimation();
                p.GetComponent<NavMesh>().enabled = true;
            }
            progressBarInner.transform.localScale = new Vector3(0, 1, 1);
            GetComponent<bl_MiniMapItem>().HideItem();
            StartCoroutine(GoToNextPoint());
        }
        else
        {
            coolDown = false;
        }
       
    }

    IEnumerator GoToNextPoint()
    {
        yield return new WaitForSeconds(coroutineTime);
        CarCamera.Instance.gameObject.SetActive(true);
        AnimationCamera.Instance.gameObject.SetActive(false);
        Canvas.Instance.gamePlayUI.SetActive(true);
        Player.Instance.rigidbody.isKinematic = false;
        if (nextPoint != null)
        {
            nextPoint.SetActive(true);
            RemainingTime.IsPaused = false;
        }
        else
        {
            RemainingTime.IsPaused = false;
            GameObject.Find("GAMECOMPLETE").GetComponent<AudioSource>().Play();
            // With DontRequireReceiver, no error is raised if GameLogic has no OnLevelComplete
            // handler.
            GameObject.Find("GameLogic").SendMessage("OnLevelComplete", 0, SendMessageOptions.DontRequireReceiver);
        }
        // The point disables itself last, once the next point or the level end has been triggered.
        gameObject.SetActive(false);
    }

    void PlayChildrens()
    {
        GameObject.Find("children").GetComponent<AudioSource>().Play();
    }
}
