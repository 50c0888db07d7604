/*
 * Runs the main menu: it shows ads, the menu and a rate-us prompt, and handles its buttons. Start
 * decides whether to show the prompt from two stored counters and then counts this visit. The
 * remaining methods play a click sound and open or close dialogs, open links, load the game scene
 * or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuUI : MonoBehaviour {
    public GameObject mainMenu;
    public GameObject exitDial;
    public GameObject rateUsDial;
    public GameObject HelpScreen;
    bool isMainMenuEnable;
    void Start() {
        
        ConsoliAds.Instance.ShowInterstitial(0);
        ConsoliAds.Instance.ShowBanner(0);
        mainMenu.SetActive(true);
    
        exitDial.SetActive(false);
        rateUsDial.SetActive(false);
        isMainMenuEnable  = true;
        HelpScreen.SetActive(false);
        Time.timeScale = 1f;
        AudioListener.pause = false;
       

        // RateUs counts menu visits. At 0 the prompt stays hidden. With isRate 1 it is shown on
        // every multiple of 7, e.g. at 7 or 14. Otherwise it stays hidden, as set above.
        if (Preferences.Instance.RateUs == 0)
        {
            rateUsDial.SetActive(false);
        }
        else if (Preferences.Instance.isRate == 1)
        {
            if (Preferences.Instance.RateUs % 7 == 0)
            {
                rateUsDial.SetActive(true);
                isMainMenuEnable = false;
            }
            else
            {
                rateUsDial.SetActive(false);


            }
        }
        else
        {
            isMainMenuEnable = false;
        }
        // Counted after the check, so the first visit sees 0 and the next sees 1.
        Preferences.Instance.RateUs = Preferences.Instance.RateUs + 1;
        
      
      

    }

    public void SendEmail()
    {
        GetComponent<AudioSource>().Play();
        isMainMenuEnable = true;
        rateUsDial.SetActive(false);
        string email = ConsoliAds.Instance.supportEmail;
        // The subject and body are escaped so they are valid in the mailto query string.
        string subject = MyEscapeURL("Feedback: Bus School Simulator | Verision 1.0 | Google Play");
        string body = MyEscapeURL("");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

	void Update () {

        // GetKey is true on every frame the key is held, so the exit dialog is re-activated on
        // each of those frames.
        if (Input.GetKey(KeyCode.Escape))
        {
            exitDial.SetActive(true);
            isMainMenuEnable = false;
            
        }

        
	}

    public void Play()
    {
        GetComponent<AudioSource>().Play();
        // Scene index 1 is loaded, and the interstitial is requested after the load call.
        Application.LoadLevel(1);

        ConsoliAds.Instance.ShowInterstitial(1);
    }

    public void MoreFun()
    {
        GetComponent<AudioSource>().Play();
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }
    public void RateUs()
    {
        GetComponent<AudioSource>().Play();
        rateUsDial.SetActive(true);
    }
    public void Help()
    {
        GetComponent<AudioSource>().Play();
        HelpScreen.SetActive(true);
    }
    public void CloseHelp()
    {
        GetComponent<AudioSource>().Play();
        HelpScreen.SetActive(false);
        isMainMenuEnable = true;
    }

   public void Exit()
    {
        exitDial.SetActive(true);
    }
    public void CloseLevelSelection()
    {
        mainMenu.SetActive(true);
    }
    public void NoExit()
    {
        GetComponent<AudioSource>().Play();
        exitDial.SetActive(false);
        isMainMenuEnable = true;
    }
    public void YesExit()
    {
        GetComponent<AudioSource>().Play();
        Application.Quit();
    }
    public void RateUsNow()
    {
        GetComponent<AudioSource>().Play();
        // Remembered in Preferences; Start reads it on later visits to decide whether to show the
        // prompt.
        Preferences.Instance.isRate = 1;

        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
        rateUsDial.SetActive(false);
        isMainMenuEnable = true;
    }
    public void RateUsLater()
    {
        GetComponent<AudioSource>().Play();
        rateUsDial.SetActive(false);
        isMainMenuEnable = true;
    }
}
