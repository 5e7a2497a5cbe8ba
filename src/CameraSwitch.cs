using UnityEngine;
using UnityEngine.UI;

// Switches between camera objects
public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects; // objects to switch between
    public Text text; // display the object on screen
    private int m_CurrentActiveObject; // stores active object and displays its name

    private void OnEnable()
    {
        // An empty objects array throws here.
        text.text = objects[m_CurrentActiveObject].name;
    }

    // Switch camera and update display with new name
    public void NextCamera()
    {
        // Wraps past the last entry, e.g. with 3 objects, index 2 goes to 0.
        int nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

        for (int i = 0; i < objects.Length; i++)
        {
            // Exactly one object stays active afterwards.
            objects[i].SetActive(i == nextactiveobject);
        }

        m_CurrentActiveObject = nextactiveobject;
        text.text = objects[m_CurrentActiveObject].name;
    }
}
