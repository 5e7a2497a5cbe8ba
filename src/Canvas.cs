/*
 * Keeps the HUD labels and shared game counters in static fields, so other classes can read and
 * change them without holding a reference. Awake loads the saved high score from player prefs, and
 * Start then finds each text object by name and fills in its first label. updateHighScore writes
 * to the static high-score label, so it needs Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Canvas : MonoBehaviour {

	public GameObject quillGO;
	public static Text quillText;
	public GameObject meatGO;
	public static Text meatText;
	public GameObject clockGO;
	public static Text clockText;
	public GameObject wineGO;
	public static Text wineText;
	public GameObject healthGO;
	public static Text healthText;
	public GameObject daysGO;
	public static Text daysText;
	/// <summary>
	/// Health and days are static, so their values carry over when a new scene loads this class
	/// again.
	/// </summary>
	public static int health = 3;
	public GameObject highScoreGO;
	public static Text highScoreText;
	public static int highScore;
	public static int days;


	void Awake(){
		if (PlayerPrefs.HasKey ("WitchHighScore")) {
			highScore = PlayerPrefs.GetInt ("WitchHighScore");
		}
		// Stores the key even on a first run, using the field's current value, so the key exists
		// from then on.
		PlayerPrefs.SetInt ("WitchHighScore", highScore);
	}


	// Use this for initialization
	void Start () {
		quillGO = GameObject.Find ("QuillText");
		quillText = quillGO.GetComponent<Text> ();
		quillText.text = "quill [empty]";

		meatGO = GameObject.Find ("MeatText");
		meatText = meatGO.GetComponent<Text> ();
		meatText.text = "meat [empty]";

		clockGO = GameObject.Find ("ClockText");
		clockText = clockGO.GetComponent<Text> ();
		clockText.text = "clock [empty]";

		wineGO = GameObject.Find ("WineText");
		wineText = wineGO.GetComponent<Text> ();
		wineText.text = "wine [empty]";

		healthGO = GameObject.Find ("HealthText");
		healthText = healthGO.GetComponent<Text>();
		healthText.text = "Health: " + health.ToString ();

		daysGO = GameObject.Find ("DaysText");
		daysText = daysGO.GetComponent<Text>();
		daysText.text = "Days: " + days.ToString();

		highScoreGO = GameObject.Find ("HighScoreText");
		highScoreText = highScoreGO.GetComponent<Text> ();
		highScoreText.text = "High Score: " + highScore.ToString ();
	}

	public static void updateHighScore(int currentScore){
		highScore = currentScore;
		// Only a higher score is saved; the field and the label still take currentScore even when
		// it is lower.
		if (highScore > PlayerPrefs.GetInt ("WitchHighScore")) {
			PlayerPrefs.SetInt ("WitchHighScore", highScore);
		}
		highScoreText.text = "High Score: " + highScore.ToString ();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
