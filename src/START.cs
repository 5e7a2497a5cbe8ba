/*
 * On Awake, finds the button named StartButton and clears its click listeners, then wires it to
 * log a message and load the forest scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class START : MonoBehaviour {

	public static GameObject startGO;
	public static Button startButton;
	
	void Awake(){
		startGO = GameObject.Find ("StartButton");
		Debug.Log (startGO.ToString ());
		startButton = startGO.GetComponent<Button> ();
		Debug.Log (startButton.ToString ());
		startButton.onClick.RemoveAllListeners ();
		startButton.onClick.AddListener (goGoGo);
		startButton.gameObject.SetActive (true);
	}	

	public static void goGoGo(){
		Debug.Log ("Click registered!");
		Application.LoadLevel ("_Salem_Forest");
	}
}
