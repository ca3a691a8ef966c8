/*
 * Places the camera at start and passes each frame's Update and LateUpdate calls to the MilkyWay
 * singleton.
 */
using UnityEngine;

public class Main : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Config.SetupShaders ();
		Vector3 startingPosition = Config.Scale(new Vector3(0f, -0.0305f, 8.4f));
		Camera mainCam = GameObject.Find("Main Camera").camera;
		mainCam.transform.position = startingPosition;
		mainCam.rigidbody.transform.LookAt (Vector3.zero);
		// The clip distance goes through Config.Scale like the start position, so both follow the
		// same scaling.
		mainCam.farClipPlane = Config.Scale(0.06132f) * 1000f;
	}	
	// Update is called once per frame
	void Update () {
		MilkyWay.Instance.Update ();
	}
	
	void LateUpdate () {
		MilkyWay.Instance.LateUpdate ();
	}
}
