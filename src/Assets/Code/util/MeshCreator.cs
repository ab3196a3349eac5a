/*
 * Builds flat rectangular quads in the XY plane as Unity meshes or GameObjects. Public methods
 * turn a centre, width and height into a top-left corner p1 and a bottom-right corner p2.
 * CreateMesh turns those corners into a four-vertex, two-triangle mesh with UVs, normals and
 * tangents from AddTangents. Callers then set the material's texture scale so the texture repeats
 * in proportion to the quad's size.
 */
using System;
using UnityEngine;

namespace Assets.Code.util {
	public static class MeshCreator {

		/// <summary>
		/// p1 is the top-left corner and p2 the bottom-right one. The given material object has its
		/// mainTextureScale changed, so every other user of that material sees the change.
		/// </summary>
		private static GameObject CreatePlain(string name, Vector2 p1, Vector2 p2, bool create_collider, Material material, bool mirror_texture, float texture_scale) {
			GameObject plain = new GameObject(name);
			Mesh plain_mesh = CreateMesh(p1, p2, mirror_texture);
			MeshFilter filter = plain.AddComponent<MeshFilter>();
			filter.mesh = plain_mesh;
			if (create_collider) {
				plain.AddComponent<BoxCollider2D>();
				BoxCollider2D collider = plain.GetComponent<BoxCollider2D>();
				collider.offset = new Vector3(0, 0);
				// Width is p2.x - p1.x and height is p1.y - p2.y; both are positive because p1 is
				// the top-left corner.
				collider.size = new Vector3(p2.x - p1.x, p1.y - p2.y);
			}
			MeshRenderer renderer = plain.AddComponent<MeshRenderer>();
			// The texture repeats once per texture_scale units: a 10 by 4 quad with scale 2 tiles
			// it 5 by 2 times.
			material.mainTextureScale = new Vector2((p2.x - p1.x) / texture_scale, (p1.y - p2.y) / texture_scale);
			renderer.material = material;
			return plain;
		}

		public static GameObject CreatePlain(string name, Vector2 p1, float width, float height, bool create_collider, Material material, bool mirror_texture, float texture_scale) {
			// Centre (0,0), width 4 and height 2 give p1 (-2,1) and p2 (2,-1).
			return CreatePlain(name, new Vector2(p1.x - width / 2, p1.y + height / 2), new Vector2(p1.x + width / 2, p1.y - height / 2), create_collider, material, mirror_texture, texture_scale);
		}

		public static GameObject CreatePlainForSprite(string name, int order) {
			GameObject plain = new GameObject(name);
			// Errors while setting up the SpriteRenderer are only logged; the object is still
			// returned.
			try {
				SpriteRenderer renderer = plain.AddComponent<SpriteRenderer>();
				renderer.sortingOrder = order;
			} catch(Exception e) {
				Debug.Log(e.Message);
			}
			return plain;
		}

		public static GameObject CreatePlain(string name, Vector2 centre, float width, float height, Material material, Color color, int order, float texture_width) {
			GameObject plain = new GameObject(name);
			Vector2 p1 = new Vector2(centre.x - width / 2, centre.y + height / 2);
			Vector2 p2 = new Vector2(centre.x + width / 2, centre.y - height / 2);
			Mesh plain_mesh = CreateMesh(p1, p2, false);
			MeshFilter filter = plain.AddComponent<MeshFilter>();
			filter.mesh = plain_mesh;
			MeshRenderer renderer = plain.AddComponent<MeshRenderer>();
			renderer.material = material;
			// Unity's Renderer.material getter returns an instance owned by this renderer, so the
			// color and scale below apply only to this object.
			renderer.material.color = color;
			renderer.sortingOrder = order;
			// Only X is tiled, once per texture_width units. Y stays at 1, so the texture
			// stretches over the full height.
			renderer.material.mainTextureScale = new Vector2((p2.x - p1.x) / texture_width, 1);
			return plain;
		}

		public static Mesh CreateMeshAndScaleTextureX(Vector2 centre, float width, float height, Material material, float texture_width) {
			Vector2 p1 = new Vector2(centre.x - width / 2, centre.y + height / 2);
			Vector2 p2 = new Vector2(centre.x + width / 2, centre.y - height / 2);
			Mesh mesh = CreateMesh(p1, p2, false);
			material.mainTextureScale = new Vector2(width / texture_width, 1);
			return mesh;
		}

		private static Mesh CreateMesh(Vector2 p1, Vector2 p2, bool mirror_texture) {
			Mesh mesh = new Mesh();
			// Vertices run bottom-left, top-left, bottom-right, top-right. The UV arrays and
			// triangle indices below depend on this order.
			mesh.vertices = new Vector3[] {
				new Vector3(p1.x, p2.y, 0),
				new Vector3(p1.x, p1.y, 0),
				new Vector3(p2.x, p2.y, 0),
				new Vector3(p2.x, p1.y, 0)
			};
			if (!mirror_texture) {
				mesh.uv = new Vector2[] {
					new Vector2(0, 0),
					new Vector2(0, 1),
					new Vector2(1, 0),
					new Vector2(1, 1)
				};
			} else {
				// Both U and V are flipped, which turns the texture by 180 degrees.
				mesh.uv = new Vector2[] {
					new Vector2(1, 1),
					new Vector2(1, 0),
					new Vector2(0, 1),
					new Vector2(0, 0)
				};
			}
			// The two triangles share the 1-2 diagonal and together cover the whole rectangle.
			mesh.triangles = new int[] {
				0, 1, 2,
				2, 1, 3
			};
			mesh.Optimize();
			mesh.RecalculateNormals();
			// Tangents are computed from the normals and UVs, so this has to follow
			// RecalculateNormals and the UV assignment.
			MeshCreator.AddTangents(mesh);
			return mesh;
		}

		/// <summary>
		/// For each triangle it solves position and UV deltas for a tangent and a binormal, then
		/// adds them to the triangle's three vertices. For each vertex, the summed tangent is made
		/// orthonormal to the normal. Its w holds the handedness sign, +1 or -1.
		/// </summary>
		private static void AddTangents(Mesh mesh) {
			int vertex_count = mesh.vertexCount;
			Vector3[] vertices = mesh.vertices;
			Vector3[] normals = mesh.normals;
			Vector2[] uv = mesh.uv;
			int[] triangles = mesh.triangles;
			int triangle_number = triangles.Length / 3;
			Vector4[] tangents = new Vector4[vertex_count];
			Vector3[] temp_tangent = new Vector3[vertex_count];
			Vector3[] temp_binormal = new Vector3[vertex_count];
			int triangleIndex = 0;
			for (int i = 0; i < triangle_number; ++i) {
				int i1 = triangles[triangleIndex];
				int i2 = triangles[triangleIndex + 1];
				int i3 = triangles[triangleIndex + 2];

				Vector3 v1 = vertices[i1];
				Vector3 v2 = vertices[i2];
				Vector3 v3 = vertices[i3];

				Vector2 w1 = uv[i1];
				Vector2 w2 = uv[i2];
				Vector2 w3 = uv[i3];

				float x1 = v2.x - v1.x;
				float x2 = v3.x - v1.x;
				float y1 = v2.y - v1.y;
				float y2 = v3.y - v1.y;
				float z1 = v2.z - v1.z;
				float z2 = v3.z - v1.z;

				float s1 = w2.x - w1.x;
				float s2 = w3.x - w1.x;
				float t1 = w2.y - w1.y;
				float t2 = w3.y - w1.y;

				// r is the inverse of the UV-space determinant. If a triangle's UVs are collinear,
				// the determinant is zero and r becomes infinite.
				float r = 1.0f / (s1 * t2 - s2 * t1);

				Vector3 local_tangent = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
				Vector3 local_binormal = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);

				temp_tangent[i1] += local_tangent;
				temp_tangent[i2] += local_tangent;
				temp_tangent[i3] += local_tangent;

				temp_binormal[i1] += local_binormal;
				temp_binormal[i2] += local_binormal;
				temp_binormal[i3] += local_binormal;

				triangleIndex += 3;
			}

			for (int i = 0; i < vertex_count; ++i) {
				Vector3 n = normals[i];
				Vector3 t = temp_tangent[i];

				Vector3.OrthoNormalize(ref n, ref t);
				tangents[i].x = t.x;
				tangents[i].y = t.y;
				tangents[i].z = t.z;

				// w is -1 when normal × tangent points away from the summed binormal; otherwise it
				// is +1.
				tangents[i].w = (Vector3.Dot(Vector3.Cross(n, t), temp_binormal[i]) < 0.0) ? -1.0f : 1.0f;
			}
			mesh.tangents = tangents;
		}
	}
}
