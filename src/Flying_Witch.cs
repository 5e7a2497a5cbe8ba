using UnityEngine;

public class Flying_Witch : MonoBehaviour {

	Animator witchAnim;
	int crouchHash = Animator.StringToHash("Crouch");

	// Use this for initialization
	void Start () {
		witchAnim = GetComponent<Animator> ();
		witchAnim.SetTrigger (crouchHash);
		// Raise the witch one unit at start, e.g. y 0 becomes 1.
		Vector3 newpos = transform.position;
		newpos.y += 1f;
		transform.position = newpos;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
