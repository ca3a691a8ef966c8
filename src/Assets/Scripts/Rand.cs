using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Rnd {
	
	private static System.Random random = new System.Random();
	
	public static Vector3 pointOnCylinder (float height, float radius) {
		float X = UnityEngine.Random.Range(0f, 2f*Mathf.PI);
		float x = UnityEngine.Random.Range(-height*0.5f, height*0.5f);
		
		float z = radius * Mathf.Cos(X);
		float y = radius * Mathf.Sin(X);
		
		return new Vector3(x,y,z);
	}
	
	public static Vector3 randomPointInDisk (Disk disk, float currentScale_R, float prevScale_R, float currentScale_Z) {
		float height = disk.scale.x*0.5f;
		float length = disk.scale.y*0.5f;
		Vector3 position;
		
		// set the range for Z
		float rand_Z = currentScale_Z * length;
		
		// generates point aut the 'sandwich'
		position.y = UnityEngine.Random.Range(-rand_Z, rand_Z);
		
		double X = random.NextDouble()*Mathf.PI*2f;
		float min_R = height*prevScale_R, min_R_3 = min_R*min_R;
		float max_R = height*currentScale_R, max_R_3 = max_R*max_R;
		double R = Math.Sqrt((max_R_3-min_R_3)*random.NextDouble()+min_R_3);
		position.x = Convert.ToSingle(R*Math.Cos(X));
		position.z = Convert.ToSingle(R*Math.Sin(X));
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
		return random.Take(random.Count-1).Select((value, index) => random[index+1] - value).ToList();
	}	
}
