/*
 * Builds the galaxy's spiral arms from a stream of (arm index, position) pairs. The pairs come
 * from populate: either the ValleeSpiral curve sampled at a fixed radial step, or CSV rows whose
 * flag column gives the arm. construct walks that stream twice. The first pass groups consecutive
 * points into one path per arm and wraps each path in nested dust tubes. The second pass scatters
 * a small sphere near every point and merges the spheres into combined star meshes. A dust-opacity
 * config field tears everything down and rebuilds it with the new multiplier.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Simulates the Milky Way galaxy spiral arms
/// </summary>
public class SpiralArms: SimulationCluster {
	/// <summary>
	/// Number of times to repeat the arm across the vertical axis.
	/// This gives the smoke effect.
	/// </summary>
	private const int dustMeshesCount = 40;
	
	private ValleeSpiral spiralStruct = new ValleeSpiral();
	private float incRadius = Config.Scale(0.00625f); // 6.25 * 10^-3

	public SpiralArms(): base(true, true, "Spiral arms") {
		primitiveColor = new Color(0, 0, 1);
		construct();
		
		// Configuration
		ConfigField.ValueGet dustMultiplierGet = () => Constants.ARM_DUST_MULTIPLIER;
		// A non-positive multiplier changes nothing and hands back the current value. Otherwise
		// the old meshes are destroyed before the constant changes, the shaders are set up again,
		// and then everything is rebuilt.
		ConfigField.ApplyChanges applyChanges = (newValue) => {
			float newDustMultiplier = (float) newValue;
			if (newDustMultiplier <= 0) return dustMultiplierGet();
			destruct();			
			Constants.ARM_DUST_MULTIPLIER = newDustMultiplier;
			// Set gradient
			Config.SetupShaders();
			construct();
			
			return dustMultiplierGet();
		};
		ConfigField dustMultiplierField = new DataConfigField(name + " dust opacity", applyChanges, null, dustMultiplierGet);
		ConfigUI.addConfigField(GetType().Name + "DustMultiplier", dustMultiplierField);
		
		ConfigUI.addSeparator();
	}
	
	public override IEnumerator populate() {
		// Build spiral arms
		for (int arm = 0; arm < spiralStruct.armCount; arm ++) {
			// The radius accumulates in float steps of incRadius, so each arm yields about (max −
			// min) / incRadius points, ordered from the inner end outward.
			for (float radius = Constants.ARM_MIN_CENTER_DISTANCE; radius < Constants.ARM_MAX_CENTER_DISTANCE; radius += incRadius) {
				// Calculate the angle from the spiral equation
				Vector2 point2d = spiralStruct.getPosition(null, radius, arm);
				Vector3 point3d = new Vector3(point2d.x, 0, point2d.y);
				yield return new KeyValuePair<int, Vector3>(arm, point3d); // Add it to list
			}
		}
	}
	public override IEnumerator populate(uint maxPointsNo) {
		// No input data limits the count, so maxPointsNo is ignored and the full curve is
		// returned.
		return populate(); // We don't have data to adapt for
	}
	public override IEnumerator populate(CSVParser parser) {
		parser.reset();
		Dictionary<string, double> dict;
		while((dict = parser.nextEntry()) != null) {
			Vector3 position = new Vector3((float)dict["x"], (float)dict["y"], (float)dict["z"]);
			// The flag column is rounded to an arm index. For example, 2.0 gives arm 2, and −1 or
			// a value at or above armCount is skipped below.
			int arm = Mathf.RoundToInt(System.Convert.ToSingle(dict["flag"]));
			
			if (arm < 0 || arm >= spiralStruct.armCount) {
				continue;
			}
			
			// Add it to list
			yield return new KeyValuePair<int, Vector3>(arm, Config.Scale(position));
		}
	}
	
	
	private void buildArm(List<Vector3> points, GameObject parent) {
		if (points == null) return;
		
		// There are 40 concentric tubes with radii of ARM_RADIUS × 1/40, 2/40, …, 40/40, so the
		// outermost tube matches ARM_RADIUS.
		float radiusIncrement = Constants.ARM_RADIUS / dustMeshesCount;
		float currentRadius = radiusIncrement;
		Vector3[] path = points.ToArray();
		
		// Smoke effect
		for (uint j = 0; j < dustMeshesCount; j ++) {
			// Storage for dust particles
			GameObject dust = new GameObject(string.Format("Radius {0:0.00} kpc", currentRadius));
			dust.transform.parent = parent.transform;
			
			// Setup mesh and material
			MeshFilter dustMeshFilter = dust.AddComponent<MeshFilter>();
			dustMeshFilter.mesh = ProceduralMeshes.SpiralArm(path, currentRadius);
			dust.AddComponent<MeshRenderer>();
			dust.renderer.material = new Material(Shader.Find("Custom/ArmShader"));
			dust.renderer.sharedMaterial.color = Color.black;
			
			currentRadius += radiusIncrement;
		}
	}
	
	public override void construct() {
		// Create GameObject
		obj = new GameObject("Spiral Arms");
		if (MilkyWay.Instance != null) MilkyWay.Instance.addComponent(this);
		
		// Build arm lines
		IEnumerator points;
		if (parser != null) points = populate(parser);
		else points = populate();
		
		GameObject[] arms = new GameObject[spiralStruct.armCount];
		List<Vector3> currentArm = null;
		int currentArmIndex = 0;
		while (points.MoveNext()) {
			KeyValuePair<int, Vector3> point = (KeyValuePair<int, Vector3>) points.Current;
			// A new arm starts when its index is first seen; the previously collected list is then
			// built under its own arm object. This grouping relies on points arriving arm by arm.
			if (arms[point.Key] == null) {
				arms[point.Key] = new GameObject(string.Format("Arm {0}", point.Key + 1));
				
				// Assign parent
				arms[point.Key].transform.parent = obj.transform;
				if (currentArm != null) buildArm(currentArm, arms[currentArmIndex]);
				currentArm = new List<Vector3>();
				currentArmIndex = point.Key;
			}
			currentArm.Add(point.Value);
		}
		
		// The last arm never triggers the branch above, so it is built here after the loop.
		if (currentArm != null) buildArm(currentArm, arms[currentArmIndex]);
		
		// Build arm areas (stars)
		GameObject sphere = new GameObject();
		// This inactive template sphere only supplies the mesh and a transform, so each star's
		// matrix can be computed before merging.
		sphere.AddComponent<MeshFilter>().mesh = ProceduralMeshes.Sphere(0.5f, 8, 8);
		sphere.SetActive(false);
		
		// Limitations
		uint starsBuilt = 0;
		int sphereVertexCount = sphere.GetComponent<MeshFilter>().sharedMesh.vertexCount;
		// Caps the number of spheres merged into one mesh. For example, a limit of 65000 vertices
		// with a 100-vertex sphere would allow 650 spheres per mesh.
		int spheresPerMesh = Mathf.FloorToInt(Constants.MAX_VERTICES_PER_MESH / sphereVertexCount);
		uint currentMeshID = 0;
		
		// The first pass used up the enumerator, so a fresh one starts again from the first point.
		if (parser != null) points = populate(parser);
		else points = populate();
		
		// Each outer pass fills one "Arm area" mesh with up to spheresPerMesh spheres. An empty
		// stream creates no mesh at all.
		bool hasMorePoints = points.MoveNext();
		while (hasMorePoints) {
			currentMeshID ++;
			GameObject stars = new GameObject("Arm area " + currentMeshID);
			stars.transform.parent = obj.transform;
			List<CombineInstance> matrices = new List<CombineInstance>();
			for (int i = 0; i < spheresPerMesh; i ++) {
				KeyValuePair<int, Vector3> point = (KeyValuePair<int, Vector3>) points.Current;
				Vector3 position = point.Value;
				position += Random.insideUnitSphere * Constants.ARM_RADIUS;
				starsBuilt ++;
				// Parenting under stars makes localToWorldMatrix include that object's transform
				// and obj's transform.
				sphere.transform.parent = stars.transform;
				sphere.transform.localScale = Config.Scale(Vector3.one) * Config.submeshScale;
				sphere.transform.localPosition = position;
				CombineInstance combineInstance = new CombineInstance();
				combineInstance.mesh = sphere.GetComponent<MeshFilter>().sharedMesh;
				combineInstance.transform = sphere.transform.localToWorldMatrix;
				matrices.Add(combineInstance);
				
				if (!points.MoveNext()) {
					hasMorePoints = false;
					break;
				}
			}
			
			MeshFilter starsMeshFilter = stars.AddComponent<MeshFilter>();
			starsMeshFilter.mesh = new Mesh();
			starsMeshFilter.sharedMesh.CombineMeshes(matrices.ToArray());
			stars.AddComponent<MeshRenderer>();
			stars.renderer.sharedMaterial = new Material(Shader.Find("Custom/ArmStarShader"));
			stars.renderer.sharedMaterial.SetColor("_Color", primitiveColor);
		}
		
		// Both the template's generated mesh and the template object are released once merging is
		// done.
		Object.Destroy(sphere.GetComponent<MeshFilter>().sharedMesh);
		Object.Destroy(sphere);
		
		Debug.Log(string.Format("{0}: {1} stars", GetType().Name, starsBuilt));
	}
	
	/// <summary>
	/// The long bar's rotation.
	/// </summary>
	public float longBarRotation() {
		// Gives the angle of the line between the bar's endpoints, in degrees. Abs folds it into
		// 0–90, and equal x values give 90.
		return Mathf.Abs(Mathf.Atan((spiralStruct.barPosition.end.y - spiralStruct.barPosition.start.y) / (spiralStruct.barPosition.end.x - spiralStruct.barPosition.start.x)) * Mathf.Rad2Deg);
	}
	
	protected override void primitiveColorDidChange() {
		if (obj == null) return;
		
		// Only direct children that carry a MeshRenderer are recoloured. Those are the "Arm area"
		// star meshes; the dust tubes sit one level deeper.
		foreach (Transform arm in obj.transform) {
			if (arm.gameObject.GetComponent<MeshRenderer>() != null) arm.gameObject.renderer.sharedMaterial.SetColor("_Color", primitiveColor);
		}
	}
}
