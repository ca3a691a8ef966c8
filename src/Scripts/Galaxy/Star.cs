/*
 * A point mass that stores the given mass and position.
 */
using UnityEngine;

public class Star : SimulationObject {
	public Star(float mass, Vector3 position): base() {
		this.mass = mass;
		this.position = position;
	}
	
}
