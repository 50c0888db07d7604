using UnityEngine;

public class AnimationCamera : MonoBehaviour {
    private static AnimationCamera m_instance = null;
    /// <summary>
    /// Found with FindObjectOfType on first use and then cached; null while no AnimationCamera exists.
    /// </summary>
    public static AnimationCamera Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType<AnimationCamera>();
            }
            return m_instance;
        }
    }
}
