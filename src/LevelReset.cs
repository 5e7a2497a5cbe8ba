/*
 * Reloads the current scene in the background when this UI element is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

// restart scene
public class LevelReset : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData data)
    {
        Application.LoadLevelAsync(Application.loadedLevelName);
    }


    private void Update()
    {
    }
}
