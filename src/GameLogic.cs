/*
 * Runs one level's countdown, pause, game-over, resume-by-rewarded-video and level-complete flow.
 * Start copies levelTime into the shared RemainingTime.TimeInSeconds and schedules timer once a
 * second. Update watches for zero and sends OnGameOver a single time. Pause and game over freeze
 * play with Time.timeScale = 0, silence the car's audio, show a dialog and an interstitial. A
 * rewarded-video event runs OnPlayed, which undoes the game over and adds 20 seconds. Level
 * completion awards stars from the time left and may unlock the next level in Preferences before
 * scenes are reloaded or left.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; // required for UI

using UnityEngine.SceneManagement;
public class GameLogic : MonoBehaviour {
    /// <summary>
    /// Set back to false in OnPlayed; nothing in this class sets it true.
    /// </summary>
    private bool videoPlayed = false;
    public GameObject pausedDial;
    public GameObject GameOverDial;
    public GameObject GameOverDialTime;
    public GameObject LevelCompleteDial;

    public GameObject nxtBtn;
    public GameObject loading;
    public GameObject watchvideo;

    public Text timerText;
    public GameObject bar;
    private bool flagGameOver = false;
    public GameObject tut_Canvas;
    bool timepause;
    bool isGameOver;
    /// <summary>
    /// Starting countdown in seconds; Start copies it into RemainingTime.TimeInSeconds on every
    /// scene load, so a replay starts from the full time again.
    /// </summary>
    public int levelTime = 200;
    public float timebar = 1;
    /// <summary>
    /// Latch that lets Update send the game over only once per expiry; OnPlayed clears it.
    /// </summary>
    private bool isGameOverSent = false;
    private bool SoundRepeat = false;
    private bool SoundRepeatCOM = false;
    /// <summary>
    /// Guards the watch-video button against repeat presses; cleared by CoolDownWatchVideo after 5
    /// real seconds or when the ad reports it was shown.
    /// </summary>
    bool isWatchVideoPressed;

    public GameObject star1;
    public GameObject star2;
    public GameObject light;
    public GameObject light1;
    public GameObject reverse;
    public GameObject reverse1;
   
    void Start() {
        Time.timeScale = 1f;
        AudioListener.pause = false;
        RemainingTime.TimeInSeconds = levelTime;
        // First tick after one second and then every second; InvokeRepeating runs on scaled time,
        // so it stops while Time.timeScale is 0.
        InvokeRepeating("timer", 1f, 1f);
        RemainingTime.IsPaused = false;

 

        // Subscribed on every scene start; OnDestroy takes it off when the scene is unloaded.
        ConsoliAds.onRewardedVideoAdShownEvent += onRewardedVideoAdShown;
        ConsoliAds.Instance.HideBanner();
	}

    void OnDestroy() {
        ConsoliAds.onRewardedVideoAdShownEvent -= onRewardedVideoAdShown;
    }
    /// <summary>
    /// Manage Time
    /// </summary>
    public void timer()
    {
        // Decrements the shared counter and mirrors it into the UI text; it goes below zero only
        // if the invoke keeps running after Update cancels it.
        RemainingTime.TimeInSeconds = RemainingTime.TimeInSeconds - 1;
        timerText.text = RemainingTime.TimeInSeconds.ToString();


    }
    
    void Update() {
        // The isGameOverSent latch makes sure the game over runs once while the time stays at or
        // below zero; OnPlayed clears it when a video resumes the level.
        if(RemainingTime.TimeInSeconds <= 0 && !isGameOverSent)
        {
            isGameOverSent = true;
            // Stops the ticking so the counter stays where it hit zero; addtimer restarts it.
            CancelInvoke("timer");
            GameObject.Find("GameLogic").SendMessage("OnGameOver",0, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void horn() {
        GameObject.Find("horn").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Gives 20 more seconds and restarts the one-second tick that Update cancelled at game over,
    /// e.g. 0 becomes 20, then 19 after one second.
    /// </summary>
    public void addtimer()
    {
        RemainingTime.TimeInSeconds = RemainingTime.TimeInSeconds + 20;
        InvokeRepeating("timer", 1f, 1f);
    }
 
    public void OnGamePause()
    {
        RemainingTime.IsPaused = true;
        GameObject.Find("BG").GetComponent<AudioSource>().Stop();
        GameObject.Find("GAMEOVER").GetComponent<AudioSource>().Stop();
        GameObject.Find("GAMEPAUSE").GetComponent<AudioSource>().Play();
        // The car's child audio holder may be missing, so it is only disabled when found.
        if (FindObjectOfType<RCCCarControllerV2>().transform.FindChild("All Audio Sources") != null)
        {
            FindObjectOfType<RCCCarControllerV2>().transform.FindChild("All Audio Sources").gameObject.SetActive(false);
        }

        pausedDial.SetActive(true);

        // Freezing time also halts the timer invoke and physics until OnGameResume sets the scale
        // back to 1.
        Time.timeScale = 0;

        ConsoliAds.Instance.ShowInterstitial(2);
    }


	public void OnGameOver() {

        Debug.Log("Gameover");
        // Time is set running before the audio work and frozen again at the end of the method.
        Time.timeScale = 1;
        isGameOver = true;
        GameObject.Find("GAMEOVER").GetComponent<AudioSource>().Play();
        Debug.Log("Gameover Sound");
        if (GameObject.Find("Engine Sound AudioSource") != null)
        {
            GameObject.Find("Engine Sound AudioSource").GetComponent<AudioSource>().Stop();
        }
        if (GameObject.Find("Skid Sound AudioSource") != null)
        {
            GameObject.Find("Skid Sound AudioSource").GetComponent<AudioSource>().Stop();
        }
        if (GameObject.Find("Gear Shifting AudioSource") != null)
        {
            GameObject.Find("Gear Shifting AudioSource").GetComponent<AudioSource>().Stop();
        }
      
        flagGameOver = true;
        GameOverDial.SetActive(true);
        GameObject.Find("BG").GetComponent<AudioSource>().Stop();
        // Disabling the car's audio children together with the individual engine, skid and gear
        // sources silences the car while the dialog is up.
        if (FindObjectOfType<RCCCarControllerV2>().transform.FindChild("All Audio Sources") != null)
        {
            FindObjectOfType<RCCCarControllerV2>().transform.FindChild("All Audio Sources").gameObject.SetActive(false);
        }
        
        // Making the car kinematic stops physics moving it; OnPlayed clears this when play
        // resumes.
        FindObjectOfType<RCCCarControllerV2>().gameObject.GetComponent<Rigidbody>().isKinematic = true;
        Time.timeScale = 0;
        
        ConsoliAds.Instance.ShowInterstitial(3);
    }

    /// <summary>
    /// Handler for the ad library's rewarded-video event, subscribed in Start; it resumes the level
    /// and re-enables the button.
    /// </summary>
    private void onRewardedVideoAdShown()
    {
        Time.timeScale = 1;
        OnPlayed();
        isWatchVideoPressed = false;
    }

    /// <summary>
    /// The first press starts the video and a 5-second cooldown; later presses do nothing until the
    /// flag is cleared.
    /// </summary>
    public void Btn_Watch_Video_For_Resume()
    {
        if (!isWatchVideoPressed)
        {
            isWatchVideoPressed = true;
            ConsoliAds.Instance.ShowRewardedVideo(5);
            StartCoroutine(CoolDownWatchVideo());
        }
    }

    IEnumerator CoolDownWatchVideo()
    {
        // Real time, so the wait also ends while the game over screen has frozen the game.
        yield return new WaitForSecondsRealtime(5);
        isWatchVideoPressed = false;
    }

    /// <summary>
    /// Reverses OnGameOver: hides the dialog, restores music and car audio, unfreezes the car and
    /// time, and clears the latch so a later expiry can end the game again.
    /// </summary>
    public void OnPlayed()
    {
        GameOverDial.SetActive(false);
        videoPlayed = false;
        isGameOverSent = false;
        GameObject.Find("BG").GetComponent<AudioSource>().Play();
        RemainingTime.IsPaused = false;
        GameObject.Find("GAMEOVER").GetComponent<AudioSource>().Stop();
        FindObjectOfType<RCCCarControllerV2>().gameObject.GetComponent<Rigidbody>().isKinematic = false;
        // Adds 20 seconds and restarts the tick; without it the counter would stay at zero and
        // Update would end the game again on the next frame.
        addtimer();
        if (FindObjectOfType<RCCCarControllerV2>().transform.FindChild("All Audio Sources") != null)
        {
            FindObjectOfType<RCCCarControllerV2>().transform.FindChild("All Audio Sources").gameObject.SetActive(true);
        }
        
        Time.timeScale = 1;

  

    }


    /// <summary>
    /// Stops the car and its audio, awards stars, updates unlocking and shows the completion dialog
    /// with time frozen.
    /// </summary>
    public void OnLevelComplete() {
        Time.timeScale = 1;
        GameObject.Find("GAMECOMPLETE").GetComponent<AudioSource>().Play();
        GetComponent<AudioSource>().Play();
        // Stars depend on time left: 60 gives both stars, 30 gives only star1, and 10 or less sets
        // neither here.
        if (RemainingTime.TimeInSeconds > 50)
        {
            star1.SetActive(true);
            star2.SetActive(true);
        }
        if (RemainingTime.TimeInSeconds > 10)
        {
            star1.SetActive(true);
        }
        RemainingTime.IsPaused = true;
        FindObjectOfType<RCCCarControllerV2>().enabled = false;
        if (GameObject.Find("Engine Sound AudioSource") != null)
        {
            GameObject.Find("Engine Sound AudioSource").GetComponent<AudioSource>().Stop();
        }
        if (GameObject.Find("Skid Sound AudioSource") != null)
        {
            GameObject.Find("Skid Sound AudioSource").GetComponent<AudioSource>().Stop();
        }
        if (GameObject.Find("Gear Shifting AudioSource") != null)
        {
            GameObject.Find("Gear Shifting AudioSource").GetComponent<AudioSource>().Stop();
        }
        if (GameObject.Find("Skid Sound AudioSource") != null)
        {
            GameObject.Find("Skid Sound AudioSource").GetComponent<AudioSource>().Stop();
        }
        GameObject.Find("BG").GetComponent<AudioSource>().Stop();
        GameObject.Find("GAMEOVER").GetComponent<AudioSource>().Stop();
        if (FindObjectOfType<RCCCarControllerV2>().transform.FindChild("All Audio Sources") != null)
        {
            FindObjectOfType<RCCCarControllerV2>().transform.FindChild("All Audio Sources").gameObject.SetActive(false);
        }
        // Level 6 hides the Next button, so there is no further level to go to.
        if (Preferences.Instance.Level == 6)
        {
            nxtBtn.SetActive(false);
        }
        // Unlocks only when the highest unlocked level is the one just finished, e.g. finishing
        // level 3 with LevelUnlock 3 gives 4; replaying level 2 changes nothing.
        if (Preferences.Instance.Level == Preferences.Instance.LevelUnlock && Preferences.Instance.Level < 6)
        {

            Preferences.Instance.LevelUnlock = Preferences.Instance.LevelUnlock + 1;

        }
        LevelCompleteDial.SetActive(true);
        Time.timeScale = 0;

        


        ConsoliAds.Instance.ShowInterstitial(4);

	}
  
    public void OnGameResume() {
        RemainingTime.IsPaused = false;
        Time.timeScale = 1;
        GameObject.Find("GAMEOVER").GetComponent<AudioSource>().Stop();

        GameObject.Find("BG").GetComponent<AudioSource>().Play();
        if (FindObjectOfType<RCCCarControllerV2>().transform.FindChild("All Audio Sources") != null)
        {
            FindObjectOfType<RCCCarControllerV2>().transform.FindChild("All Audio Sources").gameObject.SetActive(true);
        }
       
        Preferences.Instance.Reward = false;
        // Also stops CoolDownWatchVideo, so isWatchVideoPressed stays as it was.
        StopAllCoroutines();
        pausedDial.SetActive(false);

    }

    public void OnGameReplay() {
        loading.SetActive(true);
        // Reloads the current scene; Start then resets the timer from levelTime.
        Application.LoadLevel(Application.loadedLevel);
        RemainingTime.IsPaused = false;
        GameManager.Instance.isHit = false;
    }

    public void OnNextLevel() {
        RemainingTime.IsPaused = false;
        GameManager.Instance.isHit = false;
        loading.SetActive(true);

        // The level number is raised before the same scene is reloaded; LevelManager reads it on
        // load to pick the level object and the bus spawn.
        Preferences.Instance.Level = Preferences.Instance.Level + 1;
        Application.LoadLevel(Application.loadedLevel);

    }

    public void MainMenu() {
        GameManager.Instance.isHit = false;
        loading.SetActive(true);
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Brake lights come as a pair and are always switched together, as are the reverse lights
    /// below.
    /// </summary>
    public void BrakeOn()
    {
        light.SetActive(true);
        light1.SetActive(true);
    }
    public void BrakeOff()
    {
        light.SetActive(false);
        light1.SetActive(false);
    }
    public void ReverseOn()
    {
        reverse.SetActive(true);
        reverse1.SetActive(true);
    }
    public void ReverseOff()
    {
        reverse.SetActive(false);
        reverse1.SetActive(false);
    }
}
