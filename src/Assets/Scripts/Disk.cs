/*
 * Base class for disk-shaped star clusters. It turns an exponential density law into a cloud of
 * small spheres. The disk is cut into stepsOnR rings and stepsOnZ height slabs, and populate
 * yields, for each cell, a number of points proportional to densityAt over maxDensity times
 * maxPointsNo, or it reads positions from a loaded CSV file instead. construct drains that
 * enumerator and batches the positions into combined sphere meshes. The points setting in the
 * config UI tears these meshes down and rebuilds them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class Disk : SimulationCluster {
	protected uint stepsOnR;
	protected uint stepsOnZ;
	private uint _maxPointsNo = 0;
	protected uint pointsCount = 0;
	protected abstract Coords.Cylindrical h { get;}
	public override Vector3 scale { get { return Constants.DISK_SCALE; } }
	public virtual float maxDensity { get { return densityAt (0f, 0f); } }
	/// <summary>
	/// Setting this recounts pointsCount by walking the same grid that populate uses. Assigning the
	/// current value skips that walk.
	/// </summary>
	protected uint maxPointsNo {
		get { return _maxPointsNo; }
		set { 
			if (_maxPointsNo.Equals (value)) return;
			_maxPointsNo = value;
			pointsCount = numberOfPoints ();
		}
	}

	protected Disk (float mass, string name) : base (true, true, name) {
		this.mass = mass;
		stepsOnR = 40;
		stepsOnZ = 10;
		maxPointsNo = 150;
		ConfigField pointsField = new DataConfigField (string.Format ("{0} points", name), onMaxPointsNo_SetNewValue, null, onMaxPointsNo_GetValue);
		ConfigUI.addConfigField (string.Format ("{0}Points", GetType().Name), pointsField);
	}

	private uint numberOfPoints () {
		uint number = 0;
		float radius = scale.x * 0.5f;
		float halfHeight = scale.y * 0.5f;
		for (int i = 1; i <= stepsOnR; i++) {
			float currentScale_R = Config.Scale((float)i / (float)stepsOnR * radius);
			float prevScale_R = Config.Scale((float)(i - 1)/ (float)stepsOnR * radius);
			// R is the midpoint of the scaled ring bounds, (current + prev) / 2. Z below is the
			// slab's upper edge.
			float R = currentScale_R - (currentScale_R - prevScale_R) / 2f;
			for (int j = 1; j <= stepsOnZ; j++) {
				float currentScale_Z = (float)j / (float)stepsOnZ;
				float Z = Config.Scale(currentScale_Z * halfHeight);
				// Example: a cell at half of maxDensity with maxPointsNo 150 gives round(0.5 *
				// 150) = 75 points. Cells below 1/300 of the maximum round to zero.
				number += (uint)Mathf.RoundToInt (densityAt (R, Z) / maxDensity * maxPointsNo);
			}		
		}
		return number;
	}

	public override IEnumerator populate (uint maxPointsNo) {
		float maxDensity = this.maxDensity;
		for (int i = 1; i <= stepsOnR; i++) {
			float currentScale_R = (float)i / (float)stepsOnR;
			float prevScale_R = (float)(i - 1) / (float)stepsOnR;
			float R = Config.Scale(currentScale_R * scale.x * 0.5f) - (Config.Scale(currentScale_R * scale.x * 0.5f) - Config.Scale(prevScale_R * scale.x * 0.5f)) / 2f;
			for (int j = 1; j <= stepsOnZ; j++) {
				float currentScale_Z = (float)j / (float)stepsOnZ;
				float Z = Config.Scale(currentScale_Z * scale.y * 0.5f);
				int pointsNo = Mathf.RoundToInt (densityAt (R, Z) / maxDensity * maxPointsNo);
				if (pointsNo == 0) continue;
				for (int k = 0; k < pointsNo; k++) {
					// The unscaled fractions are passed on, so the point lands inside this ring
					// and within the slab height of the mid-plane. Config.Scale is applied only
					// afterwards.
					var rand = Rnd.randomPointInDisk(this, currentScale_R, prevScale_R, currentScale_Z);
					yield return Config.Scale(rand);
				}
			}
		}
	}

	public override IEnumerator populate () {
		return parser != null ? populate (parser) : populate (maxPointsNo);
	}

	public override IEnumerator populate (CSVParser parser) {
		parser.reset ();
		Dictionary <string, double> entry;
		while ((entry = parser.nextEntry ()) != null) {
			var position = new Vector3 ((float)entry ["x"], (float)entry ["y"], (float)entry ["z"]);
			yield return Config.Scale(position);
		}
	}
	
	public override void construct () {
		obj = new GameObject(GetType().Name);
		obj.transform.localScale = Config.Scale(scale);
		if (MilkyWay.Instance!=null) MilkyWay.Instance.addComponent(this);
		GameObject prefab = new GameObject ();
		prefab.AddComponent<MeshFilter>().mesh = ProceduralMeshes.Sphere ();
		prefab.SetActive (false);
		int meshVertexCount = prefab.GetComponent<MeshFilter> ().sharedMesh.vertexCount;
		// Spheres per combined mesh, chosen so that one layer's vertices stay within
		// MAX_VERTICES_PER_MESH.
		int spherePerMesh = Mathf.FloorToInt (Constants.MAX_VERTICES_PER_MESH / meshVertexCount);
		var densityEnumerator = populate ();
		// This first MoveNext primes the enumerator, so an empty enumeration produces no layers.
		bool iteratorNext = densityEnumerator.MoveNext ();
		uint meshNo = 0;
		uint sphereNo = 0;
		while (iteratorNext) {
			meshNo++;
			GameObject subobj = new GameObject("Layer "+meshNo);
			subobj.transform.parent = obj.transform;
			List<CombineInstance> combine = new List<CombineInstance> ();
			for (int i = 0; i < spherePerMesh; i++) {
				var position = (Vector3)densityEnumerator.Current;
				sphereNo++;
				// The single hidden prefab serves as a transform template: it is parented and
				// positioned, and its localToWorldMatrix is copied into the CombineInstance.
				prefab.transform.parent = subobj.transform;
				prefab.transform.localScale = Config.Scale (Vector3.one) * Config.submeshScale;
				prefab.transform.localPosition = position;
				CombineInstance ci = new CombineInstance ();
				ci.mesh = prefab.GetComponent<MeshFilter> ().sharedMesh;
				ci.transform = prefab.transform.localToWorldMatrix;
				combine.Add (ci);
				// Advancing at the end leaves the next layer starting on an unconsumed Current.
				// Once the enumerator is exhausted, both loops stop.
				if (!densityEnumerator.MoveNext()) {
					iteratorNext = false;
					break;
				}
			}
			MeshFilter mf = subobj.AddComponent<MeshFilter>();
			mf.mesh.CombineMeshes(combine.ToArray());

			subobj.AddComponent<MeshRenderer>();		
			subobj.renderer.material.shader = Shader.Find("Diffuse");
			subobj.renderer.sharedMaterial.color = primitiveColor;
		}
		Object.Destroy (prefab.GetComponent <MeshFilter>().sharedMesh);
		Object.Destroy (prefab);
		Debug.Log (string.Format("{0}: {1} stars, {2} meshes", GetType().Name, sphereNo, meshNo));
	}

	public void destruct () {
		destruct (null);
	}

	protected virtual float densityAt (float R, float Z) {
		// Exponential falloff in R and Z, equal to SUN_STELLAR_DENSITY at SUN_POSITION. For
		// example, one h.R further out than the sun divides the density by e.
		float power_Z = (Z - Constants.SUN_POSITION.Z) / h.Z;
		float power_R = (R - Constants.SUN_POSITION.R) / h.R;
		return Constants.SUN_STELLAR_DENSITY * Mathf.Exp(-power_Z-power_R);
	}
	
	protected override void primitiveColorDidChange () {
		if (obj == null) return;
		foreach (Transform child in obj.transform) {
			if (child.gameObject.GetComponent<MeshRenderer>() != null) {
				child.gameObject.renderer.sharedMaterial.color = primitiveColor;
			}
		}
	}

	private object onMaxPointsNo_SetNewValue (object newValue) {
		uint newPointsCount = (uint)newValue;
		// Zero is rejected and the current value is returned unchanged. Otherwise the old meshes
		// are destroyed before the new count is stored and the disk is rebuilt.
		if (newPointsCount == 0) return maxPointsNo;
		destruct ();
		maxPointsNo = newPointsCount;
		construct ();
		return maxPointsNo;
	} 

	private object onMaxPointsNo_GetValue () {
		return maxPointsNo;
	}
}
