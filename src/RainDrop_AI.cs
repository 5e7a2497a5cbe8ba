using UnityEngine;

public class RainDrop_AI : MonoBehaviour {

	public static float bottomY;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// One shared bottomY for all drops; drops below it are destroyed.
		if (this.transform.position.y < RainDrop_AI.bottomY)
			Destroy (this.gameObject);
	}
}
