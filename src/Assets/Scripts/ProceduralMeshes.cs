using UnityEngine;
using System.Collections.Generic;

/// <summary> 
/// ProceduralMeshes 
/// This class contains methods 
/// to build meshes for particular star's clusters. 
/// </summary>
public class ProceduralMeshes {

	/// <summary> 
	/// Set of vertices with normals of SpiralArm mesh.
	/// </summary>
	/// <param name="points">
	/// A list of 3D points to follow.
	/// <param name="crossSegments">
	/// Count of subunits inside the arm.
	/// </param>
	/// <returns> 
	/// SpiralArm's mesh.
	/// </returns>
	public static Mesh SpiralArm (Vector3[] points, float radius, int crossSegments = 12, float firstLastRadius = 0) {
		// Each pair of points adds one ring of crossSegments vertices; the first pair adds two
		// rings, one at each end.
		Mesh mesh = new Mesh();
		Vector3 prevNormal = Vector3.zero;
		List<Vector3> vertices = new List<Vector3> ();
		List<Vector3> normals = new List<Vector3> ();
		List<int> triangles = new List<int> ();
		List<Vector2> uvs = new List<Vector2> ();
		bool vertexCountReached = false;
		
		// for each pair of points we calculate new vertices
		for (int currentNo = 1; currentNo < points.Length && !vertexCountReached; currentNo++) 
		{
            Vector3 line = (points[currentNo] - points[currentNo-1]).normalized;
			
			Vector3 normal = Vector3.zero;
			// The perpendicular is built from the two largest components of line, so it is never
			// zero. For line (0,1,0) this gives (0,0,1).
			int smallestComponent = 0;
			for (int coord = 1; coord < 3; coord++) {
				if (Mathf.Abs(line[smallestComponent]) > Mathf.Abs(line[coord])) {
					smallestComponent = coord;
				}
			}
			switch(smallestComponent) {
				case 0:
					normal = new Vector3(0, -line[2], line[1]);
					break;
				case 1:
					normal = new Vector3(-line[2], 0, line[0]);
					break;
				case 2:
					normal = new Vector3(-line[1], line[0], 0);
					break;
			}
			normal.Normalize();

			Vector3 nextPerp = Vector3.Cross(normal, line).normalized;
			// The previous normal is projected onto the new frame, so the rings do not twist
			// between segments.
			if (currentNo > 1) {
				float dot1 = Vector3.Dot (prevNormal, normal);
				float dot2 = Vector3.Dot (prevNormal, nextPerp);
				normal = (normal*dot1 + nextPerp*dot2).normalized;
				nextPerp = Vector3.Cross(normal, line).normalized;
			}
			prevNormal = normal;
			int circles = currentNo == 1 ? 2 : 1;
			for (int circleNo = 0; circleNo < circles; circleNo++) {
				for (int circleSegmentNo = 0; circleSegmentNo < crossSegments; circleSegmentNo++) {
					
					// we count a couple of additional variables
					float currentAngle = circleSegmentNo * 2 * Mathf.PI / crossSegments;
					float currentRadius = radius;
					// The first and last rings use firstLastRadius; the default 0 closes the ends
					// to a point.
					if ((currentNo == 1 && circleNo == 0) || currentNo == points.Length-1) {
						currentRadius = firstLastRadius;
					}
					Vector3 newNormal = (normal * Mathf.Cos(currentAngle) + (nextPerp * Mathf.Sin(currentAngle))).normalized;
					Vector3 off = newNormal * currentRadius;
					Vector3 newVertex;
					if (currentNo == 1 && circleNo == 0) {
						newVertex = points[currentNo-1] + off;
					} else {
						newVertex = points[currentNo] + off;
					}
					
					// we add vertices, normals and UV (uv is not needed with SpiralArm shader)
					vertices.Add(newVertex);
					normals.Add(newNormal);
					uvs.Add (new Vector2((float)circleSegmentNo/crossSegments, (float)currentNo/points.Length));
					// The current pair's rings and triangles are still finished; only the
					// remaining pairs are skipped.
					if (vertices.Count >= Constants.MAX_VERTICES_PER_MESH) {
						vertexCountReached = true;
					}
				}
			}
			
			for (int circleSegmentNo = 0; circleSegmentNo < crossSegments; circleSegmentNo++)
			{
				// calculate new triangles
				int nextTrisSegmentId = (circleSegmentNo + 1) % crossSegments;
				// Indices count back from vertices.Count, joining the newest ring to the one
				// before it.
				triangles.Add(vertices.Count - crossSegments + circleSegmentNo);
				triangles.Add(vertices.Count - crossSegments * 2 + nextTrisSegmentId);
				triangles.Add(vertices.Count - crossSegments * 2 + circleSegmentNo);
				
				triangles.Add(vertices.Count - crossSegments + circleSegmentNo);
				triangles.Add(vertices.Count - crossSegments + nextTrisSegmentId);
				triangles.Add(vertices.Count - crossSegments * 2 + nextTrisSegmentId);
			}
		}
		
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.normals = normals.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.RecalculateBounds ();
		mesh.Optimize ();
		return mesh;
	}
	
	/// <summary> 
	/// Sphere mesh.
	/// <param name="radius">
	/// A radius.
	/// <param name="segments">
	/// The count of slice along its vertical axis.
	/// <param name="rings">
	/// The count of slice along its horizontal axis.
	/// </param>
	/// <returns> 
	/// A sphere's mesh.
	/// </returns>
	public static Mesh Sphere (float radius = 0.5f, int segments = 8, int rings = 8) {
		// Builds (rings + 1) * (segments + 1) vertices, duplicating the seam column; the defaults
		// give 81.
		Mesh mesh = new Mesh();
		List<Vector3> vertices = new List<Vector3> ();
		List<Vector3> normals = new List<Vector3> ();
		List<Vector2> uvs = new List<Vector2> ();
		List<int> triangles = new List<int> ();
		float ringIncr = 1f / (float)rings * Mathf.PI;
		float sectorIncr = 1f / (float)segments * Mathf.PI * 2;
		int last = 0;
		for(int r = 0; r <= rings; r++) {
			float ringR = radius * Mathf.Sin(r*ringIncr);
			float y = radius * Mathf.Cos(r*ringIncr);
			for (int s = 0; s <= segments; s++) {
				float x = ringR * Mathf.Sin(s*sectorIncr);
				float z = ringR * Mathf.Cos(s*sectorIncr);
				vertices.Add (new Vector3(x, y, z));
				normals.Add (new Vector3(x, y, z).normalized);
				uvs.Add (new Vector2((float)s/segments, (float)r/rings));
				// last equals r * (segments + 1) + s, the top-left corner of the quad. The top and
				// bottom bands each need one triangle, because one of their edges collapses to a
				// pole.
				if (r != rings) {
					if (s != segments) {
						if(r != rings-1) {
							triangles.Add (last+segments+2);
							triangles.Add (last);
							triangles.Add (last+segments+1);
						}
						if (r != 0) {
							triangles.Add (last+segments+2);
							triangles.Add (last+1);
							triangles.Add (last);
						}
					}
					last++;
				}
			}
		}
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.uv = uvs.ToArray (); 
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateBounds ();
		mesh.Optimize ();
		return mesh;
	}
}
