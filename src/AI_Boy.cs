using UnityEngine;

/// <summary>
/// A child that plays one animation when it boards or leaves the bus.
/// </summary>
public class AI_Boy : MonoBehaviour {
    public AI_Animations animationType;

    public void PlayAnimation()
    {
        GetComponent<Animator>().Play(animationType.ToString());
    }
}
