using UnityEngine;

public class CarCamera : MonoBehaviour {
    private static CarCamera m_instance = null;
    /// <summary>
    /// Found with FindObjectOfType on first use and then cached; null while no CarCamera exists.
    /// </summary>
    public static CarCamera Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType<CarCamera>();
            }
            return m_instance;
        }
    }
}
