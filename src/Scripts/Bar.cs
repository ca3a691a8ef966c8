/*
 * Builds a bar-shaped star cluster out of combined sphere meshes. construct pulls stars one at a
 * time from populate, which reads coordinates from the CSV parser when one is set and otherwise
 * generates them in populateByModel. Stars are packed into child Layer objects, each kept under
 * the per-mesh vertex limit. The points setting registered in the constructor rebuilds the whole
 * bar through destruct and construct.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Collections;


/// <summary>
/// This class provide a way to build a whole bar of Star takine in account its shape and mass.
/// </summary>
public abstract class Bar : SimulationCluster {

    public override void construct() {
        obj = new GameObject("Long Bar");
        obj.transform.localScale = axialRatio * length;

        if (MilkyWay.Instance != null)
            MilkyWay.Instance.addComponent(this);

        // MoveNext is called once before the loop so that Current holds the first star. After each
        // star is added it is advanced again, and a false result ends both loops.
        var enumerator = populate();
        bool hasMoreStars = enumerator.MoveNext();

        // Static gameobject that acts as a parent for the meshes
        GameObject starPrefab = new GameObject();

        // The MeshFilter that this component is going to provide via this static object is just a trick
        // to grant the accessibility of sharedMesh.vertexCount
        starPrefab.AddComponent<MeshFilter>().mesh = ProceduralMeshes.Sphere(.5f, 8, 8);
        starPrefab.SetActive(false);

        // Every star reuses this one sphere, so buildables, the most spheres one Layer object can
        // hold, is the vertex limit divided by the sphere's vertex count.
        int unitVertexCount = starPrefab.GetComponent<MeshFilter>().sharedMesh.vertexCount;
        int buildables = Mathf.FloorToInt(Constants.MAX_VERTICES_PER_MESH / unitVertexCount);
        int meshCounter = 0;
        uint starsCounter = 0;

        while (hasMoreStars) {

            meshCounter++;

            GameObject meshHolder = new GameObject("Layer " + meshCounter);
            meshHolder.transform.parent = obj.transform;

            List<CombineInstance> contents = new List<CombineInstance>();
            for (int i = 0; i < buildables; i++) {
                Star curr = (Star)enumerator.Current;

                if (curr == null) {
                    hasMoreStars = false;
                    break;
                }

                starsCounter++;

                // The prefab is placed at the star's position under the current holder so that its
                // localToWorldMatrix is the transform baked into the combined mesh.
                starPrefab.transform.parent = meshHolder.transform;
                starPrefab.transform.localScale = Config.Scale(Vector3.one) * Config.submeshScale;
                starPrefab.transform.localPosition = curr.position;

                CombineInstance ci = new CombineInstance();
                ci.mesh = starPrefab.GetComponent<MeshFilter>().sharedMesh;
                ci.transform = starPrefab.transform.localToWorldMatrix;

                contents.Add(ci);

                if (!enumerator.MoveNext()) {
                    hasMoreStars = false;
                    break;
                }
            }

            MeshFilter meshFilter = meshHolder.AddComponent<MeshFilter>();
            meshFilter.mesh = new Mesh();
            meshFilter.sharedMesh.CombineMeshes(contents.ToArray());

            meshHolder.AddComponent<MeshRenderer>();
            meshHolder.renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
            meshHolder.renderer.sharedMaterial.color = primitiveColor;
        }
        // The rotation is set only after all layers are built, so it is absent from the baked
        // matrices and turns the whole bar through the parent transform.
        obj.transform.rotation = rotation;

        GameObject.Destroy(starPrefab.GetComponent<MeshFilter>().sharedMesh);
        GameObject.Destroy(starPrefab);

        Debug.Log(String.Format("{0}: {1} stars, {2} meshes", this.GetType().Name, starsCounter, meshCounter));
    }

    protected Bar(Vector3 axialRatio, float length, float mass, string name) : base(true, true, name) {
        this.axialRatio = axialRatio;
        this.length = length;
        this.mass = mass;
        steps = 10;
        maxPointsNo = 1000;
        ConfigField pointsField = new DataConfigField(String.Format("{0} points", name), setPointsCount, null, getPointsCount);
        ConfigUI.addConfigField(String.Format("{0}Points", GetType().Name), pointsField);
    }

    public UnityEngine.Vector3 axialRatio;
    public float length;

    protected uint steps;
    public uint maxPointsNo; // maximal possible points no
    public uint pointsCount; // actual points no


    /// <summary>
    /// Gives the number of stars populateByModel yields. Ring R gets round((1 - R/steps) *
    /// maxPointsNo) points, so with steps 10 and maxPointsNo 1000 the rings give 900, 800, ..., 0,
    /// which sums to 1000 * 9 / 2 = 4500.
    /// </summary>
    uint numberOfPoints() {
        return (uint)Mathf.RoundToInt(maxPointsNo * (steps - 1) / 2.0f);
    }

    /// <summary>
    /// Inverse of numberOfPoints, floored at 1: with steps 10, a pointsCount of 4500 gives 2 * 4500
    /// / 9 = 1000.
    /// </summary>
    uint maxPointsPerLoop() {
        return (uint)Mathf.RoundToInt(Mathf.Max(1.0f, 2.0f * pointsCount / (steps - 1)));
    }

    public override System.Collections.IEnumerator populate(CSVParser parser) {

        parser.reset();
        Dictionary<string, double> entry;
        while ((entry = parser.nextEntry()) != null) {

            var coords = new Vector3((float)entry["x"], (float)entry["y"], (float)entry["z"]);
            yield return new Star(0, Config.Scale(coords));
        }
    }


    public override System.Collections.IEnumerator populate(uint maxPointsNo) {

        this.maxPointsNo = maxPointsNo;
        return populate();
    }

    public override System.Collections.IEnumerator populate() {

        if (parser != null) return populate(parser);
        else return populateByModel();
    }

    System.Collections.IEnumerator populateByModel() {

        // Whichever count is set drives the other. A positive maxPointsNo recomputes pointsCount,
        // while zero, as left by setPointsCount, rebuilds maxPointsNo from pointsCount.
        if (maxPointsNo > 0)
            pointsCount = numberOfPoints();
        else
            maxPointsNo = maxPointsPerLoop();


        // Mass randomization
        IEnumerable<float> randomMasses = Rnd.sequence(pointsCount) // Random distributed in [0, 1]
            .Select(value => {
                return value * mass; // Assigning them to the cluster mass
            });

        IEnumerator<float> massEnumerator = randomMasses.GetEnumerator();

        Vector3 scale = axialRatio * length;

        // Radius runs from 1/steps to 1, so the innermost ring gets the most points and the last
        // ring gets none.
        for (int R = 1; R <= steps; R++) {

            float radius = (float)R / steps; // 0 excluded

            for (int i = 0; i < Mathf.RoundToInt((1 - radius) * maxPointsNo); i++) {

                UnityEngine.Vector3 rand = Rnd.pointOnCylinder(scale.x, (radius * scale.y) * 0.5f);

                // One mass is drawn per star from a sequence of pointsCount values, which
                // numberOfPoints sizes to the number of stars the loops yield.
                massEnumerator.MoveNext();
                yield return new Star(massEnumerator.Current, rand);
            }
        }
    }

    protected override void primitiveColorDidChange() {

        if (obj == null)
            return;

        foreach (Transform child in obj.transform)
        {
            if (child.gameObject.GetComponent<MeshRenderer>() != null)
                child.gameObject.renderer.sharedMaterial.color = primitiveColor;
        }
    }
	
	
  /// <summary>
  /// Zero is ignored and returns the current count. Any other value tears the bar down and rebuilds
  /// it with maxPointsNo reset to 0, so the model derives it from the new count; for example, 9000
  /// points gives maxPointsNo 2000.
  /// </summary>
  private object setPointsCount(object newValue) {
		var v = (uint)newValue;
		
		if (v == 0)
			return pointsCount;
		
		this.destruct(null);
		
		pointsCount = v;
		maxPointsNo = 0; // rebasing the model populator
		
		this.construct();
		
		return pointsCount;
  }
  
  private object getPointsCount() {
		return pointsCount;
	}
}
