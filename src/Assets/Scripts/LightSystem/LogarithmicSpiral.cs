/*
 * Models each arm as a logarithmic spiral r = r_0 * exp((theta - theta_0) / K), with degrees
 * converted to radians. It maps between angle, radius and plane position; an arm index beyond the
 * arrays yields 0.
 */
using UnityEngine;

public class LogarithmicSpiral {
	protected float[] r_0 = {1,1,1,1};
	protected float[] theta_0 = {1,1,1,1};
	protected float[] K = {1,1,1,1};

	public LogarithmicSpiral () {
	}

	public uint armCount {
		get { return (uint)K.Length; }
	}

	public float radiusFromAngle (float theta, int arm) {
		if (arm >= r_0.Length) return 0;
		var tmp = Mathf.Deg2Rad*(theta - theta_0[arm]);
		return r_0[arm] * Mathf.Exp(tmp/K[arm]);
	}

	public float angleFromRadius (float r, int arm) {
		if (arm >= r_0.Length) return 0;
		var tmp = Mathf.Deg2Rad*theta_0[arm];
		return (K[arm]*Mathf.Log(r/r_0[arm]) + tmp)*Mathf.Rad2Deg;
	}
	
	public Vector2 getPosition (float? theta, float? radius, int arm = 0) {
		// When both are given, theta wins; with neither, (1, 1) is returned. Example: the default
		// parameters with theta 1 degree give radius 1.
		if (!theta.HasValue && !radius.HasValue) return Vector2.one;
		if (!theta.HasValue) {
			theta = angleFromRadius (radius.Value, arm);
		} else {
			radius = radiusFromAngle (theta.Value, arm);
		}
		theta = Mathf.Deg2Rad * theta.Value;
		float x = radius.Value * Mathf.Cos(theta.Value);
		float y = radius.Value * Mathf.Sin(theta.Value);		
		return new Vector2 (x,y);
	}
}
