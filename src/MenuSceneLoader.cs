/*
 * Instantiates the assigned menuUI prefab once when this component wakes, keeping the copy in
 * m_Go.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuSceneLoader : MonoBehaviour
{
    public GameObject menuUI;
    private GameObject m_Go;

    void Awake()
    {
        if (m_Go == null)
        {
            m_Go = Instantiate(menuUI);
        }
    }
}
