using UnityEngine;

public class Mob : MonoBehaviour {

	public static float speed = 0.1f;
	public float MobWitchDistance;
	GameObject witchGO;
	GameObject mobGO;


	// Use this for initialization
	void Start () {
		witchGO = GameObject.FindGameObjectWithTag ("Witch");
		mobGO = GameObject.FindGameObjectWithTag ("Mob");
	}
	
	// Update is called once per frame
	void Update () {
		//Move the mob
		Vector3 newPos = mobGO.transform.position;

		// Pulls the mob up to MobWitchDistance behind the witch, e.g. witch at z 50, distance 10,
		// mob at 30 jumps to 40.
		if (newPos.z < witchGO.transform.position.z - MobWitchDistance) {
			newPos.z = witchGO.transform.position.z - MobWitchDistance;
		} else {
			newPos.z += speed * Time.deltaTime;
		}
		mobGO.transform.position = newPos;
	}
}
