/*
 * Builds the dust as a flat band of concentric rings, each a short tube from
 * ProceduralMeshes.SpiralArm that spans from the previous ring's radius to its own. populate
 * yields the ring radii, and construct groups the ring meshes into combined blocks under the
 * vertex limit. Changing the segments setting rebuilds everything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dust : SimulationCluster {
	private uint segments = 128;
	#region SimulationObject inherited functions 
	public Dust() : base(false, false) {
		ConfigField.ApplyChanges onSegments_SetNewValue = delegate(object newValue) {
			uint newSegments = (uint)newValue;
			if (newSegments == 0) return segments;
			destruct();
			segments = newSegments;
			construct();
			return segments;
		};
		ConfigField.ValueGet onSegments_GetValue = delegate {
			return segments;
		};		
		ConfigField segmentsField = new DataConfigField (string.Format ("{0} segments", GetType().Name), onSegments_SetNewValue, null, onSegments_GetValue);
		ConfigUI.addConfigField (string.Format ("{0}Segments", GetType().Name), segmentsField);
		populate ();
		construct ();	
		ConfigUI.addSeparator ();
		if (Application.platform == RuntimePlatform.IPhonePlayer) active = false;
	}
	
	public override Vector3 scale { get { return Constants.DISK_SCALE; } }
	
	public override void construct ()
	{
		obj = new GameObject("Dust");
		obj.transform.localScale = Config.Scale(scale);
		// When Dust is built from MilkyWay's constructor, Instance is still null here, so nothing
		// is registered and MilkyWay adds the component itself.
		if (MilkyWay.Instance!=null) MilkyWay.Instance.addComponent(this);
		
		// Profile along the y axis. The two outer points sit 0.0001 beyond ±DUST_SCALE.y and are
		// drawn at lastBaseRadius, so each tube's ends close towards the previous ring.
		Vector3[] points = new Vector3[]
		{
			new Vector3(0, -Config.Scale(Constants.DUST_SCALE.y+0.0001f), 0), 
			new Vector3(0, -Config.Scale(Constants.DUST_SCALE.y), 0), 
			new Vector3(0, 0, 0), 
			new Vector3(0, Config.Scale(Constants.DUST_SCALE.y), 0), 
			new Vector3(0, Config.Scale(Constants.DUST_SCALE.y+0.0001f), 0)
		};
		
		GameObject prefab = new GameObject();
		prefab.SetActive(false);
		int subsegments = 48;
		// A throwaway ring, built only to read how many vertices one segment needs.
		Mesh m = ProceduralMeshes.SpiralArm(points, 1, subsegments);
		int verticesPerSegment = m.vertexCount;
		UnityEngine.Object.Destroy (m);
		uint maxMeshes = (uint)Mathf.CeilToInt (verticesPerSegment * (float)segments / Constants.MAX_VERTICES_PER_MESH);
		// Integer division. For example, 3 meshes for 128 segments gives 42 per block, and the
		// leftover 2 radii form one more block because the outer loop continues while radii
		// remain.
		uint segmentsPerMesh = segments / maxMeshes;
		float lastBaseRadius = Constants.DUST_MIN_RADIUS;
		var iter = populate ();
		while(iter.MoveNext()) {
			GameObject subobj = new GameObject("Dust block "+iter.Current);
			subobj.transform.parent = obj.transform;
			List<CombineInstance> combine = new List<CombineInstance> ();
			for (int i = 0; i < segmentsPerMesh; i++) {
				var baseRadius = (float)iter.Current;
				prefab.transform.parent = subobj.transform;
				CombineInstance ci = new CombineInstance ();
				ci.mesh = ProceduralMeshes.SpiralArm (points, baseRadius, subsegments, lastBaseRadius);
				ci.transform = prefab.transform.localToWorldMatrix;
				combine.Add (ci);
				// The last slot of a block does not advance here; it leaves that to the outer
				// MoveNext, so no radius is skipped.
				if (i + 1 < segmentsPerMesh && !iter.MoveNext ()) { break; }
				lastBaseRadius = baseRadius;
			}
			MeshFilter mf = subobj.AddComponent<MeshFilter> ();
			mf.mesh = new Mesh();
			mf.sharedMesh.CombineMeshes (combine.ToArray());
			mf.sharedMesh.RecalculateBounds();
			foreach (CombineInstance c in combine) {
				UnityEngine.Object.Destroy(c.mesh);
			}
			
			subobj.AddComponent<MeshRenderer> ();
			subobj.renderer.material = new Material (Shader.Find ("Custom/DustShader"));
		}
		UnityEngine.Object.Destroy (prefab);
		Debug.Log (string.Format("{0}: {1} vertices, {2} mesh", GetType().Name, (verticesPerSegment*segments), maxMeshes));
	}
	#endregion
		
	public override IEnumerator populate () {
		// Yields the outer edge of each ring, from DUST_MIN_RADIUS plus one step up to
		// DUST_MAX_RADIUS, which is nominally segments values.
		float radiusDistance = (Constants.DUST_MAX_RADIUS-Constants.DUST_MIN_RADIUS)/segments;
		for (float baseRadius = Constants.DUST_MIN_RADIUS+radiusDistance; baseRadius <= Constants.DUST_MAX_RADIUS; baseRadius += radiusDistance) {
			yield return baseRadius;
		}
	}
	
	public override IEnumerator populate (CSVParser parser) {
		throw new System.NotImplementedException ();
	}
	
	public override IEnumerator populate (uint maxPointsNo) {
		throw new System.NotImplementedException ();
	}
}
