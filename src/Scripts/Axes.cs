using UnityEngine;

/// <summary>
/// Manage the drawing of a reference system to be used when visualizing the Milky Way;
/// It consists of 3 cylinders, where each one indicates the direction of an axis;
/// </summary>
public class Axes : MonoBehaviour {

	public GameObject xLabel;
	public GameObject yLabel;
	public GameObject zLabel;
	
	/// <summary>
	/// Builds three thin cylinders meeting at one corner, (-0.5, -1, 0) in local units, coloured
	/// red for x, green for y and white for z.
	/// </summary>
	void Start () {
	
		// A Unity cylinder primitive is 2 units tall and 1 wide, so this scale gives rods 2 units
		// long and 0.1 thick.
		Vector3 scaleVector = new Vector3(0.1f, 1, 0.1f);
	
		/*
		 * The three cylinder are, instead, placed heads to tails
		 * to simulate a graphical origin;
		 */
	
		// Create a x axis pointing to the right
		GameObject xAxis = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		xAxis.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
		xAxis.transform.parent = this.transform;
		// Scale and position are set after parenting, so they are exact local values relative to
		// this object.
		xAxis.transform.localScale = scaleVector;
		// Lying along x, the rod spans x from -0.5 to 1.5 at y = -1, so its left end sits at the
		// shared corner.
		xAxis.transform.localPosition = new Vector3(0.5f, -1, 0);
		// Uses the same layer as this object, so cameras that draw this object also draw the axes.
		xAxis.layer = gameObject.layer;
		
		xAxis.renderer.sharedMaterial = new Material(Shader.Find("Self-Illumin/Diffuse"));
		xAxis.renderer.material.color = Color.red;
		
		if (xLabel != null) {
			// Set before reparenting, so this is relative to the label's previous parent;
			// reparenting keeps the world position and the label then follows the rod.
			xLabel.transform.localPosition = new Vector3(1.25f, 0, 0);
			xLabel.transform.parent = xAxis.transform;
		}

		// Create a y axis pointing upwards
		GameObject yAxis = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		yAxis.transform.parent = this.transform;
		yAxis.transform.localScale = scaleVector;
		// Spans y from -1 to 1 at x = -0.5, so its bottom end sits at the shared corner.
		yAxis.transform.localPosition = new Vector3(-0.5f, 0, 0);
		yAxis.layer = gameObject.layer;
		
		yAxis.renderer.sharedMaterial = new Material(Shader.Find("Self-Illumin/Diffuse"));
		yAxis.renderer.material.color = Color.green;
		
		if (yLabel != null) {
			yLabel.transform.localPosition = new Vector3(0, 1.25f, 0);
			yLabel.transform.parent = yAxis.transform;
		}

		// Create a z axis pointing forward
		GameObject zAxis = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		zAxis.transform.localRotation = Quaternion.AngleAxis(90, Vector3.left);
		zAxis.transform.parent = this.transform;
		zAxis.transform.localScale = scaleVector;
		// After the rotation it spans z from 0 to 2, starting at the shared corner.
		zAxis.transform.localPosition = new Vector3(-0.5f, -1, 1);
		zAxis.layer = gameObject.layer;
		
		zAxis.renderer.sharedMaterial = new Material(Shader.Find("Self-Illumin/Diffuse"));
		zAxis.renderer.material.color = Color.white;
		
		if (zLabel != null) {
			zLabel.transform.localPosition = new Vector3(-0.5f, 0, 2);
			zLabel.transform.parent = zAxis.transform;
		}
		
		// Modifica del farclipplane, per rendere gli assi visibili anche con una grossa kermesse di particelle nella scena
		GameObject.Find("Axes Camera").GetComponent<Camera>().farClipPlane = 2000;
		// Applied after the rods are parented, so all of them are scaled by 300.
		this.transform.localScale = 300 * Vector3.one;
		this.transform.position = GameObject.Find("Axes Camera").transform.position + Config.Scale(Vector3.forward * 1.25f);

		// Pulisce i mesh collider
		Destroy(xAxis.GetComponent<MeshCollider>());
		Destroy(yAxis.GetComponent<MeshCollider>());
		Destroy(zAxis.GetComponent<MeshCollider>());		
	}
}
