/*
 * Stores a galaxy's simulation clusters by name, with empty per-frame Update and LateUpdate hooks
 * for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Galaxy {
	protected GameObject obj;
	
	public Galaxy () {
		components = new Dictionary<string, SimulationCluster>();
	}

	public Dictionary<string, SimulationCluster> components {get; protected set; }

	public void addComponent (SimulationCluster component) {
		// A different cluster reusing a name that is already stored makes Dictionary.Add throw.
		if (!components.ContainsValue(component)) {
			components.Add(component.name, component);
		}
		if (obj != null) component.parent = obj.transform;
	}

	public virtual void Update () {}
	
	public virtual void LateUpdate () {}

}
