using UnityEngine;

// Loads the menu and instantiates prefabs ready for use as required
public class MenuSceneLoader : MonoBehaviour
{
    // Reference to the prefab from which the instance will be created
    public GameObject menuUI;

    /// <summary>
    /// Not serialized and per instance, so every new loader spawns its own menu copy.
    /// </summary>
    private GameObject m_Go;

    // Use this for initialization
    private void Awake()
    {
        // if the menus instance doesnt already exist, instantiate the prefab
        if (m_Go == null)
        {
            // object is setup for deletion on scene reload, so it will get recreated
            m_Go = Instantiate(menuUI);
        }
    }
}
