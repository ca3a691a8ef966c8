using UnityEngine;

/// <summary>
/// Class to manage the camera and hide the axes when the mouse is over it, back their visibility otherwise;
/// </summary>
public class AxesCamera : MonoBehaviour {
	
	public Camera mainCamera;
	public GameObject axes;

	void Update () {
		
		// Checking for camera != null and axes object != null
		if (mainCamera == null || axes == null)
		  return;
		
		if (Input.GetMouseButtonDown(0)) {
			
			// The click is taken in the main camera's viewport space and compared with this
			// camera's viewport rect.
			Vector2 mousePosInViewSpace = mainCamera.ScreenToViewportPoint(Input.mousePosition);
			
			if (camera.rect.Contains(mousePosInViewSpace)) {
				
				// Snap
				mainCamera.rigidbody.transform.LookAt(Vector3.zero);
				axes.transform.rotation = Quaternion.identity;
				return;
			}
		}
	}
}
