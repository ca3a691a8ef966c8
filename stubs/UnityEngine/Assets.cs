// A stand-in for the Unity engine: meshes, materials, shaders, textures and resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Numerics = System.Numerics;

namespace UnityEngine {
	public struct CombineInstance {
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed class Mesh : Object {
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public int vertexCount { get { return vertices.Length; } }

		public void RecalculateBounds() { }
		public void Optimize() { }

		/// <summary>
		/// Makes this mesh the meshes of combine, each moved by its transform, joined in one.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine) {
			var combinedVertices = new List<Vector3>();
			var combinedNormals = new List<Vector3>();
			var combinedUV = new List<Vector2>();
			var combinedTriangles = new List<int>();
			foreach (var instance in combine) {
				var matrix = instance.transform.value;
				combinedTriangles.AddRange(instance.mesh.triangles.Select(index => index + combinedVertices.Count));
				combinedVertices.AddRange(instance.mesh.vertices.Select(vertex => new Vector3(Numerics.Vector3.Transform(vertex.numerics, matrix))));
				combinedNormals.AddRange(instance.mesh.normals.Select(normal => new Vector3(Numerics.Vector3.TransformNormal(normal.numerics, matrix)).normalized));
				combinedUV.AddRange(instance.mesh.uv);
			}
			vertices = combinedVertices.ToArray();
			normals = combinedNormals.ToArray();
			uv = combinedUV.ToArray();
			triangles = combinedTriangles.ToArray();
		}

		/// <summary>
		/// The side of an upright cylinder, 2 high and 1 across, centred on the origin.
		/// </summary>
		internal static Mesh cylinder() {
			const int segments = 20;
			var mesh = new Mesh();
			var vertices = new List<Vector3>();
			var triangles = new List<int>();
			for (int i = 0; i < segments; i++) {
				float angle = i * 2 * Mathf.PI / segments;
				vertices.Add(new Vector3(0.5f * Mathf.Cos(angle), -1, 0.5f * Mathf.Sin(angle)));
				vertices.Add(new Vector3(0.5f * Mathf.Cos(angle), 1, 0.5f * Mathf.Sin(angle)));
				int next = (i + 1) % segments * 2;
				triangles.AddRange(new[] { i * 2, i * 2 + 1, next, next, i * 2 + 1, next + 1 });
			}
			mesh.vertices = vertices.ToArray();
			mesh.normals = vertices.Select(vertex => new Vector3(vertex.x, 0, vertex.z).normalized).ToArray();
			mesh.triangles = triangles.ToArray();
			return mesh;
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader) {
			if (shader == null) throw new ArgumentNullException("shader");
			this.shader = shader;
		}

		public Shader shader { get; set; }

		public Color color {
			get { Color value; return colors.TryGetValue("_Color", out value) ? value : Color.white; }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public sealed class Shader : Object {
		static readonly string[] builtIn = { "Diffuse", "Self-Illumin/Diffuse" };

		/// <summary>
		/// A built-in shader, or one of the project's .shader files, by the name it declares; else null.
		/// </summary>
		public static Shader Find(string name) {
			var declaration = string.Format("Shader \"{0}\"", name);
			bool found = builtIn.Contains(name) || Directory.EnumerateFiles(Application.dataPath, "*.shader", SearchOption.AllDirectories)
				.Any(file => File.ReadLines(file).Any(line => line.Trim().StartsWith(declaration)));
			return found ? new Shader { name = name } : null;
		}

		public static void SetGlobalFloat(string propertyName, float value) { }
	}

	public class Texture : Object { }

	public sealed class Texture2D : Texture {
		Color[] pixels;

		public Texture2D(int width, int height) { pixels = new Color[width * height]; }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void Apply() { }
	}

	public static class Resources {
		/// <summary>
		/// The asset of that name in a Resources folder under the project's Assets folder, or null; a texture is named after its file.
		/// </summary>
		public static T Load<T>(string path) where T : Object {
			var file = Directory.EnumerateFiles(Application.dataPath, "*", SearchOption.AllDirectories)
				.FirstOrDefault(candidate => Path.GetFileName(Path.GetDirectoryName(candidate)) == "Resources" && Path.GetFileNameWithoutExtension(candidate) == path);
			return file == null ? null : new Texture2D(1, 1) { name = path } as T;
		}
	}
}
