using UnityEngine;

public class Preferences
{
    static Preferences instance;

    Preferences()
    {

    }
    /// <summary>
    /// Created lazily on first access; every value is kept in PlayerPrefs.
    /// </summary>
    public static Preferences Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Preferences();
            }
            return instance;
        }
    }
    /// <summary>
    /// The level to play, from 1.
    /// </summary>
    public int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set { PlayerPrefs.SetInt("Level", value); }
    }
    /// <summary>
    /// The highest unlocked level.
    /// </summary>
    public int LevelUnlock
    {
        get { return PlayerPrefs.GetInt("LevelUnlock", 1); }
        set { PlayerPrefs.SetInt("LevelUnlock", value); }
    }
    /// <summary>
    /// Main menu visits so far.
    /// </summary>
    public int RateUs
    {
        get { return PlayerPrefs.GetInt("RateUs", 0); }
        set { PlayerPrefs.SetInt("RateUs", value); }
    }
    /// <summary>
    /// 1 while the rate prompt may open.
    /// </summary>
    public int isRate
    {
        get { return PlayerPrefs.GetInt("isRate", 1); }
        set { PlayerPrefs.SetInt("isRate", value); }
    }
    public bool Reward
    {
        get { return PlayerPrefs.GetInt("Reward", 0) == 1; }
        set { PlayerPrefs.SetInt("Reward", value ? 1 : 0); }
    }
}
