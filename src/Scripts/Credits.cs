/*
 * Fills the attached GUIText with a fixed three-line credits text on Start.
 */
using UnityEngine;

public class Credits : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		guiText.text = "The Milky Way 3D Simulation is a Master Science thesis product\nmade by J. Doe\nand supervised by A. Roe and B. Poe";
	}
}
