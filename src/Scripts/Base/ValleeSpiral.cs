using UnityEngine;

/// <summary>
/// The Vallée spiral structure. Based on http://arxiv.org/abs/1411.6021
/// </summary>
public class ValleeSpiral: LogarithmicSpiral {
	public BarPosition barPosition = new BarPosition {
		start = Vector2.zero,
		end = Vector2.zero
	};
	
	/// <summary>
	/// Position of the Bar touching the arms
	/// </summary>
	public struct BarPosition {
		public Vector2 start;
		public Vector2 end;
	}
	
	public ValleeSpiral(): base() {
		float r_0 = Constants.ARM_MIN_CENTER_DISTANCE;
		// Four arms whose start angles are 90 degrees apart.
		this.theta_0 = new float[] { -20, 70, 160, 250 };
		this.r_0 = new float[] { r_0, r_0, r_0, r_0 };
		for (int i = 0; i < 4; i ++) {
			// Divides each K by tan(12.8°), which is about 0.227, so each K grows about 4.40
			// times.
			K[i] *= 1f / Mathf.Tan(12.8f * Mathf.Deg2Rad);
		}
		
		// The bar spans arms 0 and 2 at the minimum radius. Their start angles (-20 and 160) are
		// 180 degrees apart.
		barPosition.start = getPosition(null, r_0, 0);
		barPosition.end = getPosition(null, r_0, 2);
	}
}
