/*
 * Writes a fixed three-line list of institutions into the attached GUIText on Start.
 */
using UnityEngine;

public class CollaborationList : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		guiText.text = "Northgate Institute of Science\nHillcrest Sky Laboratory\nOpenData Analytics Group";
	}
}
