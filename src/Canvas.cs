using UnityEngine;

public class Canvas : MonoBehaviour {
    public GameObject gamePlayUI;

    private static Canvas m_instance = null;
    /// <summary>
    /// Found with FindObjectOfType on first use and then cached; null while no Canvas exists.
    /// </summary>
    public static Canvas Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType<Canvas>();
            }
            return m_instance;
        }
    }
}
