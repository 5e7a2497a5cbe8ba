using UnityEngine;

// For all the uI navigation, loads scenes and opens URLs.
public class SceneAndURLLoader : MonoBehaviour
{
    private PauseMenu m_PauseMenu;


    private void Awake()
    {
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }


    public void SceneLoad(string sceneName)
    {
        // Needs a PauseMenu among this object's children, or this call throws.
        m_PauseMenu.MenuOff();
        Application.LoadLevel(sceneName);
    }

    public void LoadURL(string url)
    {
        Application.OpenURL(url);
    }
}
