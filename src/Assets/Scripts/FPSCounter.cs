/*
 * Shows smoothed frames per second, green at 30 or more and red below.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	private float deltaTime;

	private void Update ()
	{
		// Moves the average 10% toward each new frame time.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		var fps = 1.0f / deltaTime;
		if(Mathf.RoundToInt(fps) >= 30) {
			guiText.color = Color.green;
		} else {
			guiText.color = Color.red;
		}
		guiText.text = string.Format ("{0} fps", Mathf.RoundToInt(fps));
	}
}
