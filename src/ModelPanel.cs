/*
 * Runs a single yes/no panel through static fields, so any class can call BringUpPanel with a
 * question. Awake finds the panel, its text and its buttons, hides the panel, and sets Restart as
 * the yes action and Quit as the no action; BringUpPanel needs Awake to have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ModelPanel : MonoBehaviour {

	public static GameObject questionText;
	public static Button yesButton;
	public static Button noButton;
	public static GameObject modelPanelObject; 
	public static GameObject pauseCanvas;
	public static GameObject yesButtonGO;
	public static GameObject noButtonGO;
	public static UnityAction myYesAction;
	public static UnityAction myNoAction;
	public static Text qTextText;

	void Quit(){
		Application.Quit ();
	}

	/// <summary>
	/// Loads the forest scene and puts the shared static counters back to their starting values,
	/// because statics keep their values across scene loads.
	/// </summary>
	void Restart(){
		Application.LoadLevel ("_Salem_Forest");
		Witch.dropStartNumber = 17;
		Mob.speed = 0.1f;
		Canvas.days = 0;
		Canvas.health = 3;
		Witch.numItems = 4;
		Witch.firstLevel = true;
	}

	void Awake(){	
		modelPanelObject = GameObject.FindGameObjectWithTag ("PauseCanvas");
		questionText = GameObject.FindGameObjectWithTag ("QuestionText");
		yesButtonGO = GameObject.Find ("YesButton");
		noButtonGO = GameObject.Find ("NoButton");
		yesButton = yesButtonGO.GetComponent<Button> ();
		noButton = noButtonGO.GetComponent<Button> ();
		modelPanelObject.SetActive (false);
		myYesAction = Restart;
		myNoAction = Quit;
			
	}

	public static void BringUpPanel(string text){
		modelPanelObject.SetActive (true);
		// Clearing first keeps listeners from piling up when the panel is shown again; each button
		// then runs its action and closes the panel.
		yesButton.onClick.RemoveAllListeners ();
		yesButton.onClick.AddListener (myYesAction);
		yesButton.onClick.AddListener (closePanel);
		noButton.onClick.RemoveAllListeners ();
		noButton.onClick.AddListener (myNoAction);
		noButton.onClick.AddListener (closePanel);
		qTextText = questionText.GetComponent<Text> ();
		qTextText.text = text;
		yesButton.gameObject.SetActive (true);
		noButton.gameObject.SetActive (true);
	}

	public static void closePanel(){
		modelPanelObject.SetActive (false);
	}
}
