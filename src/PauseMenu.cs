using UnityEngine;

// The pause menu of the menu prefab, turned off before a scene load.
public class PauseMenu : MonoBehaviour
{
    public void MenuOff()
    {
        gameObject.SetActive(false);
    }
}
