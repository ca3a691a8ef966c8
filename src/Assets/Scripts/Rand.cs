/*
 * Static helpers for random placement: points on a cylinder surface, area-uniform points in a disk
 * ring, and random partitions of 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Rnd {
	
	private static System.Random random = new System.Random();
	
	/// <summary>
	/// The cylinder's axis is x, and the point lies on the surface, not inside it.
	/// </summary>
	public static Vector3 pointOnCylinder (float height, float radius) {
		float angle = UnityEngine.Random.Range(0f, 2f*Mathf.PI);
		float x = UnityEngine.Random.Range(-height*0.5f, height*0.5f);
		
		float z = radius * Mathf.Cos(angle);
		float y = radius * Mathf.Sin(angle);
		
		return new Vector3(x,y,z);
	}
	
	public static Vector3 randomPointInDisk (Disk disk, float currentScale_R, float prevScale_R, float currentScale_Z) {
		float radius = disk.scale.x*0.5f;
		float halfHeight = disk.scale.y*0.5f;
		Vector3 position;
		
		// set the range for Z
		float rand_Z = currentScale_Z * halfHeight;
		
		// generates point aut the 'sandwich'
		position.y = UnityEngine.Random.Range(-rand_Z, rand_Z);
		
		double angle = random.NextDouble()*Mathf.PI*2f;
		float min_R = radius*prevScale_R, min_R_squared = min_R*min_R;
		float max_R = radius*currentScale_R, max_R_squared = max_R*max_R;
		// Taking the square root of a uniform value between min_R² and max_R² spreads points
		// evenly by area. For example, min 0 and max 5 gives R = 5 * sqrt(u).
		double R = Math.Sqrt((max_R_squared-min_R_squared)*random.NextDouble()+min_R_squared);
		position.x = Convert.ToSingle(R*Math.Cos(angle));
		position.z = Convert.ToSingle(R*Math.Sin(angle));
		return position;
	}
	
	public static List<float> sequence (uint count) {
		List<float> random = new List<float> ();
		random.Add(0);
		random.Add(1);
		for (int i = 0; i < count - 1; i++) {
			random.Add(UnityEngine.Random.Range(0f, 1f));
		}
		random.Sort();
		// Differences of the sorted cuts, which sum to 1. For example, count 2 with a cut at 0.3
		// gives [0.3, 0.7].
		return random.Take(random.Count-1).Select((value, index) => random[index+1] - value).ToList();
	}	
}
