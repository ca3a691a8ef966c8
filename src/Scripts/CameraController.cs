using UnityEngine;

/// <summary>
/// Class for managing the camera movements, using the classification of behaviour given by the Unity3D engine.
/// </summary>
public class CameraController : MonoBehaviour {

    public GameObject axes;

    float speed = 5000;
    float z;
    float x;
    float y;
    const float turnSpeed = 30;

    Vector3 mouseOrigin; // Position of cursor when mouse dragging starts

    bool autoTranslation = false;
    Vector3 autoTranslationTarget = Vector3.zero;
    Vector3 autoTranslationOrigin = Vector3.zero;

    void Awake() {

        // Drag 4 makes movement from the added forces die away once input stops.
        this.gameObject.AddComponent<Rigidbody>();
        rigidbody.useGravity = false;
        rigidbody.drag = 4;
    }

    // Update is called once per frame
    void LateUpdate() {

        // Prevent camera controls during animated translation
        if (autoTranslation) return;

        x = Input.GetAxis("X");
        y = Input.GetAxis("Y");
        z = Input.GetAxis("Z");

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            // On iPhone, accelerometer tilt replaces the X and Z axes.
            z = Input.acceleration.z * -0.25f;
            x = Input.acceleration.x * 0.5f;
        }

        if (Input.GetKeyDown(KeyCode.C)) {
            gameObject.transform.LookAt(Vector3.zero);
            autoTranslation = true;
            autoTranslationOrigin = this.gameObject.transform.position;
            autoTranslationTarget = Vector3.zero;
        }

        if (GUIUtility.hotControl != 0) {
            // Do not allow camera rotations via GUI
            return;
        }

        // Vector3.zero marks "no drag in progress", and it is reset on release.
        if (Input.GetButton("Rotation activator") && mouseOrigin == Vector3.zero)
            mouseOrigin = Input.mousePosition;

        if (!(Input.GetButton("Rotation activator")))
            mouseOrigin = Vector3.zero;

        if (Input.GetButton("Rotation activator")) {

            if (!Input.mousePosition.Equals(mouseOrigin)) {

                Camera currentCamera = GameObject.Find("Main Camera").camera;
                // This is the offset from where the drag started, not a per-frame delta, so the
                // rotation rate grows the further the cursor moves.
                var vec = currentCamera.ScreenToViewportPoint(Input.mousePosition - mouseOrigin);
                vec.x += currentCamera.rect.x;
                vec.y += currentCamera.rect.y;

                transform.RotateAround(transform.position, transform.right, -vec.y * turnSpeed);
                transform.RotateAround(transform.position, Vector3.up, vec.x * turnSpeed);

				if (axes != null) {
					
					var axesTransform = axes.transform;
					// The axes get the same rotation as the camera so they keep matching its view.
					axesTransform.RotateAround(axesTransform.position, axesTransform.right, -vec.y * turnSpeed);
                	axesTransform.RotateAround(axesTransform.position, Vector3.up, vec.x * turnSpeed);					
				}
            }
        }
    }

    void FixedUpdate() {

        // Forward speed
        rigidbody.AddRelativeForce(speed * new Vector3(x, y, z), ForceMode.Acceleration);

        if (autoTranslation) {

            // Checking for target arrival
            float arrivalDistance = 200f;

			var midPoint = (autoTranslationOrigin + autoTranslationTarget) / 2;
			
			var totalDistance = Vector3.Distance(autoTranslationOrigin, midPoint);
			var remainingDistance = Vector3.Distance(rigidbody.position, midPoint);
			
			var maxFOV = 179f;
			var minFOV = 60;
			
			// This is 0 at the origin, 1 at the midpoint and 0 again at the target. With origin
			// 1000 and target 0, at 750 the value is 0.5 and the FOV is 119.5.
			var distanceFraction = (1 - (remainingDistance / totalDistance));

			var FOV = minFOV + (distanceFraction * (maxFOV - minFOV));
			
			gameObject.camera.fieldOfView = FOV;

			this.rigidbody.transform.LookAt(autoTranslationTarget);
			
			// The flight ends within 200 units of the target, and that hands control back to
			// LateUpdate.
			if (Vector3.Distance(this.transform.position, autoTranslationTarget) > arrivalDistance) {
				Vector3 dirVector = (autoTranslationTarget - this.transform.position).normalized;
				rigidbody.AddForce((speed) * dirVector, ForceMode.Force);
				
			} else {

				autoTranslation = false;
			}

        }
    }

    /// <summary>
    /// Move the camera animated to the target position
    /// Note: The camera position will only refer to the global Simulation axis system
    /// </summary>
    /// <param name="target">Target point to move in screen centerm, given as Unit position</param>
    public void moveAnimated(Vector3 target) {

        gameObject.transform.LookAt(target.normalized);
        autoTranslation = true;
        // The origin set here anchors the FOV curve computed in FixedUpdate.
        if (Vector3.Distance(autoTranslationOrigin, target) > Vector3.Distance(rigidbody.position, target)) {
            autoTranslationOrigin = rigidbody.position;
        } else {
            autoTranslationOrigin = this.gameObject.transform.position;
        }
        autoTranslationTarget = target;
    }
}
