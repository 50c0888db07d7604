/*
 * Sets up the chosen level when the scene loads, driven only by Preferences.Instance.Level. Awake
 * activates the matching entry of Levels, clamped to the last one. Start then moves the bus to
 * that level's spawn transform.
 */
using UnityEngine;
using System.Collections.Generic;
public class LevelManager : MonoBehaviour {
    public Transform bus;
    public Transform[] busspawn;
    private GameObject busspawn1;
   public List<GameObject> Levels = new List<GameObject>();

    void Awake()
    {
        // Levels is read as 1-based: Level 3 activates Levels[2]. A level above the list length
        // falls back to the last entry, e.g. 6 entries and Level 8 activates Levels[5].
        if (Preferences.Instance.Level <= Levels.Count)
            Levels[Preferences.Instance.Level - 1].gameObject.SetActive(true);
        else
            Levels[Levels.Count - 1].gameObject.SetActive(true);

    }
	// Use this for initialization
	public void Start () {
        // Levels 1 to 6 map to busspawn[Level - 1]; any other value leaves the bus where the scene
        // placed it.
        switch (Preferences.Instance.Level)
        {
            case 1:
                bus.position = busspawn[0].position;
                bus.localRotation = busspawn[0].localRotation;
                break;
                
            case 2:
              
                bus.position = busspawn[1].position;
                bus.localRotation = busspawn[1].localRotation;
                Debug.Log("2");
                break;
            case 3:
                bus.position = busspawn[2].position;
                bus.localRotation = busspawn[2].localRotation;
                break;
            case 4:
                bus.position = busspawn[3].position;
                bus.localRotation = busspawn[3].localRotation;
                break;
            case 5:
                bus.position = busspawn[4].position;
                bus.localRotation = busspawn[4].localRotation;
                break;
            case 6:
                bus.position = busspawn[5].position;
                bus.localRotation = busspawn[5].localRotation;
                break;
            default:
                break;
        }
    }
    public void closeObjective()
    {
        StopAllCoroutines();
        // Restores normal time, undoing any earlier freeze of Time.timeScale.
        Time.timeScale = 1.0f;
    }
}
