/*
 * Lazily created, single shared holder for game-wide flags. The private constructor means Instance
 * is the only way to obtain it; Parking writes isHit.
 */
using UnityEngine;

public class GameManager
{
    static GameManager instance;

    public bool routerLightStatus, rewardVideoStatus;
    public bool levelEnabled;
    public bool isHit;
    public int carIndex;

    GameManager()
    {

    }
    public static GameManager Instance
    {
        get
        {
            // The first access creates the object; later accesses return that same object.
            if (instance == null)
            { //if instance doesnt exists ,call constructor
                instance = new GameManager();
            }
            return instance;
        }
    }
    public void remove_ads()
    {
    }
}
